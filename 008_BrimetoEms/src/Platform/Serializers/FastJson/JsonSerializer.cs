namespace Brimeto.Ems.Platform.Serializers.FastJson
{
    using System;
    using System.IO;

    using Brimeto.Ems.Bsi.Platform;
    using Brimeto.Ems.Cross;

    /// <summary>
    /// The fast JSON serializer of the platform services. The fast JSON library is not part of this
    /// build, so every call goes to the serializer it is built over (Json.NET).
    /// </summary>
    [Code(Developers.ServiceAssistedPositioning)]
    internal class JsonSerializer : IJsonSerializer
    {
        private readonly IJsonSerializer inner;

        public JsonSerializer(IJsonSerializer inner)
        {
            Requires.NotNull(inner, nameof(inner));
            this.inner = inner;
        }

        public Format Format => inner.Format;

        public string Serialize<T>(T obj) => inner.Serialize(obj);

        public void Serialize<T>(T obj, Stream stream) => inner.Serialize(obj, stream);

        public T Deserialize<T>(string data) => inner.Deserialize<T>(data);

        public object Deserialize(string data, Type type) => inner.Deserialize(data, type);

        public T Deserialize<T>(Stream stream) => inner.Deserialize<T>(stream);
    }
}
