using System;
using System.Linq;

using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brimeto.Types
{
    /// <summary>
    /// This is a Brimeto-specific Type for a signed 32-bit integer.  (TS32)
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(System.ComponentModel.TypeConverter))] 
    [Data]
    class TS32 : CalrivoTypeBase, ICalrivoTypeParseString
    {
        /// <summary>
        /// This is the actual value stored by this Type
        /// </summary>
        protected Int32 m_value;

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public TS32()
            : base(4)
        {
        }

        /// <summary>
        /// Value initializing Constructor
        /// </summary>
        /// <param name="n">The initial value to store</param>
        public TS32(Int32 n)
            : base(4)
        {
            m_value = n;
        }

        /// <summary>
        /// The data type ID of TS32. This ID Is used whenever the TS32 type is sent over the air.
        /// </summary>
        public override UInt16 Type_Id
        {
            get
            {
                // Type id 7 identifies a TS32 on the wire and must stay distinct from TU32's 3.
                return 7;
            }
        }

        /// <summary>
        /// Returns the System type of the internal value stored by TS32
        /// </summary>
        public override Type SystemType
        {
            get
            {
                return typeof(Int32);
            }
        }

        /// <summary>
        /// The actual C# value stored by TS32
        /// </summary>
        [Browsable(false), XmlAttribute(AttributeName = "Value")]
        public Int32 Value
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
            // Writes four little-endian two's-complement bytes. For example, -1 is written as 0xFF
            // 0xFF 0xFF 0xFF.
            writer.Write(m_value);
        }

        /// <summary>
        /// Read the binary representation of tTS32 into the internal type.
        /// </summary>
        /// <param name="reader">ABinary Reader from which to read</param>
        /// <param name="count">The total data length of the type</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            // Always consumes four bytes. A short stream throws EndOfStreamException before Parsed
            // is set.
            m_value = reader.ReadInt32();
            // Set only after a complete read.
            Parsed = ParsedStatus.Complete;
        }

        /// <summary>
        /// Convert a string to its TS32 value. 
        /// </summary>
        /// <param name="sValue">A string representation of a TS32 value to convert.</param>
        public override void ParseString(string sValue)
        {
            try
            {
                // Convert.ToInt32 uses the current culture and returns 0 for null. Text outside
                // the Int32 range overflows and is rethrown below.
                m_value = System.Convert.ToInt32(sValue);
            }
            catch (Exception ex)
            {
                // Every parse failure becomes one ArgumentException, with the cause kept as the
                // inner exception.
                throw new ArgumentException("Could not parse the input string", ex);
            }
        }

        /// <summary>
        /// Compare two TS32 objects
        /// </summary>
        /// <param name="a">First TS32 to compare</param>
        /// <param name="b">Second TS32 to compare</param>
        /// <returns>Whether the TS32 is equal in value</returns>
        public static bool operator ==(TS32 a, TS32 b)
        {
            // If the first is null, they are equal only if the second is null too.
            if ((object)a == null) return (object)b == null;

            // A is non-null here, so the comparison is by value.
            return a.Equals(b);
        }

        /// <summary>
        /// Compare two TS32 objects
        /// </summary>
        /// <param name="a">First TS32 to compare</param>
        /// <param name="b">Second TS32 to compare</param>
        /// <returns>Whether the TS32 is not equal in value</returns>
        public static bool operator !=(TS32 a, TS32 b)
        {
            // If the first is null, they differ only if the second is not null.
            if ((object)a == null) return (object)b != null;

            return !a.Equals(b);
        }

        /// <summary>
        /// Implicit converter to allow using TS32 in signed 32-bit operations
        /// </summary>
        /// <param name="other">The source value</param>
        /// <returns>The internal value from the source parameter</returns>
        public static implicit operator Int32(TS32 other)
        {
            // Other must not be null, or member access throws NullReferenceException.
            return (other.m_value);
        }

        /// <summary>
        /// Implicit converter to convert signed 32-bit values into TS32's
        /// </summary>
        /// <param name="other">The source value to convert</param>
        /// <returns>A TS32 containing the value from the source parameter</returns>
        public static implicit operator TS32(Int32 other)
        {
            // Each conversion allocates a new wrapper, so equal numbers give distinct objects that
            // compare equal.
            return new TS32(other);
        }

        /// <summary>
        /// Convert a byte stream into a TS32.
        /// </summary>
        /// <param name="reader">A binary reader to use to parse the types</param>
        /// <returns>A TS32 containing the value stored in the bytestream</returns>
        public static TS32 FromBinaryStream(BinaryReader reader)
        {
            TS32 ret = new TS32();
            // The count passed does not alter the four bytes consumed.
            ret.ParseBinaryStream(reader, 1);
            return ret;
        }

        /// <summary>
        /// The string representation of the internal value for TS32
        /// </summary>
        /// <returns>A string representation of the internal value stored for TS32</returns>
        public override string ToString()
        {
            return m_value.ToString();

        }

        /// <summary>
        /// Compare the value of this TS32 with another object
        /// </summary>
        /// <param name="obj">The object to compare against</param>
        /// <returns>Whether this TS32 is equal to the object specified</returns>
        public override bool Equals(object obj)
        {
            // If parameter cannot be cast to TS32 then invoke base.Equals method
            // to do the comparison
            if (!(obj is TS32))
                return base.Equals(obj);

            // Return true if the value fields match:
            return (m_value.Equals(((TS32)obj).m_value));
        }

        /// <summary>
        /// Return the hashcode from the TS32. This is simply the hashcode of the internal value.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the same field Equals compares.
            return m_value.GetHashCode();
        }
    }
}
