using System;
using System.Linq;

using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brimeto.Types
{
    /// <summary>
    /// This is a Brimeto-specific Type for a signed 16-bit integer.  (TS16)
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(System.ComponentModel.TypeConverter))] 
    [Data]
    class TS16 : CalrivoTypeBase, ICalrivoTypeParseString
    {
        /// <summary>
        /// This is the actual value stored by this Type
        /// </summary>
        protected Int16 m_value;

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public TS16()
            : base(2)
        {
        }

        /// <summary>
        /// Value initializing Constructor
        /// </summary>
        /// <param name="n">The initial value to store</param>
        public TS16(Int16 n)
            : base(2)
        {
            m_value = n;
        }

        /// <summary>
        /// The data type ID of TS16. This ID Is used whenever the TS16 type is sent over the air.
        /// </summary>
        public override UInt16 Type_Id
        {
            get
            {
                // Type id 6 identifies a TS16 on the wire and must stay distinct from the other
                // wrappers (TU16 uses 2).
                return 6;
            }
        }

        /// <summary>
        /// Returns the System type of the internal value stored by TS16
        /// </summary>
        public override Type SystemType
        {
            get
            {
                return typeof(Int16);
            }
        }

        /// <summary>
        /// The actual C# value stored by TS16
        /// </summary>
        [Browsable(false), XmlAttribute(AttributeName = "Value")]
        public Int16 Value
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
            // Writes two little-endian two's-complement bytes. For example, -2 is written as 0xFE
            // 0xFF.
            writer.Write(m_value);
        }

        /// <summary>
        /// Read the binary representation of tTS16 into the internal type.
        /// </summary>
        /// <param name="reader">ABinary Reader from which to read</param>
        /// <param name="count">The total data length of the type</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            // Always consumes two bytes. A short stream throws EndOfStreamException before Parsed
            // is set.
            m_value = reader.ReadInt16();
            // Reached only after a successful read.
            Parsed = ParsedStatus.Complete;
        }

        /// <summary>
        /// Convert a string to its TS16 value. 
        /// </summary>
        /// <param name="sValue">A string representation of a TS16 value to convert.</param>
        public override void ParseString(string sValue)
        {
            try
            {
                // Convert.ToInt16 uses the current culture and returns 0 for null. Values outside
                // -32768..32767 overflow and are rethrown below.
                m_value = System.Convert.ToInt16(sValue);
            }
            catch (Exception ex)
            {
                // All parse failures become one ArgumentException, with the original kept as the
                // inner exception.
                throw new ArgumentException("Could not parse the input string", ex);
            }
        }

        /// <summary>
        /// Compare two TS16 objects
        /// </summary>
        /// <param name="a">First TS16 to compare</param>
        /// <param name="b">Second TS16 to compare</param>
        /// <returns>Whether the TS16 is equal in value</returns>
        public static bool operator ==(TS16 a, TS16 b)
        {
            // If the first is null, they are equal only if the second is null too.
            if ((object)a == null) return (object)b == null;

            // A is non-null at this point, so the value comparison can safely start from it.
            return a.Equals(b);
        }

        /// <summary>
        /// Compare two TS16 objects
        /// </summary>
        /// <param name="a">First TS16 to compare</param>
        /// <param name="b">Second TS16 to compare</param>
        /// <returns>Whether the TS16 is not equal in value</returns>
        public static bool operator !=(TS16 a, TS16 b)
        {
            // If the first is null, they differ only if the second is not null.
            if ((object)a == null) return (object)b != null;

            return !a.Equals(b);
        }

        /// <summary>
        /// Implicit converter to allow using TS16 in signed 16-bit operations
        /// </summary>
        /// <param name="other">The source value</param>
        /// <returns>The internal value from the source parameter</returns>
        public static implicit operator Int16(TS16 other)
        {
            // Other must not be null, or member access throws NullReferenceException.
            return (other.m_value);
        }

        /// <summary>
        /// Implicit converter to convert signed 16-bit values into TS16's
        /// </summary>
        /// <param name="other">The source value to convert</param>
        /// <returns>A TS16 containing the value from the source parameter</returns>
        public static implicit operator TS16(Int16 other)
        {
            // Every conversion creates a fresh instance, so compare converted values with == or
            // Equals rather than by reference.
            return new TS16(other);
        }

        /// <summary>
        /// Convert a byte stream into a TS16.
        /// </summary>
        /// <param name="reader">A binary reader to use to parse the types</param>
        /// <returns>A TS16 containing the value stored in the bytestream</returns>
        public static TS16 FromBinaryStream(BinaryReader reader)
        {
            TS16 ret = new TS16();
            // The count passed here does not change the two bytes consumed.
            ret.ParseBinaryStream(reader, 1);
            return ret;
        }

        /// <summary>
        /// The string representation of the internal value for TS16
        /// </summary>
        /// <returns>A string representation of the internal value stored for TS16</returns>
        public override string ToString()
        {
            return m_value.ToString();

        }

        /// <summary>
        /// Compare the value of this TS16 with another object
        /// </summary>
        /// <param name="obj">The object to compare against</param>
        /// <returns>Whether this TS16 is equal to the object specified</returns>
        public override bool Equals(object obj)
        {
            // If parameter cannot be cast to TS16 then invoke base.Equals method
            // to do the comparison
            if (!(obj is TS16))
                return base.Equals(obj);

            // Return true if the value fields match:
            return (m_value.Equals(((TS16)obj).m_value));
        }

        /// <summary>
        /// Return the hashcode from the TS16. This is simply the hashcode of the internal value.
        /// </summary>
        public override int GetHashCode()
        {
            // Hash and equality both use m_value, keeping hashed collections consistent.
            return m_value.GetHashCode();
        }
    }
}
