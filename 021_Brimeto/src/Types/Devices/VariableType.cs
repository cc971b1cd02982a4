namespace Brimeto.Types.Devices
{
    using System;
    using System.ComponentModel;
    using System.IO;

    /// <summary>
    /// Defines a base class that represents a value-type variable.
    /// </summary>
    internal abstract class VariableType : CalrivoSerializeRoot, ICalrivoTypeSerialize, IVariableType
    {
        #region Properties

        /// <summary>
        /// Gets the variable unique identifier within its category.
        /// </summary>
        /// <value>
        /// The variable unique identifier within its category.
        /// </value>
        [Category("Static")]
        public abstract ushort Variable_Id
        {
            get;
        }

        /// <summary>
        /// Gets the Func_InterfaceId.
        /// </summary>
        /// <value>The Func_InterfaceId.</value>
        [Category("Static")]
        public abstract byte Func_InterfaceId
        {
            get;
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        [Category("Static")]
        public abstract ushort Category
        {
            get;
        }

        #endregion

        /// <inheritdoc />
        public abstract void ParseBinaryStream(BinaryReader reader, int count);

        /// <inheritdoc />
        public abstract void ToBinaryStream(BinaryWriter writer);

        /// <summary>
        /// Performs the equals operation.
        /// </summary>
        /// <param name="a">The a variable type.</param>
        /// <param name="b">The b variable type.</param>
        /// <returns>Value indicating whether or not the equals succeeded.</returns>
        public static bool operator ==(VariableType a, VariableType b)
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
        public static bool operator !=(VariableType a, VariableType b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Gets the hashcode.
        /// </summary>
        /// <returns>Value representing the hashcode.</returns>
        public override int GetHashCode()
        {
            // All instances share hash code 0; this is valid but puts every instance in the same
            // hash bucket.
            return 0;
        }

        /// <summary>
        /// Performs the equals operation.
        /// </summary>
        /// <param name="obj">The comparison object.</param>
        /// <returns>Value indicating whether or not the equals succeeded.</returns>
        public override bool Equals(object obj)
        {
            // The default is reference equality unless a derived class overrides Equals.
            return base.Equals(obj);
        }

        /// <summary>
        /// Parses a byte array.
        /// </summary>
        /// <typeparam name="T">The variable type.</typeparam>
        /// <param name="data">The data to parse.</param>
        /// <returns>Value representing the data type.</returns>
        public static T ParseByteArray<T>(byte[] data) where T : VariableType, new()
        {
            // The stream and reader are left for the garbage collector; nothing outside memory is
            // held.
            var reader = new BinaryReader(new MemoryStream(data));
            var myClass = new T();
            // The full array length is passed as count so the derived parser can check how much
            // data it has.
            myClass.ParseBinaryStream(reader, data.Length);
            return myClass;
        }
    }
}
