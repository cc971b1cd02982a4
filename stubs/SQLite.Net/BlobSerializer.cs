// Stand-in for the serialisation hooks of SQLite.Net-PCL (SQLite.Net), which NuGet does not serve.
using System;

namespace SQLite.Net
{
    /// <summary>Stores property values of types SQLite has no column type for as blobs.</summary>
    public interface IBlobSerializer
    {
        byte[] Serialize(object obj);
        object Deserialize(byte[] data, Type type);
        bool CanSerialize(Type type);
    }

    /// <summary>An IBlobSerializer made of three delegates.</summary>
    public class BlobSerializerDelegate : IBlobSerializer
    {
        private readonly Func<object, byte[]> toBytes;
        private readonly Func<byte[], Type, object> fromBytes;
        private readonly Func<Type, bool> canSerialize;

        public BlobSerializerDelegate(Func<object, byte[]> toBytes, Func<byte[], Type, object> fromBytes, Func<Type, bool> canSerialize)
        {
            this.toBytes = toBytes;
            this.fromBytes = fromBytes;
            this.canSerialize = canSerialize;
        }

        public byte[] Serialize(object obj)
        {
            return toBytes(obj);
        }

        public object Deserialize(byte[] data, Type type)
        {
            return fromBytes(data, type);
        }

        public bool CanSerialize(Type type)
        {
            return canSerialize(type);
        }
    }

    /// <summary>Receiver of SQL trace messages.</summary>
    public interface ITraceListener
    {
        void Receive(string message);
    }
}
