namespace Brimeto.Ems.Cross
{
    using System;
    using System.IO;
    using System.Text;
    using Bsi.Platform;

    /// <summary>
    /// Stream and byte helpers shared by the text serializers: the text form written to or read
    /// from a stream or a byte array (UTF-8 unless an encoding is given).
    /// </summary>
    [Code(Developers.Peter)]
    public static class CrossMethods
    {
        public static void SerializeToStream<T>(this ITextSerializer serializer, T obj, Stream stream)
        {
            var writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, leaveOpen: true);
            writer.Write(serializer.Serialize(obj));
            writer.Flush();
        }

        public static T DeserializeFromStream<T>(this ITextSerializer serializer, Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 1024, leaveOpen: true))
            {
                return serializer.Deserialize<T>(reader.ReadToEnd());
            }
        }

        public static byte[] SerializeToBytes(this ITextSerializer serializer, object obj, Encoding encoding = null)
        {
            return (encoding ?? Encoding.UTF8).GetBytes(serializer.Serialize(obj));
        }

        public static object DeserializeFromBytes(this ITextSerializer serializer, byte[] data, Type type, Encoding encoding = null)
        {
            return serializer.Deserialize((encoding ?? Encoding.UTF8).GetString(data), type);
        }
    }
}
