/*
 * Format tags a serializer's output kind. ITextSerializer turns objects into strings or stream
 * writes and back, and its non-generic Deserialize handles types known only at run time.
 */
using System;
using System.IO;
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Platform
{
    [Code(Developers.Peter)]
    public enum Format : byte { Xml, Json, ProtoBuf };
    // Your solution of runtime types serialization.
    [Code(Developers.Peter)]
    public interface ITextSerializer
    {
        Format Format { get; }
        string Serialize<T>(T obj);
        void Serialize<T>(T obj, Stream stream);
        T Deserialize<T>(string data);
        T Deserialize<T>(Stream stream);
        object Deserialize(string data, Type type);
    }
}
