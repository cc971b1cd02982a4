using System;
using System.Linq;

using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brimeto.Types
{
    /// <summary>
    /// This is a Brimeto-specific Type for a 32-bit Single Precision Floating Point Value.  (TD32)
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(System.ComponentModel.TypeConverter))] 
    [Data]
    class TD32 : CalrivoTypeBase, ICalrivoTypeParseString
    {
        /// <summary>
        /// This is the actual value stored by this Type
        /// </summary>
        protected Single m_value;

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public TD32()
            : base(4)
        {
        }

        /// <summary>
        /// Value initializing Constructor
        /// </summary>
        /// <param name="n">The initial value to store</param>
        public TD32(Single n)
            : base(4)
        {
            m_value = n;
        }

        /// <summary>
        /// The data type ID of TD32. This ID Is used whenever the TD32 type is sent over the air.
        /// </summary>
        public override UInt16 Type_Id
        {
            get
            {
                // Type id 9 identifies a TD32 on the wire and must differ from TD64's 10.
                return 9;
            }
        }

        /// <summary>
        /// Returns the System type of the internal value stored by TD32
        /// </summary>
        public override Type SystemType
        {
            get
            {
                return typeof(Single);
            }
        }

        /// <summary>
        /// The actual C# value stored by TD32
        /// </summary>
        [Browsable(false), XmlAttribute(AttributeName = "Value")]
        public Single Value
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
            // Writes the four IEEE 754 single-precision bytes in little-endian order, so NaN and
            // infinities pass through unchanged.
            writer.Write(m_value);
        }

        /// <summary>
        /// Read the binary representation of tTD32 into the internal type.
        /// </summary>
        /// <param name="reader">ABinary Reader from which to read</param>
        /// <param name="count">The total data length of the type</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            // Always consumes four bytes. A short stream throws EndOfStreamException and Parsed
            // stays as it was.
            m_value = reader.ReadSingle();
            Parsed = ParsedStatus.Complete;
        }

        /// <summary>
        /// Convert a string to its TD32 value. 
        /// </summary>
        /// <param name="sValue">A string representation of a TD32 value to convert.</param>
        public override void ParseString(string sValue)
        {
            try
            {
                // Convert.ToSingle parses with the current culture, so the decimal separator
                // depends on the device locale: "1,5" can mean 1.5 under some cultures. Null
                // yields 0.
                m_value = System.Convert.ToSingle(sValue);
            }
            catch (Exception ex)
            {
                // Format and other parse errors surface as one ArgumentException, with the inner
                // cause kept.
                throw new ArgumentException("Could not parse the input string", ex); 
            }
        }

        /// <summary>
        /// Compare two TD32 objects
        /// </summary>
        /// <param name="a">First TD32 to compare</param>
        /// <param name="b">Second TD32 to compare</param>
        /// <returns>Whether the TD32 is equal in value</returns>
        public static bool operator ==(TD32 a, TD32 b)
        {
            // If the first is null, they are equal only if the second is null too.
            if ((object)a == null) return (object)b == null;

            // A is non-null here. Equals compares values, so NaN equals NaN, unlike the primitive
            // == operator.
            return a.Equals(b);
        }

        /// <summary>
        /// Compare two TD32 objects
        /// </summary>
        /// <param name="a">First TD32 to compare</param>
        /// <param name="b">Second TD32 to compare</param>
        /// <returns>Whether the TD32 is not equal in value</returns>
        public static bool operator !=(TD32 a, TD32 b)
        {
            // If the first is null, they differ only if the second is not null.
            if ((object)a == null) return (object)b != null;

            return !a.Equals(b);
        }

        /// <summary>
        /// Implicit converter to allow using TD32 in signed 32-bit fp operations
        /// </summary>
        /// <param name="other">The source value</param>
        /// <returns>The internal value from the source parameter</returns>
        public static implicit operator Single(TD32 other)
        {
            // Other must not be null, or member access throws NullReferenceException.
            return (other.m_value);
        }

        /// <summary>
        /// Implicit converter to convert signed 32-bit fp values into TD32's
        /// </summary>
        /// <param name="other">The source value to convert</param>
        /// <returns>A TD32 containing the value from the source parameter</returns>
        public static implicit operator TD32(Single other)
        {
            // Each conversion allocates a new wrapper holding the exact single-precision value.
            return new TD32(other);
        }

        /// <summary>
        /// Convert a byte stream into a TD32.
        /// </summary>
        /// <param name="reader">A binary reader to use to parse the types</param>
        /// <returns>A TD32 containing the value stored in the bytestream</returns>
        public static TD32 FromBinaryStream(BinaryReader reader)
        {
            TD32 ret = new TD32();
            // The count argument does not change the four bytes read.
            ret.ParseBinaryStream(reader, 1);
            return ret;
        }

        /// <summary>
        /// The string representation of the internal value for TD32
        /// </summary>
        /// <returns>A string representation of the internal value stored for TD32</returns>
        public override string ToString()
        {
            // Formats with the current culture, matching ParseString on the same device. Text
            // produced under one culture may not parse under another.
            return m_value.ToString();

        }

        /// <summary>
        /// Compare the value of this TD32 with another object
        /// </summary>
        /// <param name="obj">The object to compare against</param>
        /// <returns>Whether this TD32 is equal to the object specified</returns>
        public override bool Equals(object obj)
        {
            // If parameter cannot be cast to TD32 then invoke base.Equals method
            // to do the comparison
            if (!(obj is TD32))
                return base.Equals(obj);

            // Return true if the value fields match:
            return (m_value.Equals(((TD32)obj).m_value));
        }

        /// <summary>
        /// Return the hashcode from the TD32. This is simply the hashcode of the internal value.
        /// </summary>
        public override int GetHashCode()
        {
            // Single.GetHashCode agrees with Single.Equals, including for NaN, so hashed lookups
            // match Equals.
            return m_value.GetHashCode();
        }
    }
}
