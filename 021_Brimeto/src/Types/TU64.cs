using System;
using System.Linq;

using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brimeto.Types
{
    /// <summary>
    /// This is a Brimeto-specific Type for an unsigned 64-bit integer.  (TU64)
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(System.ComponentModel.TypeConverter))] 
    [Data]
    class TU64 : CalrivoTypeBase, ICalrivoTypeParseString
    {
        /// <summary>
        /// This is the actual value stored by this Type
        /// </summary>
        protected UInt64 m_value;

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public TU64()
            : base(8)
        {
        }

        /// <summary>
        /// Value initializing Constructor
        /// </summary>
        /// <param name="n">The initial value to store</param>
        public TU64(UInt64 n)
            : base(8)
        {
            m_value = n;
        }

        /// <summary>
        /// The data type ID of TU64. This ID Is used whenever the TU64 type is sent over the air.
        /// </summary>
        public override UInt16 Type_Id
        {
            get
            {
                // Type id 4 identifies a TU64 on the wire and must differ from TS64's 8.
                return 4;
            }
        }

        /// <summary>
        /// Returns the System type of the internal value stored by TU64
        /// </summary>
        public override Type SystemType
        {
            get
            {
                return typeof(UInt64);
            }
        }

        /// <summary>
        /// The actual C# value stored by TU64
        /// </summary>
        [Browsable(false), XmlAttribute(AttributeName = "Value")]
        public UInt64 Value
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
            // Writes eight little-endian bytes, matching the size of 8 given to the base
            // constructor.
            writer.Write(m_value);
        }

        /// <summary>
        /// Read the binary representation of tTU64 into the internal type.
        /// </summary>
        /// <param name="reader">ABinary Reader from which to read</param>
        /// <param name="count">The total data length of the type</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            // Always consumes eight bytes. A short stream throws EndOfStreamException and leaves
            // Parsed unchanged.
            m_value = reader.ReadUInt64();
            Parsed = ParsedStatus.Complete;
        }

        /// <summary>
        /// Convert a string to its TU64 value. 
        /// </summary>
        /// <param name="sValue">A string representation of a TU64 value to convert.</param>
        public override void ParseString(string sValue)
        {
            try
            {
                // Convert.ToUInt64 uses the current culture and returns 0 for null. Negative text
                // or text above 18446744073709551615 overflows and is rethrown below.
                m_value = System.Convert.ToUInt64(sValue);
            }
            catch (Exception ex)
            {
                // All failures become one ArgumentException, with the original kept as the inner
                // exception.
                throw new ArgumentException("Could not parse the input string", ex);
            }
        }

        /// <summary>
        /// Compare two TU64 objects
        /// </summary>
        /// <param name="a">First TU64 to compare</param>
        /// <param name="b">Second TU64 to compare</param>
        /// <returns>Whether the TU64 is equal in value</returns>
        public static bool operator ==(TU64 a, TU64 b)
        {
            // If the first is null, they are equal only if the second is null too.
            if ((object)a == null) return (object)b == null;

            // A is non-null here, so Equals compares values.
            return a.Equals(b);
        }

        /// <summary>
        /// Compare two TU64 objects
        /// </summary>
        /// <param name="a">First TU64 to compare</param>
        /// <param name="b">Second TU64 to compare</param>
        /// <returns>Whether the TU64 is not equal in value</returns>
        public static bool operator !=(TU64 a, TU64 b)
        {
            // If the first is null, they differ only if the second is not null.
            if ((object)a == null) return (object)b != null;

            return !a.Equals(b);
        }

        /// <summary>
        /// Implicit converter to allow using TU64 in unsigned 64-bit operations
        /// </summary>
        /// <param name="other">The source value</param>
        /// <returns>The internal value from the source parameter</returns>
        public static implicit operator UInt64(TU64 other)
        {
            // Other must not be null, or member access throws NullReferenceException.
            return (other.m_value);
        }

        /// <summary>
        /// Implicit converter to convert unsigned 64-bit values into TU64's
        /// </summary>
        /// <param name="other">The source value to convert</param>
        /// <returns>A TU64 containing the value from the source parameter</returns>
        public static implicit operator TU64(UInt64 other)
        {
            // Every conversion creates a new instance, so use value equality rather than reference
            // equality.
            return new TU64(other);
        }

        /// <summary>
        /// Convert a byte stream into a TU64.
        /// </summary>
        /// <param name="reader">A binary reader to use to parse the types</param>
        /// <returns>A TU64 containing the value stored in the bytestream</returns>
        public static TU64 FromBinaryStream(BinaryReader reader)
        {
            TU64 ret = new TU64();
            // The count argument does not change the eight bytes read.
            ret.ParseBinaryStream(reader, 1);
            return ret;
        }

        /// <summary>
        /// The string representation of the internal value for TU64
        /// </summary>
        /// <returns>A string representation of the internal value stored for TU64</returns>
        public override string ToString()
        {
            // Plain digits that round-trip through ParseString.
            return m_value.ToString();

        }

        /// <summary>
        /// Compare the value of this TU64 with another object
        /// </summary>
        /// <param name="obj">The object to compare against</param>
        /// <returns>Whether this TU64 is equal to the object specified</returns>
        public override bool Equals(object obj)
        {
            // If parameter cannot be cast to TU64 then invoke base.Equals method
            // to do the comparison
            if (!(obj is TU64))
                return base.Equals(obj);

            // Return true if the value fields match:
            return (m_value.Equals(((TU64)obj).m_value));
        }

        /// <summary>
        /// Return the hashcode from the TU64. This is simply the hashcode of the internal value.
        /// </summary>
        public override int GetHashCode()
        {
            // Hash and Equals both use m_value, so equal values hash alike.
            return m_value.GetHashCode();
        }
    }
}
