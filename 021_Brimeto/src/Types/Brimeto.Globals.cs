/*
 * Keeps the shared type table and the variable-length integer coding used by the Calrivo value
 * types. TypeMapping links each type name to its CLR type, its wrapper class and its numeric id,
 * taken from the TypeId constants below. UnPack builds a wrapper and lets it read itself from a
 * BinaryReader. WriteLength and ReadLength encode and decode a length in seven-bit groups, and
 * CalrivoTypeBase exposes that pair to its subclasses, so the two must stay in step for written
 * data to read back.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Brimeto.Types
{
    class Globals
    {
        /// <summary>
        /// Each entry repeats its name as ResolvedType. TStringA and TStringW share the CLR type
        /// string and differ only in name, wrapper class and id.
        /// </summary>
        public static TypeInfo[] TypeMapping = new TypeInfo[]
        {
            new TypeInfo("TU8", typeof(byte), typeof(TU8), "TU8", Globals.TypeId_TU8),
            new TypeInfo("TU16", typeof(ushort), typeof(TU16), "TU16", Globals.TypeId_TU16),
            new TypeInfo("TU32", typeof(uint), typeof(TU32), "TU32", Globals.TypeId_TU32),
            new TypeInfo("TU64", typeof(ulong), typeof(TU64), "TU64", Globals.TypeId_TU64),
            new TypeInfo("TS8", typeof(sbyte), typeof(TS8), "TS8", Globals.TypeId_TS8),
            new TypeInfo("TS16", typeof(short), typeof(TS16), "TS16", Globals.TypeId_TS16),
            new TypeInfo("TS32", typeof(int), typeof(TS32), "TS32", Globals.TypeId_TS32),
            new TypeInfo("TS64", typeof(long), typeof(TS64), "TS64", Globals.TypeId_TS64),
            new TypeInfo("TD32", typeof(float), typeof(TD32), "TD32", Globals.TypeId_TD32),
            new TypeInfo("TD64", typeof(double), typeof(TD64), "TD64", Globals.TypeId_TD64),
            new TypeInfo("TBool", typeof(bool), typeof(TBool), "TBool", Globals.TypeId_TBool),
            new TypeInfo("TBlob", typeof(byte[]), typeof(TBlob), "TBlob", Globals.TypeId_TBlob),
            new TypeInfo("TStringA", typeof(string), typeof(TStringA), "TStringA", Globals.TypeId_TStringA),
            new TypeInfo("TStringW", typeof(string), typeof(TStringW), "TStringW", Globals.TypeId_TStringW)
        };

        internal class TypeInfo
        {
            public string TypeName;
            public string ResolvedType;
            public Type CSharpType;
            public Type BrimetoType;
            public ushort TypeId;
            public TypeInfo(string typeName, Type csharpType, Type brimetoType, string resolvedType, ushort typeId)
            {
                TypeName = typeName;
                CSharpType = csharpType;
                BrimetoType = brimetoType;
                ResolvedType = resolvedType;
                TypeId = typeId;
            }
        }

        /// <summary>
        /// Fixed-size numbers take ids 1 to 11, while TBlob and the two string kinds take 20 to 22.
        /// </summary>
        public const ushort TypeId_TU8 = 1;
        public const ushort TypeId_TU16 = 2;
        public const ushort TypeId_TU32 = 3;
        public const ushort TypeId_TU64 = 4;
        public const ushort TypeId_TS8 = 5;
        public const ushort TypeId_TS16 = 6;
        public const ushort TypeId_TS32 = 7;
        public const ushort TypeId_TS64 = 8;
        public const ushort TypeId_TD32 = 9;
        public const ushort TypeId_TD64 = 10;
        public const ushort TypeId_TBool = 11;
        public const ushort TypeId_TBlob = 20;
        public const ushort TypeId_TStringA = 21;
        public const ushort TypeId_TStringW = 22;

        public static void UnPack<T>(BinaryReader reader, out T obj)
        {
            // T needs a public parameterless constructor. If T does not implement
            // ICalrivoTypeSerialize, a default instance is returned and nothing is read.
            obj = Activator.CreateInstance<T>();
            // Count is passed as 1; TBlob.ParseBinaryStream ignores it and reads its own length
            // prefix.
            if (obj is ICalrivoTypeSerialize)
                ((ICalrivoTypeSerialize)obj).ParseBinaryStream(reader, 1);
        }

        public static void WriteLength(int length, BinaryWriter writer)
        {
            if (length == 0)
                writer.Write((byte)0);
            else
                do
                {
                    // The low seven bits go first, with bit 7 set while more groups follow, so 300
                    // (0x12C) is written as 0xAC and then 0x02.
                    byte code = (byte)(length & 0x7F);
                    if ((length >>= 7) > 0)
                        code |= 0x80;
                    writer.Write(code);
                } while (length > 0);
        }

        public static int ReadLength(BinaryReader reader)
        {
            int length = 0;
            int bitShift = 0;
            byte code;
            do
            {
                code = reader.ReadByte();
                // Each group lands seven bits higher than the one before, so reading 0xAC then
                // 0x02 gives 0x2C | (2 << 7) = 300. BinaryReader.ReadByte throws
                // EndOfStreamException if the stream ends before a byte without bit 7.
                length |= ((int)code & 0x7F) << (7 * bitShift);
                if ((code & 0x80) != 0x80)
                    break;
                else
                    bitShift++;
            }
            while (true);
            return length;
        }

    }
}
