namespace Brimeto.Types
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Stores a data value that is a string of characters.
    /// </summary>
    /// <typeparam name="T">A TStringBase-derived class.</typeparam>
    [DebuggerDisplay("Value = {m_value}")]
    internal abstract partial class TStringBase<T> : CalrivoTypeBase where T : TStringBase<T>, new()
    {
        /// <summary>
        /// The m_value value.
        /// </summary>
        protected string m_value = string.Empty;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TStringBase" /> class.
        /// </summary>
        protected TStringBase()
            : base(0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TStringBase" /> class.
        /// </summary>
        /// <param name="s">The string to copy.</param>
        protected TStringBase(string s)
            : base(0)
        {
            // The setter stores the string as given, so a null argument leaves Value null and
            // later calls that use m_value will throw.
            this.Value = s;
        }

        #endregion

        /// <summary>
        /// Gets the type this type represents.
        /// </summary>
        public override System.Type SystemType
        {
            get { return typeof(string); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is unicode.
        /// </summary>
        /// <value><c>true</c> if this instance is unicode; otherwise, <c>false</c>.</value>
        public virtual bool IsUnicode
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the maximum length of the data values in units of sizeof (T).
        /// <para>If the data type is not an array (non-array data types), -1 is returned.</para>
        /// </summary>
        public virtual int MaxLength
        {
            get { return -1; }
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        /// <value>The string value.</value>
        [XmlIgnore]
        public string Value
        {
            get
            {
                return this.m_value;
            }

            set
            {
                this.m_value = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [escaped value].
        /// </summary>
        /// <value>If [escaped value].</value>
        [XmlElement(ElementName = "Value")]
        public string ValueEscaped
        {
            get
            {
                // EncodeName escapes characters that are not valid in an XML name, for example a
                // space becomes _x0020_.
                string encoded = XmlConvert.EncodeName(this.Value);
                if (encoded != null)
                {
                    // Spaces are put back after encoding so they read naturally in the XML;
                    // DecodeName on the setter leaves a literal space as it is, so the round trip
                    // still holds.
                    return encoded.Replace("_x0020_", " ");
                }

                // EncodeName returns null for a null Value, which is written as an empty element
                // rather than left out.
                return string.Empty;
            }

            set
            {
                this.Value = XmlConvert.DecodeName(value);
            }
        }

        /// <summary>
        /// Calculates the size. Variable length data types (such as string or blob) must overwrite and calculate its own size.
        /// </summary>
        /// <returns>The size in bytes.</returns>
        public long CalculateSize()
        {
            // The size counts UTF-16 code units, two bytes each for Unicode and one for ASCII;
            // "abc" gives 6 or 3.
            if (this.IsUnicode)
            {
                /* Unicode */
                m_nSizeInBytes = this.m_value.Length * 2;
            }
            else
            {
                /* ASCII */
                m_nSizeInBytes = this.m_value.Length;
            }

            // The returned size covers only the characters and not the four-byte length prefix
            // that ToBinaryStream writes first.
            return this.m_nSizeInBytes;
        }

        /// <summary>
        /// Sets the string value.
        /// </summary>
        /// <param name="sValue">The string to parse.</param>
        public override void ParseString(string sValue)
        {
            try
            {
                this.m_value = sValue;
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Could not parse the input string", ex);
            }
        }

        /// <summary>
        /// Writes all the data members to the stream.
        /// </summary>
        /// <param name="writer">The stream to write binary data to.</param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            // ASCII encoding turns each character above 0x7F into '?', so such text does not
            // survive a round trip through TStringA.
            System.Text.Encoding encoding = System.Text.Encoding.ASCII;
            if (this.IsUnicode)
            {
                encoding = System.Text.Encoding.Unicode;
            }

            byte[] data = encoding.GetBytes(this.m_value);
            // The length prefix counts bytes, not characters: "abc" in Unicode is written as 6
            // followed by six bytes.
            writer.Write((int)data.Length);
            // An empty string is written as a prefix of 0 with no data bytes.
            if (data.Length > 0)
            {
                writer.Write(data);
            }
        }

        /// <summary>
        /// Reads the binary data from the stream into the data members.
        /// </summary>
        /// <param name="reader">The stream to read binary data from.</param>
        /// <param name="count">The size of the data type(s) in the reader, which in some cases can exceed the sizeof (this)
        /// indicating there are subsequent data types following this part of the data.
        /// Arrays and strings use this property to determine the amount of remaining data contained in the array.</param>
        /// <exception cref="System.IO.EndOfStreamException">if data in reader is not enough.</exception>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            byte[] data;
            TU32 len = new TU32();
            // The prefix is read through TU32, matching the four bytes written by
            // writer.Write(int) in ToBinaryStream.
            len.ParseBinaryStream(reader, 1);

            // ReadBytes returns fewer bytes without throwing if the stream ends early, so a short
            // stream gives a shorter string. The count argument is not used to limit the read.
            data = reader.ReadBytes((int)len);
            if (this.IsUnicode)
            {
                // Encoding.Unicode is little-endian UTF-16, the same encoding used when writing.
                this.Value = System.Text.Encoding.Unicode.GetString(data);
            }
            else
            {
                this.Value = System.Text.Encoding.ASCII.GetString(data);
            }
        }

        /// <summary>
        /// String representation of this instance.
        /// </summary>
        /// <returns>string.</returns>
        public override string ToString()
        {
            // ToString throws if m_value is null.
            return this.m_value.ToString();
        }

        /// <summary>
        /// Returns the hashcode for the <c>TStringBase</c> instance.
        /// </summary>
        /// <returns>The hashcode for the <c>TStringBase</c> instance.</returns>
        public override int GetHashCode()
        {
            return this.m_value.GetHashCode();
        }

        /// <summary>
        /// Checks to see if two instances are equal.
        /// </summary>
        /// <param name="a">The test value.</param>
        /// <param name="b">The value to test with.</param>
        /// <returns>The result of the compare.</returns>
        public static bool operator ==(TStringBase<T> a, TStringBase<T> b)
        {
            if (((object)a) == null)
            {
                return ((object)b) == null;
            }

            // The cast to object in the null test keeps this operator from calling itself again.
            return a.Equals(b);
        }

        /// <summary>
        /// Checks to see if two instances are not equal.
        /// </summary>
        /// <param name="a">The test value.</param>
        /// <param name="b">The value to test with.</param>
        /// <returns>The result of the compare.</returns>
        public static bool operator !=(TStringBase<T> a, TStringBase<T> b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="TStringBase{T}"/> to <see cref="System.String"/>.
        /// </summary>
        /// <param name="other">The <see cref="TStringBase{T}"/> instance.</param>
        /// <returns>The result of the operator.</returns>
        public static implicit operator string(TStringBase<T> other)
        {
            return other.m_value;
        }

        /// <summary>
        /// Performs an explicit conversion from <see cref="System.String"/> to <see cref="TStringBase{T}"/>.
        /// </summary>
        /// <param name="other">The <see cref="System.String"/> instance.</param>
        /// <returns>The result of the operator.</returns>
        public static explicit operator TStringBase<T>(string other)
        {
            // The new() constraint on T lets this build the concrete derived type, so the result
            // can be cast back to T.
            T ret = new T();
            // The field is assigned directly, so a null string is stored as null.
            ret.m_value = other;
            return ret;
        }
    }

    /// <summary>
    /// Stores a data value that is a string of ASCII characters.
    /// </summary>
    [DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(TypeConverter))]
    [Data]
    internal class TStringA : TStringBase<TStringA>, ICalrivoTypeParseString
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TStringA" /> class.
        /// </summary>
        public TStringA()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TStringA" /> class.
        /// </summary>
        /// <param name="s">The string value.</param>
        public TStringA(string s)
            : base(s)
        {
        }

        /// <summary>
        /// Gets the Type ID.
        /// </summary>
        public override ushort Type_Id
        {
            get { return 21; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is unicode.
        /// </summary>
        /// <value><c>true</c> if this instance is unicode; otherwise, <c>false</c>.</value>
        public override bool IsUnicode
        {
            get { return false; }
        }

        /// <summary>
        /// Initializes an instance of this data type from a binary stream.
        /// </summary>
        /// <param name="reader">The stream to read from.</param>
        /// <returns>An instance of this data type.</returns>
        public static TStringA FromBinaryStream(BinaryReader reader)
        {
            TStringA ret = new TStringA();
            ret.ParseBinaryStream(reader, 1);
            return ret;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with the current <see cref="TStringA" />.</param>
        /// <returns>A value indicating whether the specified <see cref="object" /> is equal to this instance</returns>
        public override bool Equals(object obj)
        {
            // The base class overrides only GetHashCode, not Equals, so this falls back to
            // reference equality while the hash follows the string value.
            return base.Equals(obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Performs an implicit conversion from <c>TStringA</c> to String.
        /// </summary>
        /// <param name="other">The <c>TStringA</c> value.</param>
        /// <returns>The converted string value.</returns>
        public static implicit operator string(TStringA other)
        {
            return other.m_value;
        }

        /// <summary>
        /// Performs an implicit conversion from String to <c>TStringA</c>.
        /// </summary>
        /// <param name="other">The string value.</param>
        /// <returns>The converted <c>TStringA</c> value.</returns>
        public static implicit operator TStringA(string other)
        {
            // The implicit conversion lets plain string literals be passed wherever a TStringA is
            // expected.
            return new TStringA(other);
        }

        /// <summary>
        /// Checks to see if two instances are equal.
        /// </summary>
        /// <param name="a">The test value.</param>
        /// <param name="b">The value to test with.</param>
        /// <returns>The result of the compare.</returns>
        public static bool operator ==(TStringA a, TStringA b)
        {
            if (((object)a) == null)
            {
                return ((object)b) == null;
            }

            // This Equals is the reference comparison, so two TStringA objects with the same text
            // compare unequal with ==.
            return a.Equals(b);
        }

        /// <summary>
        /// Checks to see if two instances are not equal.
        /// </summary>
        /// <param name="a">The test value.</param>
        /// <param name="b">The value to test with.</param>
        /// <returns>The result of the compare.</returns>
        public static bool operator !=(TStringA a, TStringA b)
        {
            return !(a == b);
        }
    }

    /// <summary>
    /// Stores a data value that is a string of Unicode characters.
    /// </summary>
    [DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(TypeConverter))]
    [Data]
    internal class TStringW : TStringBase<TStringW>, ICalrivoTypeParseString
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TStringW" /> class.
        /// </summary>
        public TStringW()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TStringW" /> class.
        /// </summary>
        /// <param name="s">The string value.</param>
        public TStringW(string s)
            : base(s)
        {
        }

        /// <summary>
        /// Gets the Type ID.
        /// </summary>
        public override ushort Type_Id
        {
            get { return 22; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is unicode.
        /// </summary>
        /// <value><c>true</c> if this instance is unicode; otherwise, <c>false</c>.</value>
        public override bool IsUnicode
        {
            get { return true; }
        }

        /// <summary>
        /// Performs an implicit conversion from <c>TStringW</c> to String.
        /// </summary>
        /// <param name="other">The <c>TStringW</c> value.</param>
        /// <returns>The converted string value.</returns>
        public static implicit operator string(TStringW other)
        {
            return other.m_value;
        }

        /// <summary>
        /// Performs an implicit conversion from String to <c>TStringW</c>.
        /// </summary>
        /// <param name="other">The string value.</param>
        /// <returns>The converted <c>TStringW</c> value.</returns>
        public static implicit operator TStringW(string other)
        {
            return new TStringW(other);
        }

        /// <summary>
        /// Checks to see if two instances are equal.
        /// </summary>
        /// <param name="a">The test value.</param>
        /// <param name="b">The value to test with.</param>
        /// <returns>The result of the compare.</returns>
        public static bool operator ==(TStringW a, TStringW b)
        {
            if (((object)a) == null)
            {
                return ((object)b) == null;
            }

            // As for TStringA, this goes to the reference-based Equals.
            return a.Equals(b);
        }

        /// <summary>
        /// Checks to see if two instances are not equal.
        /// </summary>
        /// <param name="a">The test value.</param>
        /// <param name="b">The value to test with.</param>
        /// <returns>The result of the compare.</returns>
        public static bool operator !=(TStringW a, TStringW b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Initializes an instance of this data type from a binary stream.
        /// </summary>
        /// <param name="reader">The stream to read from.</param>
        /// <returns>An instance of this data type.</returns>
        public static TStringW FromBinaryStream(BinaryReader reader)
        {
            TStringW ret = new TStringW();
            // The count argument is not used; the length comes from the four-byte prefix in the
            // stream.
            ret.ParseBinaryStream(reader, 1);
            return ret;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with the current <see cref="TStringW" />.</param>
        /// <returns>A value indicating whether the specified <see cref="object" /> is equal to this instance</returns>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
