namespace Brimeto.Types
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Stores a data value that can be <c>true</c> or <c>false</c>.
    /// </summary>
    [DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(BooleanConverter))]
    [Data]
    internal class TBool : CalrivoTypeBase, ICalrivoTypeParseString
    {
        /// <summary>
        /// The stored value.
        /// </summary>
        protected bool m_value;

        /// <summary>
        /// The constant representing the <c>true</c> state in the binary array.
        /// </summary>
        public const byte TBool_True = 0x01;

        /// <summary>
        /// The constant representing the <c>false</c> state in the binary array.
        /// </summary>
        public const byte TBool_False = 0x00;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TBool" /> class.
        /// </summary>
        public TBool()
            : base(1)
        {
            this.m_value = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TBool" /> class.
        /// </summary>
        /// <param name="b">The boolean value.</param>
        public TBool(bool b)
            : base(1)
        {
            this.m_value = b;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TBool" /> class.
        /// </summary>
        /// <param name="b">The TBool value.</param>
        public TBool(TBool b)
            : base(1)
        {
            this.m_value = b.m_value;
        }

        #endregion

        /// <summary>
        /// The Type ID
        /// </summary>
        public override ushort Type_Id
        {
            get { return 11; }
        }

        /// <summary>
        /// Gets the type this type represents.
        /// </summary>
        public override Type SystemType
        {
            get { return typeof(bool); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [value].
        /// </summary>
        /// <value><c>true</c> if [value]; otherwise, <c>false</c>.</value>
        [XmlAttribute(AttributeName = "Value"), Browsable(false)]
        public bool Value
        {
            get { return this.m_value; }
            set { this.m_value = value; }
        }

        /// <summary>
        /// Writes all the data members to the stream.
        /// </summary>
        /// <param name="writer">The stream to write binary data to.</param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            // The value is written as a single byte, 0x01 for true and 0x00 for false, so the wire
            // size matches the size of 1 passed to the base constructor.
            writer.Write(this.m_value ? TBool_True : TBool_False);
        }

        /// <summary>
        /// Reads the binary data from the stream into the data members.
        /// </summary>
        /// <param name="reader">The stream to read binary data from.</param>
        /// <param name="count">The size of the data type(s) in the reader.</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            byte val = reader.ReadByte();
            // The status is set to Complete before the value is assigned; ReadByte has already
            // thrown EndOfStreamException if no byte was left.
            this.Parsed = ParsedStatus.Complete;
            // Any nonzero byte reads as true, so a stream holding 0x02 parses to true and is
            // written back as 0x01.
            this.m_value = val != TBool_False;
        }

        /// <summary>
        /// Parses the string.
        /// </summary>
        /// <param name="sValue">The string to parse.</param>
        public override void ParseString(string sValue)
        {
            try
            {
                // Convert.ToBoolean accepts "True" or "False" in any case and with surrounding
                // white space; a null string gives false rather than an error.
                this.m_value = Convert.ToBoolean(sValue);
            }
            catch (Exception ex)
            {
                // Format errors are rethrown as ArgumentException with the original kept as the
                // inner exception, so callers only need to catch one type.
                throw new ArgumentException("Could not parse the input string", ex);
            }
        }

        /// <summary>
        /// Performs an implicit conversion from <c>TBool</c> to <c>Bool</c>.
        /// </summary>
        /// <param name="other">The TBool value.</param>
        /// <returns>The converted Bool value.</returns>
        public static implicit operator bool(TBool other)
        {
            return other.m_value;
        }

        /// <summary>
        /// Performs an implicit conversion from <c>Bool</c> to <c>TBool</c>.
        /// </summary>
        /// <param name="other">The Bool value.</param>
        /// <returns>The converted TBool value.</returns>
        public static implicit operator TBool(bool other)
        {
            return new TBool(other);
        }

        /// <summary>
        /// Initializes an instance of this data type from a binary stream.
        /// </summary>
        /// <param name="reader">The stream to read from.</param>
        /// <returns>An instance of this data type.</returns>
        public static TBool FromBinaryStream(BinaryReader reader)
        {
            TBool ret = new TBool();
            // The count of 1 is not read by ParseBinaryStream, which always consumes exactly one
            // byte.
            ret.ParseBinaryStream(reader, 1);
            return ret;
        }

        /// <summary>
        /// Checks to see if two instances are equal.
        /// </summary>
        /// <param name="a">The test value.</param>
        /// <param name="b">The value to test with.</param>
        /// <returns>The result of the compare.</returns>
        public static bool operator ==(TBool a, TBool b)
        {
            // The cast to object avoids calling this operator again, which would recurse without
            // end.
            if (((object)a) == null)
            {
                return ((object)b) == null;
            }

            return a.Equals(b);
        }

        /// <summary>
        /// Checks to see if two instances are not equal.
        /// </summary>
        /// <param name="a">The test value.</param>
        /// <param name="b">The value to test with.</param>
        /// <returns>The result of the compare.</returns>
        public static bool operator !=(TBool a, TBool b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Converts to formatted string.
        /// </summary>
        /// <returns>Value converted to a formatted string.</returns>
        public override string ToString()
        {
            return this.m_value.ToString();
        }

        /// <summary>
        /// Determines whether the specified object is equal to the <c>TBool</c> instance.
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        /// <returns>If the object is equal to the <c>TBool</c> instance.</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as TBool);
        }

        /// <summary>
        /// Returns if an instance is equal to another instance.
        /// </summary>
        /// <param name="b">The instance to the test the <c>TBool</c> instance against.</param>
        /// <returns>If the parameter is equal to the <c>TBool</c> instance.</returns>
        public bool Equals(bool b)
        {
            // A temporary instance is built so the comparison goes through the same type and value
            // checks as Equals(TBool).
            return Equals(new TBool(b));
        }

        /// <summary>
        /// Returns if an instance is equal to another instance.
        /// </summary>
        /// <param name="p">The instance to the test the <c>TBool</c> instance against.</param>
        /// <returns>If the parameter is equal to the <c>TBool</c> instance.</returns>
        public bool Equals(TBool p)
        {
            if (((object)p) == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, p))
            {
                return true;
            }

            // Instances of a derived class never equal a plain TBool, even with the same value,
            // which keeps equality symmetric.
            if (this.GetType() != p.GetType())
            {
                return false;
            }

            return this.m_value.Equals(p.m_value);
        }

        /// <summary>
        /// Returns the hashcode for the <c>TBool</c> instance.
        /// </summary>
        /// <returns>The hashcode for the <c>TBool</c> instance.</returns>
        public override int GetHashCode()
        {
            // The hash follows the stored bool, so it changes when Value is set; an instance used
            // as a dictionary key must not be changed.
            return this.m_value.GetHashCode();
        }
    }
}
