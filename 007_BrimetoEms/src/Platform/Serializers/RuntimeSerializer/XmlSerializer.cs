/*
 * Implements the XML serializer with DataContractSerializer, using the same string and stream
 * entry points as the JSON serializer in this namespace.
 */
using System.Xml;
using System.IO;
using System.Runtime.Serialization;
using Brimeto.Ems.Bsi.Platform;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Platform.Serializers.RuntimeSerializer
{
  [Code(Developers.Melsatix)]
  internal class XmlSerializer : IXmlSerializer
  {
    public Format Format
    {
      get { return Format.Xml; }
    }

    public string Serialize<T>(T obj)
    {
      // The object is written into a memory buffer and then read back as text. The StreamReader's
      // default UTF-8 decoding matches the serializer's default output encoding.
      var mem = new MemoryStream();

      using (var sr = new StreamReader(mem))
      {
        var serializer = new DataContractSerializer(obj.GetType());
        serializer.WriteObject(mem, obj);
        // Without resetting Position to 0, ReadToEnd would read nothing and return an empty
        // string.
        mem.Position = 0;
        return sr.ReadToEnd();
      }
    }

    public void Serialize<T>(T obj, Stream stream)
    {
      // The caller keeps ownership of the stream, which is neither rewound nor closed here.
      var serializer = new DataContractSerializer(obj.GetType());
      serializer.WriteObject(stream, obj);
    }

    public T Deserialize<T>(string data)
    {
      return (T)Deserialize(data, typeof(T));
    }

    public T Deserialize<T>(Stream stream)
    {
      var serializer = new DataContractSerializer(typeof(T));
      return serializer.ReadObject(stream).To<T>();
    }

    public object Deserialize(string data, System.Type type)
    {
      // Reading through a StringReader avoids any byte-encoding step, so the XML text is parsed
      // exactly as given.
      using(var reader = XmlReader.Create(new StringReader(data)))
      {
        var serializer = new DataContractSerializer(type);
        return serializer.ReadObject(reader);
      }
    }
  }
}
