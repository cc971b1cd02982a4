/*
 * Wraps single unsigned and signed bytes as Calrivo values. Each class reports a size of one byte
 * and its type id from Globals, writes and reads exactly one byte, and parses text through
 * Convert, wrapping any failure in an ArgumentException. Implicit conversions let them stand in
 * for a plain byte or sbyte, and equality, hashing and ToString all go by the wrapped value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace Brimeto.Types
{
    [DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(System.ComponentModel.TypeConverter))]
    [Data]
    class TU8 : CalrivoTypeBase, ICalrivoTypeParseString
    {
        protected byte m_value;

        /// <summary>
        /// A size of 1 becomes TypeSize in CalrivoTypeBase.
        /// </summary>
        public TU8() : base(1) { }
        public TU8(byte data) : base(1)
        {
            m_value = data;
        }
        /// <summary>
        /// Copies both the value and the size of the source; a null source throws
        /// NullReferenceException.
        /// </summary>
        public TU8(TU8 n) : base(n.TypeSize)
        {
            this.m_value = n.m_value;
        }
        public override ushort Type_Id { get { return Globals.TypeId_TU8; } }
        public override Type SystemType { get { return typeof(byte); } }

        [Browsable(false)]
        [XmlAttribute(AttributeName = "Value")]
        public byte Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            writer.Write(m_value);
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            // The count argument is ignored, and one byte is read whatever the caller passes.
            m_value = reader.ReadByte();
            Parsed = ParsedStatus.Complete; //this should always be an atomic type
        }

        public override void ParseString(string sValue)
        {
            try
            {
                // Convert.ToByte accepts decimal text from 0 to 255, so "256" raises
                // OverflowException and "x" raises FormatException, and both are rethrown below as
                // ArgumentException. A null string gives 0.
                this.m_value = Convert.ToByte(sValue);
            }
            catch (Exception e)
            {
                throw new ArgumentException("Could not parse the input string", e);
            }
        }

        /// <summary>
        /// A null TU8 throws NullReferenceException here.
        /// </summary>
        public static implicit operator byte(TU8 other)
        {
            return other.m_value;
        }

        /// <summary>
        /// The int is cut to its low byte, so in an unchecked context 300 becomes 44 and -1 becomes
        /// 255.
        /// </summary>
        public static implicit operator TU8(int other)
        {
            return new TU8((byte)other);
        }

        public static implicit operator TU8(byte other)
        {
            return new TU8(other);
        }

        public static TU8 FromBinaryStream(BinaryReader reader)
        {
            TU8 e = new TU8();
            e.ParseBinaryStream(reader, 1);
            return e;
        }

        public static bool operator ==(TU8 a, TU8 b)
        {
            // Two nulls are equal and a null paired with a value is not; otherwise Equals compares
            // the wrapped bytes.
            if ((object)a != null)
                return (a.Equals(b));
            else
                return ((object)b == null);
        }

        public static bool operator !=(TU8 a, TU8 b)
        {
            if ((object)a != null)
                return (!a.Equals(b));
            else
                return ((object)b != null);
        }

        public override string ToString()
        {
            return m_value.ToString();
        }

        public override bool Equals(object obj)
        {
            // Only another TU8 or a subclass compares by value; any other object, a plain byte
            // included, goes to the base comparison.
            if (obj is TU8)
                return m_value.Equals(((TU8)obj).m_value);
            else
                return base.Equals(obj);
        }

        /// <summary>
        /// Hashing the byte keeps equal values in the same bucket, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }
    }

    [DebuggerDisplay("Value = {m_value}")]
    [TypeConverter(typeof(System.ComponentModel.TypeConverter))]
    [Data]
    class TS8 : CalrivoTypeBase, ICalrivoTypeParseString
    {
        protected sbyte m_value;

        public TS8() : base(1) { }
        /// <summary>
        /// Uses the same one-byte layout as TU8 but reads back through ReadSByte, so 0xFF becomes
        /// -1.
        /// </summary>
        public TS8(sbyte data) : base(1)
        {
            m_value = data;
        }
        public override ushort Type_Id { get { return Globals.TypeId_TS8; } }
        public override Type SystemType { get { return typeof(sbyte); } }

        [Browsable(false)]
        [XmlAttribute(AttributeName = "Value")]
        public sbyte Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            writer.Write(m_value);
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            m_value = reader.ReadSByte();
            Parsed = ParsedStatus.Complete; //this should always be an atomic type
        }

        public override void ParseString(string sValue)
        {
            try
            {
                // Convert.ToSByte takes decimal text from -128 to 127, and anything else is
                // rethrown as ArgumentException.
                this.m_value = Convert.ToSByte(sValue);
            }
            catch (Exception e)
            {
                throw new ArgumentException("Could not parse the input string", e);
            }
        }

        public static bool operator ==(TS8 a, TS8 b)
        {
            if ((object)a != null)
                return (a.Equals(b));
            else
                return ((object)b == null);
        }

        public static bool operator !=(TS8 a, TS8 b)
        {
            if ((object)a != null)
                return (!a.Equals(b));
            else
                return ((object)b != null);
        }

        /// <summary>
        /// A null TS8 throws NullReferenceException.
        /// </summary>
        public static implicit operator sbyte(TS8 other)
        {
            return other.m_value;
        }

        public static implicit operator TS8(sbyte other)
        {
            return new TS8(other);
        }

        public static TS8 FromBinaryStream(BinaryReader reader)
        {
            TS8 e = new TS8();
            e.ParseBinaryStream(reader, 1);
            return e;
        }

        public override string ToString()
        {
            return m_value.ToString();
        }

        public override bool Equals(object obj)
        {
            // Values are compared only when obj is a TS8, so a TS8 and a TU8 holding the same
            // number go to the base comparison.
            if (obj is TS8)
                return m_value.Equals(((TS8)obj).m_value);
            else
                return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }
    }
}
