namespace Brimeto.Types.Devices
{
    using System;
    using System.IO;

    /// <summary>
    /// Defines a type for a  device value type.
    /// </summary>
    internal abstract class DeviceValueType : CalrivoSerializeRoot, ICalrivoTypeSerialize, IValueType
    {
        /// <summary>
        /// Gets the Type ID.
        /// </summary>
        [System.ComponentModel.Category("Static")]
        public abstract ushort Type_Id
        {
            get;
        }

        /// <summary>
        /// Reads data from the stream.
        /// </summary>
        /// <param name="reader">The stream to read from.</param>
        /// <param name="count">The count.</param>
        public virtual void ParseBinaryStream(BinaryReader reader, int count)
        {
        }

        /// <summary>
        /// Writes data to the stream.
        /// </summary>
        /// <param name="writer">The stream to write to.</param>
        public virtual void ToBinaryStream(BinaryWriter writer)
        {
        }

        /// <summary>
        /// Performs the equals operation.
        /// </summary>
        /// <param name="a">The a variable type.</param>
        /// <param name="b">The b variable type.</param>
        /// <returns>Value indicating whether or not the equals succeeded.</returns>
        public static bool operator ==(DeviceValueType a, DeviceValueType b)
        {
            if (((object)a) == null)
            {
                return ((object)b) == null;
            }

            return a.Equals(b);
        }

        /// <summary>
        /// Performs the not equals operation.
        /// </summary>
        /// <param name="a">The a variable type.</param>
        /// <param name="b">The b variable type.</param>
        /// <returns>Value indicating whether or not the not equals succeeded.</returns>
        public static bool operator !=(DeviceValueType a, DeviceValueType b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Gets the hashcode.
        /// </summary>
        /// <returns>Value representing the hashcode.</returns>
        public override int GetHashCode()
        {
            // Every instance has the same hash code, which stays consistent with any Equals
            // override but makes hash lookups linear.
            return 0;
        }

        /// <summary>
        /// Performs the equals operation.
        /// </summary>
        /// <param name="obj">The comparison object.</param>
        /// <returns>Value indicating whether or not the equals succeeded.</returns>
        public override bool Equals(object obj)
        {
            // This is reference equality unless a derived class overrides it.
            return base.Equals(obj);
        }

        /// <summary>
        /// Parses a byte array.
        /// </summary>
        /// <typeparam name="T">The variable type.</typeparam>
        /// <param name="data">The data to parse.</param>
        /// <returns>Value representing the data type.</returns>
        public static T ParseByteArray<T>(byte[] data) where T : DeviceValueType, new()
        {
             // The reader and stream are not disposed; a MemoryStream holds no outside resource.
             BinaryReader reader = new BinaryReader(new MemoryStream(data));
             T myClass = new T();
             // The whole array length is passed as count so the derived parser knows how many
             // bytes it may read.
             myClass.ParseBinaryStream(reader, data.Length);
             return myClass;
        }
    }
}
