using System;
using System.Linq;

using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brimeto.Types
{
    /// <summary>
    /// This is a Brimeto-specific Type for an unsigned 16-bit integer.  (TU16)
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(System.ComponentModel.TypeConverter))] 
    [Data]
    class TU16 : CalrivoTypeBase, ICalrivoTypeParseString
    {
        /// <summary>
        /// This is the actual value stored by this Type
        /// </summary>
        protected UInt16 m_value;

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public TU16()
            : base(2)
        {
        }

        /// <summary>
        /// Value initializing Constructor
        /// </summary>
        /// <param name="n">The initial value to store</param>
        public TU16(UInt16 n)
            : base(2)
        {
            m_value = n;
        }

        /// <summary>
        /// The data type ID of TU16. This ID Is used whenever the TU16 type is sent over the air.
        /// </summary>
        public override UInt16 Type_Id
        {
            get
            {
                // Type id 2 identifies a TU16 on the wire. Each wrapper has its own id (TS16 is
                // 6), so changing it breaks decoding by the receiving side.
                return 2;
            }
        }

        /// <summary>
        /// Returns the System type of the internal value stored by TU16
        /// </summary>
        public override Type SystemType
        {
            get
            {
                return typeof(UInt16);
            }
        }

        /// <summary>
        /// The actual C# value stored by TU16
        /// </summary>
        [Browsable(false), XmlAttribute(AttributeName = "Value")]
        public UInt16 Value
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
            // BinaryWriter always writes little-endian, so this puts exactly two bytes on the
            // stream, matching the size given to the base constructor. For example, 513 is written
            // as 0x01 0x02.
            writer.Write(m_value);
        }

        /// <summary>
        /// Read the binary representation of tTU16 into the internal type.
        /// </summary>
        /// <param name="reader">ABinary Reader from which to read</param>
        /// <param name="count">The total data length of the type</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            // Consumes exactly two bytes whatever count says. If fewer than two remain, ReadUInt16
            // throws EndOfStreamException and the status below is never set.
            m_value = reader.ReadUInt16();
            // Marked complete only after a successful read, so a failed read leaves the previous
            // status.
            Parsed = ParsedStatus.Complete;
        }

        /// <summary>
        /// Convert a string to its TU16 value. 
        /// </summary>
        /// <param name="sValue">A string representation of a TU16 value to convert.</param>
        public override void ParseString(string sValue)
        {
            try
            {
                // Convert.ToUInt16 parses with the current culture. A null string yields 0 instead
                // of throwing. "-1" or "65536" overflow and are rethrown below.
                m_value = System.Convert.ToUInt16(sValue);
            }
            catch (Exception ex)
            {
                // Format, overflow and other errors all surface as one ArgumentException, with the
                // cause kept as the inner exception.
                throw new ArgumentException("Could not parse the input string", ex);
            }
        }

        /// <summary>
        /// Compare two TU16 objects
        /// </summary>
        /// <param name="a">First TU16 to compare</param>
        /// <param name="b">Second TU16 to compare</param>
        /// <returns>Whether the TU16 is equal in value</returns>
        public static bool operator ==(TU16 a, TU16 b)
        {
            // If the first is null, they are equal only if the second is null too.
            if ((object)a == null) return (object)b == null;

            // A is known to be non-null here, so comparing by value through Equals cannot
            // dereference null on the left.
            return a.Equals(b);
        }

        /// <summary>
        /// Compare two TU16 objects
        /// </summary>
        /// <param name="a">First TU16 to compare</param>
        /// <param name="b">Second TU16 to compare</param>
        /// <returns>Whether the TU16 is not equal in value</returns>
        public static bool operator !=(TU16 a, TU16 b)
        {
            // If the first is null, they differ only if the second is not null.
            if ((object)a == null) return (object)b != null;

            return !a.Equals(b);
        }

        /// <summary>
        /// Implicit converter to allow using TU16 in unsigned 16-bit operations
        /// </summary>
        /// <param name="other">The source value</param>
        /// <returns>The internal value from the source parameter</returns>
        public static implicit operator UInt16(TU16 other)
        {
            // Other must not be null. Member access on a null reference throws
            // NullReferenceException.
            return (other.m_value);
        }

        /// <summary>
        /// Implicit converter to convert unsigned 16-bit values into TU16's
        /// </summary>
        /// <param name="other">The source value to convert</param>
        /// <returns>A TU16 containing the value from the source parameter</returns>
        public static implicit operator TU16(UInt16 other)
        {
            // Each conversion allocates a new wrapper, so two conversions of the same number are
            // equal by value but are different objects.
            return new TU16(other);
        }

        /// <summary>
        /// Convert a byte stream into a TU16.
        /// </summary>
        /// <param name="reader">A binary reader to use to parse the types</param>
        /// <returns>A TU16 containing the value stored in the bytestream</returns>
        public static TU16 FromBinaryStream(BinaryReader reader)
        {
            TU16 ret = new TU16();
            // The count argument has no effect on the two bytes read.
            ret.ParseBinaryStream(reader, 1);
            return ret;
        }

        /// <summary>
        /// The string representation of the internal value for TU16
        /// </summary>
        /// <returns>A string representation of the internal value stored for TU16</returns>
        public override string ToString()
        {
            // Formats with the current culture. For a whole number this is plain digits, so it
            // round-trips through ParseString.
            return m_value.ToString();

        }

        /// <summary>
        /// Compare the value of this TU16 with another object
        /// </summary>
        /// <param name="obj">The object to compare against</param>
        /// <returns>Whether this TU16 is equal to the object specified</returns>
        public override bool Equals(object obj)
        {
            // If parameter cannot be cast to TU16 then invoke base.Equals method
            // to do the comparison
            if (!(obj is TU16))
                return base.Equals(obj);

            // Return true if the value fields match:
            return (m_value.Equals(((TU16)obj).m_value));
        }

        /// <summary>
        /// Return the hashcode from the TU16. This is simply the hashcode of the internal value.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the same field Equals compares, so equal values give equal hash codes.
            return m_value.GetHashCode();
        }
    }
}
