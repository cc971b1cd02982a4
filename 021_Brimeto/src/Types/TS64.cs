using System;
using System.Linq;

using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brimeto.Types
{
    /// <summary>
    /// This is a Brimeto-specific Type for a signed 64-bit integer.  (TS64)
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(System.ComponentModel.TypeConverter))] 
    [Data]
    class TS64 : CalrivoTypeBase, ICalrivoTypeParseString
    {
        /// <summary>
        /// This is the actual value stored by this Type
        /// </summary>
        protected Int64 m_value;

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public TS64()
            : base(8)
        {
        }

        /// <summary>
        /// Value initializing Constructor
        /// </summary>
        /// <param name="n">The initial value to store</param>
        public TS64(Int64 n)
            : base(8)
        {
            m_value = n;
        }

        /// <summary>
        /// The data type ID of TS64. This ID Is used whenever the TS64 type is sent over the air.
        /// </summary>
        public override UInt16 Type_Id
        {
            get
            {
                // Type id 8 identifies a TS64 on the wire and must stay distinct from TU64's 4.
                return 8;
            }
        }

        /// <summary>
        /// Returns the System type of the internal value stored by TS64
        /// </summary>
        public override Type SystemType
        {
            get
            {
                return typeof(Int64);
            }
        }

        /// <summary>
        /// The actual C# value stored by TS64
        /// </summary>
        [Browsable(false), XmlAttribute(AttributeName = "Value")]
        public Int64 Value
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
            // Writes eight little-endian two's-complement bytes.
            writer.Write(m_value);
        }

        /// <summary>
        /// Read the binary representation of tTS64 into the internal type.
        /// </summary>
        /// <param name="reader">ABinary Reader from which to read</param>
        /// <param name="count">The total data length of the type</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            // Always consumes eight bytes. A short stream throws EndOfStreamException before
            // Parsed is set.
            m_value = reader.ReadInt64();
            // Reached only after the full eight bytes are read.
            Parsed = ParsedStatus.Complete;
        }

        /// <summary>
        /// Convert a string to its TS64 value. 
        /// </summary>
        /// <param name="sValue">A string representation of a TS64 value to convert.</param>
        public override void ParseString(string sValue)
        {
            try
            {
                // Convert.ToInt64 uses the current culture and returns 0 for null. Text outside
                // the Int64 range overflows and is rethrown below.
                m_value = System.Convert.ToInt64(sValue);
            }
            catch (Exception ex)
            {
                // Parse failures are all wrapped in one ArgumentException, with the cause kept as
                // the inner exception.
                throw new ArgumentException("Could not parse the input string", ex);
            }
        }

        /// <summary>
        /// Compare two TS64 objects
        /// </summary>
        /// <param name="a">First TS64 to compare</param>
        /// <param name="b">Second TS64 to compare</param>
        /// <returns>Whether the TS64 is equal in value</returns>
        public static bool operator ==(TS64 a, TS64 b)
        {
            // If the first is null, they are equal only if the second is null too.
            if ((object)a == null) return (object)b == null;

            // A is non-null here, so comparison is by value.
            return a.Equals(b);
        }

        /// <summary>
        /// Compare two TS64 objects
        /// </summary>
        /// <param name="a">First TS64 to compare</param>
        /// <param name="b">Second TS64 to compare</param>
        /// <returns>Whether the TS64 is not equal in value</returns>
        public static bool operator !=(TS64 a, TS64 b)
        {
            // If the first is null, they differ only if the second is not null.
            if ((object)a == null) return (object)b != null;

            return !a.Equals(b);
        }

        /// <summary>
        /// Implicit converter to allow using TS64 in signed 64-bit operations
        /// </summary>
        /// <param name="other">The source value</param>
        /// <returns>The internal value from the source parameter</returns>
        public static implicit operator Int64(TS64 other)
        {
            // Other must not be null, or member access throws NullReferenceException.
            return (other.m_value);
        }

        /// <summary>
        /// Implicit converter to convert signed 64-bit values into TS64's
        /// </summary>
        /// <param name="other">The source value to convert</param>
        /// <returns>A TS64 containing the value from the source parameter</returns>
        public static implicit operator TS64(Int64 other)
        {
            // A fresh wrapper is created per conversion.
            return new TS64(other);
        }

        /// <summary>
        /// Convert a byte stream into a TS64.
        /// </summary>
        /// <param name="reader">A binary reader to use to parse the types</param>
        /// <returns>A TS64 containing the value stored in the bytestream</returns>
        public static TS64 FromBinaryStream(BinaryReader reader)
        {
            TS64 ret = new TS64();
            // The count passed does not change the eight bytes consumed.
            ret.ParseBinaryStream(reader, 1);
            return ret;
        }

        /// <summary>
        /// The string representation of the internal value for TS64
        /// </summary>
        /// <returns>A string representation of the internal value stored for TS64</returns>
        public override string ToString()
        {
            return m_value.ToString();

        }

        /// <summary>
        /// Compare the value of this TS64 with another object
        /// </summary>
        /// <param name="obj">The object to compare against</param>
        /// <returns>Whether this TS64 is equal to the object specified</returns>
        public override bool Equals(object obj)
        {
            // If parameter cannot be cast to TS64 then invoke base.Equals method
            // to do the comparison
            if (!(obj is TS64))
                return base.Equals(obj);

            // Return true if the value fields match:
            return (m_value.Equals(((TS64)obj).m_value));
        }

        /// <summary>
        /// Return the hashcode from the TS64. This is simply the hashcode of the internal value.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the same field as Equals, keeping hashing consistent with equality.
            return m_value.GetHashCode();
        }
    }
}
