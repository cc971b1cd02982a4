/*
 * Implements the JSON serializer with DataContractJsonSerializer, writing to strings or streams
 * and reading back from them.
 */
using System.IO;
using System;
using System.Runtime.Serialization.Json;
using System.Text;
using Brimeto.Ems.Bsi.Platform;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Platform.Serializers.RuntimeSerializer
{
  [Code(Developers.Melsatix)]
  internal class JsonSerializer : IJsonSerializer
  {
    public Format Format
    {
      get { return Format.Json; }
    }

    /// <summary>
    /// Serializes using obj's runtime type, so a derived object keeps its own members. A null obj
    /// throws a NullReferenceException at obj.GetType().
    /// </summary>
    public string Serialize<T>(T obj)
    {
      var mem = new MemoryStream();

      // Disposing the reader also disposes mem, so the buffer lives only for this call.
      using (var sr = new StreamReader(mem))
      {
        var serializer = new DataContractJsonSerializer(obj.GetType());
        serializer.WriteObject(mem, obj);
        // Rewind after writing, otherwise ReadToEnd starts at the end and returns an empty string.
        mem.Position = 0;
        return sr.ReadToEnd();
      }
    }

    public void Serialize<T>(T obj, Stream stream)
    {
      var serializer = new DataContractJsonSerializer(obj.GetType());
      serializer.WriteObject(stream, obj);
    }

    public T Deserialize<T>(string data)
    {
      return (T)Deserialize(data, typeof(T));
    }

    public T Deserialize<T>(Stream stream)
    {
      var serializer = new DataContractJsonSerializer(typeof(T));
      return serializer.ReadObject(stream).To<T>();
    }

    public object Deserialize(string data, Type type)
    {
      // The string is encoded as UTF-8 bytes, matching the encoding the JSON reader expects by
      // default.
      using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(data)))
      {
        var serializer = new DataContractJsonSerializer(type);
        return serializer.ReadObject(stream);
      }
    }
  }
}
