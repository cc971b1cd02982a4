/*
 * Wraps a variable-length byte array as a Calrivo value. Setting Data recalculates TypeSize to the
 * array length, so every constructor starts at size 0 and then goes through that setter. The
 * binary form is a four-byte unsigned length followed by the bytes, and the text form is a
 * bracketed eight-digit hex length followed by hex bytes. Equality and hashing go by content.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Brimeto.Types
{
    [DebuggerDisplay("Value = {data}")]
    [TypeConverter(typeof(System.ComponentModel.TypeConverter))]
    [Data]
    class TBlob : CalrivoTypeBase, ICalrivoTypeParseString
    {
        protected byte[] data;

        [XmlIgnore]
        public int Length { get { return data != null ? data.Length : 0; } }
        [XmlIgnore]
        public override ushort Type_Id { get { return Globals.TypeId_TBlob; } }
        [XmlIgnore]
        public override Type SystemType { get { return typeof(byte[]); } }

        [XmlArray("Value", ElementName = "Value")]
        public byte[] Data
        {
            set
            {
                data = value;
                CalculateSize();
            }
            get { return data; }
        }

        public TBlob()
            : base(0)
        {
        }

        public TBlob(int size)
            : base(0)
        {
            Data = new byte[size];
        }

        public TBlob(byte[] data)
            : base(0)
        {
            Data = data;
        }

        /// <summary>
        /// Reads count bytes starting at index and then restores the stream position; if fewer
        /// bytes remain, the tail of Data stays zero.
        /// </summary>
        public TBlob(MemoryStream stream, int index, int count) : base(0)
        {
            long position = stream.Position;

            stream.Seek(index, SeekOrigin.Begin);
            Data = new byte[count];
            stream.Read(Data, 0, count);
            stream.Seek(position, SeekOrigin.Begin);
        }

        public long CalculateSize()
        {
            if (Data != null)
                m_nSizeInBytes = Data.Length;
            else
                m_nSizeInBytes = 0;
            return m_nSizeInBytes;
        }

        public static TBlob FromBinaryStream(BinaryReader reader)
        {
            TBlob obj;
            // UnPack creates an empty TBlob and calls ParseBinaryStream, which reads the length
            // prefix itself.
            Globals.UnPack(reader, out obj);
            return obj;
        }

        /// <summary>
        /// Parses a ASCII HEX string to convert it to a byte stream for the underlying data.
        /// Format is "[len 8 hexchars]xxxx xx xx xx xx xxxx xx..."
        /// </summary>
        public override void ParseString(string sValue)
        {
            // Parse input string into byte[]
            try
            {
                // Everything up to and including the first ']' is dropped, so "[00000003] 0a 0b
                // 0c" leaves " 0a 0b 0c" for HexConverter, and the bracketed length is not
                // compared with the data. A null string also ends up as an ArgumentException.
                this.Data = HexConverter.GetBytes(sValue.Contains("]") ? sValue.Remove(0, sValue.IndexOf(']') + 1) : sValue);
            }
            catch (Exception e)
            {
                throw new ArgumentException("Could not parse the input string", e);
            }
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            if (data != null)
            {
                // BinaryWriter writes the uint little-endian, so { 0xAA, 0xBB } becomes 02 00 00
                // 00 AA BB.
                writer.Write((uint)data.Length);
                writer.Write(data);
            }
            else
            {
                // A null array is written as length 0, so it reads back as an empty array, not
                // null.
                writer.Write((uint)0);
            }
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            TU32 nLength = new TU32();
            nLength.ParseBinaryStream(reader, 1);
            int length = (int)nLength;
            // A length whose int conversion comes out negative is rejected before any bytes are
            // read.
            if (length < 0)
                throw new InvalidDataException("Blob length is out of range");
            Stream baseStream = reader.BaseStream;
            if (baseStream.CanSeek)
            {
                // On seekable streams the length is capped at what is left, so a prefix of 100
                // with 10 bytes remaining reads 10.
                long remaining = baseStream.Length - baseStream.Position;
                if (remaining < 0)
                    remaining = 0;
                if (length > remaining)
                    length = (int)remaining;
            }
            // On other streams ReadBytes returns fewer bytes than asked if the stream ends first.
            Data = reader.ReadBytes(length);
        }

        public override string ToString()
        {
            // Produces the same format ParseString accepts, so three bytes give "[00000003] "
            // followed by the hex.
            return String.Format("[{0:x8}] {1}", this.Length, HexConverter.ToString(data, " ", string.Empty));
        }

        public override bool Equals(object obj)
        {
            if (obj != null)
                if ((obj is TBlob) || (obj.GetType().GetTypeInfo().IsSubclassOf(typeof(TBlob))) || (obj is byte[]))
                {
                    // A raw byte[] compares against the blob's contents; two null arrays are
                    // equal, and one null is not.
                    byte[] other = (obj is byte[]) ? (byte[])obj : ((TBlob)obj).data;
                    if (data == null || other == null)
                        return data == other;
                    return data.SequenceEqual(other);
                }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            if (data == null)
                return 0;
            unchecked
            {
                // Folds each byte as hash * 31 + b starting from 17; overflow wraps, and equal
                // contents give equal hashes.
                int hash = 17;
                foreach (byte b in data)
                    hash = hash * 31 + b;
                return hash;
            }
        }

        public static bool operator ==(TBlob a, TBlob b)
        {
            if ((object)a != null)
                return (a.Equals(b));
            else
                return ((object)b == null);
        }

        public static bool operator !=(TBlob a, TBlob b)
        {
            if ((object)a != null)
                return (!a.Equals(b));
            else
                return ((object)b != null);
        }

        public static implicit operator byte[](TBlob other)
        {
            // Returns the blob's own array, not a copy, so changes to it show through the blob
            // without updating TypeSize.
            return other.data;
        }

        public static explicit operator TBlob(byte[] other)
        {
            return new TBlob(other);
        }
    }
}
