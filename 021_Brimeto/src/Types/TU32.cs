using System;
using System.Linq;

using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brimeto.Types
{
    /// <summary>
    /// This is a Brimeto-specific Type for an unsigned 32-bit integer.  (TU32)
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(System.ComponentModel.TypeConverter))] 
    [Data]
    class TU32 : CalrivoTypeBase, ICalrivoTypeParseString
    {
        /// <summary>
        /// This is the actual value stored by this Type
        /// </summary>
        protected UInt32 m_value;

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public TU32()
            : base(4)
        {
        }

        /// <summary>
        /// Value initializing Constructor
        /// </summary>
        /// <param name="n">The initial value to store</param>
        public TU32(UInt32 n)
            : base(4)
        {
            m_value = n;
        }

        /// <summary>
        /// The data type ID of TU32. This ID Is used whenever the TU32 type is sent over the air.
        /// </summary>
        public override UInt16 Type_Id
        {
            get
            {
                // Type id 3 identifies a TU32 on the wire. The receiving side relies on it, and it
                // must differ from TS32's 7.
                return 3;
            }
        }

        /// <summary>
        /// Returns the System type of the internal value stored by TU32
        /// </summary>
        public override Type SystemType
        {
            get
            {
                return typeof(UInt32);
            }
        }

        /// <summary>
        /// The actual C# value stored by TU32
        /// </summary>
        [Browsable(false), XmlAttribute(AttributeName = "Value")]
        public UInt32 Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        /// <summary>
        /// Write this type out to the stream
        /// </summary>
        /// <param name="writer">A binary writer to which to write</param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            // Writes four little-endian bytes, matching the size of 4 given to the base
            // constructor.
            writer.Write(m_value);
        }

        /// <summary>
        /// Read the binary representation of tTU32 into the internal type.
        /// </summary>
        /// <param name="reader">ABinary Reader from which to read</param>
        /// <param name="count">The total data length of the type</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            // Always consumes four bytes. A short stream throws EndOfStreamException and leaves
            // Parsed unchanged.
            m_value = reader.ReadUInt32();
            Parsed = ParsedStatus.Complete;
        }

        /// <summary>
        /// Convert a string to its TU32 value. 
        /// </summary>
        /// <param name="sValue">A string representation of a TU32 value to convert.</param>
        public override void ParseString(string sValue)
        {
            try
            {
                // Convert.ToUInt32 parses with the current culture and returns 0 for null.
                // Negative text such as "-1" overflows and is rethrown below.
                m_value = System.Convert.ToUInt32(sValue);
            }
            catch (Exception ex)
            {
                // All parse failures are wrapped in one ArgumentException, with the cause kept as
                // the inner exception.
                throw new ArgumentException("Could not parse the input string", ex);
            }
        }

        /// <summary>
        /// Compare two TU32 objects
        /// </summary>
        /// <param name="a">First TU32 to compare</param>
        /// <param name="b">Second TU32 to compare</param>
        /// <returns>Whether the TU32 is equal in value</returns>
        public static bool operator ==(TU32 a, TU32 b)
        {
            // If the first is null, they are equal only if the second is null too.
            if ((object)a == null) return (object)b == null;

            // A is non-null here, so comparison goes by value through Equals.
            return a.Equals(b);
        }

        /// <summary>
        /// Compare two TU32 objects
        /// </summary>
        /// <param name="a">First TU32 to compare</param>
        /// <param name="b">Second TU32 to compare</param>
        /// <returns>Whether the TU32 is not equal in value</returns>
        public static bool operator !=(TU32 a, TU32 b)
        {
            // If the first is null, they differ only if the second is not null.
            if ((object)a == null) return (object)b != null;

            return !a.Equals(b);
        }

        /// <summary>
        /// Implicit converter to allow using TU32 in unsigned 32-bit operations
        /// </summary>
        /// <param name="other">The source value</param>
        /// <returns>The internal value from the source parameter</returns>
        public static implicit operator UInt32(TU32 other)
        {
            // Other must not be null, or member access throws NullReferenceException.
            return (other.m_value);
        }

        /// <summary>
        /// Implicit converter to convert unsigned 32-bit values into TU32's
        /// </summary>
        /// <param name="other">The source value to convert</param>
        /// <returns>A TU32 containing the value from the source parameter</returns>
        public static implicit operator TU32(UInt32 other)
        {
            return new TU32(other);
        }

        /// <summary>
        /// Implicit converter to convert TU32's to signed 32-bit integer operations
        /// </summary>
        /// <param name="other">The TU32 source to convert</param>
        /// <returns>A signed 32-bit integer containing the value of the source parameter</returns>
        public static implicit operator Int32(TU32 other)
        {
            // The cast is unchecked by default and reinterprets the bits. Values above 2147483647
            // come out negative; for example, 4294967295 becomes -1.
            return (Int32)(other.m_value);
        }

        /// <summary>
        /// Implicit converter to convert signed 32-bit integers into TU32's
        /// </summary>
        /// <param name="other">The source integer to convert</param>
        /// <returns>A TU32 containing the value from the source parameter</returns>
        public static implicit operator TU32(Int32 other)
        {
            // Also reinterprets the bits without a range check, so -1 becomes 4294967295. This is
            // the exact inverse of the conversion above.
            return new TU32((UInt32)other);
        }

        /// <summary>
        /// Convert a byte stream into a TU32.
        /// </summary>
        /// <param name="reader">A binary reader to use to parse the types</param>
        /// <returns>A TU32 containing the value stored in the bytestream</returns>
        public static TU32 FromBinaryStream(BinaryReader reader)
        {
            TU32 ret = new TU32();
            // The count argument does not change the four bytes read.
            ret.ParseBinaryStream(reader, 1);
            return ret;
        }

        /// <summary>
        /// The string representation of the internal value for TU32
        /// </summary>
        /// <returns>A string representation of the internal value stored for TU32</returns>
        public override string ToString()
        {
            // Digits only, with no sign, so the text round-trips through ParseString.
            return m_value.ToString();

        }

        /// <summary>
        /// Compare the value of this TU32 with another object
        /// </summary>
        /// <param name="obj">The object to compare against</param>
        /// <returns>Whether this TU32 is equal to the object specified</returns>
        public override bool Equals(object obj)
        {
            // If parameter cannot be cast to TU32 then invoke base.Equals method
            // to do the comparison
            if (!(obj is TU32))
                return base.Equals(obj);

            // Return true if the value fields match:
            return (m_value.Equals(((TU32)obj).m_value));
        }

        /// <summary>
        /// Return the hashcode from the TU32. This is simply the hashcode of the internal value.
        /// </summary>
        public override int GetHashCode()
        {
            // Hash and Equals use the same field, so equal values hash alike.
            return m_value.GetHashCode();
        }
    }
}
