/*
 * Implements the JSON serializer with Json.NET, using default settings, and reports Json as its
 * format. The string overloads call JsonConvert directly. The stream overloads go through the
 * SerializeToStream and DeserializeFromStream helpers. PlatformServices creates it directly and
 * also passes it into the fast serializer.
 */
namespace Brimeto.Ems.Platform.Serializers.JsonNet
{
    using System;
    using System.IO;

    using Brimeto.Ems.Bsi.Platform;
    using Brimeto.Ems.Cross;
    using static Brimeto.Ems.Cross.CrossMethods;

    [Code(Developers.ServiceAssistedPositioning)]
    internal class JsonSerializer : IJsonSerializer
    {
        public Bsi.Platform.Format Format => Format.Json;

        public string Serialize<T>(T obj)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        }

        public void Serialize<T>(T obj, Stream stream)
        {
            this.SerializeToStream(obj, stream);
        }

        public T Deserialize<T>(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(data);
        }

        /// <summary>
        /// Non-generic form for callers that know the target type only at run time.
        /// </summary>
        public object Deserialize(string data, Type type)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject(data, type);
        }

        public T Deserialize<T>(Stream stream)
        {
            return this.DeserializeFromStream<T>(stream);
        }
    }
}
