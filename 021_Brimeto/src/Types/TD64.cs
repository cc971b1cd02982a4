using System;
using System.Linq;

using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brimeto.Types
{
    /// <summary>
    /// This is a Brimeto-specific Type for a 64-bit Double Precision Floating Point Value.  (TD64)
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(System.ComponentModel.TypeConverter))]
    [Data]
    class TD64 : CalrivoTypeBase, ICalrivoTypeParseString
    {
        /// <summary>
        /// This is the actual value stored by this Type
        /// </summary>
        protected Double m_value;

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public TD64()
            : base(8)
        {
        }

        /// <summary>
        /// Value initializing Constructor
        /// </summary>
        /// <param name="n">The initial value to store</param>
        public TD64(Double n)
            : base(8)
        {
            m_value = n;
        }

        /// <summary>
        /// The data type ID of TD64. This ID Is used whenever the TD64 type is sent over the air.
        /// </summary>
        public override UInt16 Type_Id
        {
            get
            {
                // Type id 10 identifies a TD64 on the wire and must stay distinct from TD32's 9.
                return 10;
            }
        }

        /// <summary>
        /// Returns the System type of the internal value stored by TD64
        /// </summary>
        public override Type SystemType
        {
            get
            {
                return typeof(Double);
            }
        }

        /// <summary>
        /// The actual C# value stored by TD64
        /// </summary>
        [Browsable(false), XmlAttribute(AttributeName = "Value")]
        public Double Value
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
            // Writes the eight IEEE 754 double-precision bytes in little-endian order.
            writer.Write(m_value);
        }

        /// <summary>
        /// Read the binary representation of tTD64 into the internal type.
        /// </summary>
        /// <param name="reader">ABinary Reader from which to read</param>
        /// <param name="count">The total data length of the type</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            // Always consumes eight bytes. A short stream throws EndOfStreamException before
            // Parsed is set.
            m_value = reader.ReadDouble();
            Parsed = ParsedStatus.Complete;
        }

        /// <summary>
        /// Convert a string to its TD64 value. 
        /// </summary>
        /// <param name="sValue">A string representation of a TD64 value to convert.</param>
        public override void ParseString(string sValue)
        {
            try
            {
                m_value = System.Convert.ToDouble(sValue);
            }
            catch (Exception ex)
            {
                // All parse errors become one ArgumentException, with the inner cause kept.
                throw new ArgumentException("Could not parse the input string", ex);
            }
        }

        /// <summary>
        /// Compare two TD64 objects
        /// </summary>
        /// <param name="a">First TD64 to compare</param>
        /// <param name="b">Second TD64 to compare</param>
        /// <returns>Whether the TD64 is equal in value</returns>
        public static bool operator ==(TD64 a, TD64 b)
        {
            // If the first is null, they are equal only if the second is null too.
            if ((object)a == null) return (object)b == null;

            // A is non-null here. Double.Equals treats NaN as equal to NaN, so two NaN wrappers
            // compare equal.
            return a.Equals(b);
        }

        /// <summary>
        /// Compare two TD64 objects
        /// </summary>
        /// <param name="a">First TD64 to compare</param>
        /// <param name="b">Second TD64 to compare</param>
        /// <returns>Whether the TD64 is not equal in value</returns>
        public static bool operator !=(TD64 a, TD64 b)
        {
            // If the first is null, they differ only if the second is not null.
            if ((object)a == null) return (object)b != null;

            return !a.Equals(b);
        }

        /// <summary>
        /// Implicit converter to allow using TD64 in signed 64-bit fp operations
        /// </summary>
        /// <param name="other">The source value</param>
        /// <returns>The internal value from the source parameter</returns>
        public static implicit operator Double(TD64 other)
        {
            // Other must not be null, or member access throws NullReferenceException.
            return (other.m_value);
        }

        /// <summary>
        /// Implicit converter to convert signed 64-bit fp values into TD64's
        /// </summary>
        /// <param name="other">The source value to convert</param>
        /// <returns>A TD64 containing the value from the source parameter</returns>
        public static implicit operator TD64(Double other)
        {
            // Allocates a new wrapper holding the exact double.
            return new TD64(other);
        }

        /// <summary>
        /// Convert a byte stream into a TD64.
        /// </summary>
        /// <param name="reader">A binary reader to use to parse the types</param>
        /// <returns>A TD64 containing the value stored in the bytestream</returns>
        public static TD64 FromBinaryStream(BinaryReader reader)
        {
            TD64 ret = new TD64();
            // The count passed does not alter the eight bytes consumed.
            ret.ParseBinaryStream(reader, 1);
            return ret;
        }

        /// <summary>
        /// The string representation of the internal value for TD64
        /// </summary>
        /// <returns>A string representation of the internal value stored for TD64</returns>
        public override string ToString()
        {
            // Uses the current culture. Depending on the runtime, the default format may not
            // reproduce every bit of the double when parsed back.
            return m_value.ToString();

        }

        /// <summary>
        /// Compare the value of this TD64 with another object
        /// </summary>
        /// <param name="obj">The object to compare against</param>
        /// <returns>Whether this TD64 is equal to the object specified</returns>
        public override bool Equals(object obj)
        {
            // If parameter cannot be cast to TD64 then invoke base.Equals method
            // to do the comparison
            if (!(obj is TD64))
                return base.Equals(obj);

            // Return true if the value fields match:
            return (m_value.Equals(((TD64)obj).m_value));
        }

        /// <summary>
        /// Return the hashcode from the TD64. This is simply the hashcode of the internal value.
        /// </summary>
        public override int GetHashCode()
        {
            // Double.GetHashCode matches Double.Equals, NaN included, so hashing stays consistent
            // with equality.
            return m_value.GetHashCode();
        }
    }
}
