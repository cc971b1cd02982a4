namespace Brimeto.Types.Devices
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Reflection;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines a root serialization definition.
    /// </summary>
    internal abstract class CalrivoSerializeRoot
    {
        /// <summary>
        /// The Parsed member.
        /// </summary>
        private ParsedStatus m_parsed;

        /// <summary>
        /// Gets or sets the parse status of this instance.
        /// </summary>
        /// <value>The parse status of this instance.</value>
        [XmlIgnore]
        [Browsable(false)]
        public ParsedStatus Parsed
        {
            get
            {
                return this.m_parsed;
            }

            protected set
            {
                this.m_parsed = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance was parsed completely.
        /// </summary>
        /// <value>Value indicating whether this instance was parsed completely.</value>
        [XmlIgnore]
        [Browsable(false)]
        public bool ParsedOk
        {
            get
            {
                // Only Complete counts as parsed; any other status, including the default value,
                // gives false.
                return this.Parsed == ParsedStatus.Complete;
            }
        }

        /// <summary>
        /// Deserializes data from the specified reader.
        /// </summary>
        /// <typeparam name="T">The data type.</typeparam>
        /// <param name="reader">The reader.</param>
        /// <returns>Value of the deserialization.</returns>
        public static T UnPack<T>(BinaryReader reader)
        {
            T result;
            // Globals.UnPack is called with the reader positioned at the value to read.
            Globals.UnPack<T>(reader, out result);
            return result;
        }

        /// <summary>
        /// Reads an enumerator with a specified reader.
        /// </summary>
        /// <typeparam name="T">The type of the enumerator.</typeparam>
        /// <param name="reader">The reader.</param>
        /// <returns>Value containing the enumerator.</returns>
#pragma warning disable SA1202 // Elements must be ordered by access
        protected static object ReadEnum<T>(BinaryReader reader)
#pragma warning restore SA1202 // Elements must be ordered by access
        {
            Type ent = typeof(T);
            Type type = ent;
            // A type argument that is not an enum reads nothing from the stream and returns the
            // default value, so the stream position does not move.
            if (!ent.GetTypeInfo().IsEnum)
            {
                return default(T);
            }

            // The number of bytes read follows the underlying type of the enum, for example one
            // byte for an enum based on byte and four for the default int.
            Type t = Enum.GetUnderlyingType(type);
            if (t == typeof(byte))
            {
                return Enum.ToObject(type, reader.ReadByte());
            }

            if (t == typeof(sbyte))
            {
                return Enum.ToObject(type, reader.ReadSByte());
            }

            if (t == typeof(short))
            {
                return Enum.ToObject(type, reader.ReadInt16());
            }

            if (t == typeof(ushort))
            {
                return Enum.ToObject(type, reader.ReadUInt16());
            }

            if (t == typeof(int))
            {
                return Enum.ToObject(type, reader.ReadInt32());
            }

            if (t == typeof(uint))
            {
                return Enum.ToObject(type, reader.ReadUInt32());
            }

            if (t == typeof(long))
            {
                return Enum.ToObject(type, reader.ReadInt64());
            }

            if (t == typeof(ulong))
            {
                return Enum.ToObject(type, reader.ReadUInt64());
            }

            // All eight integral underlying types are handled above, so this return covers only
            // cases that do not occur for valid enums.
            return default(T);
        }

        /// <summary>
        /// Writes an enumerator with the specified value for a specified writer.
        /// </summary>
        /// <typeparam name="T">The type of the enumerator.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="writer">The writer.</param>
        protected static void WriteEnum<T>(object value, BinaryWriter writer)
        {
            Type ent = typeof(T);
            Type type = ent;
            // A type argument that is not an enum writes nothing.
            if (!ent.GetTypeInfo().IsEnum)
            {
                return;
            }

            Type t = Enum.GetUnderlyingType(type);
            // The width written matches the width read in ReadEnum for the same T, so the two stay
            // symmetric.
            if (t == typeof(byte))
            {
                // Unboxing to the underlying type only works if value is a boxed T or a boxed
                // value of that same underlying type; any other type throws InvalidCastException.
                writer.Write((byte)value);
                return;
            }

            if (t == typeof(sbyte))
            {
                writer.Write((sbyte)value);
                return;
            }

            if (t == typeof(short))
            {
                writer.Write((short)value);
                return;
            }

            if (t == typeof(ushort))
            {
                writer.Write((ushort)value);
                return;
            }

            if (t == typeof(int))
            {
                writer.Write((int)value);
                return;
            }

            if (t == typeof(uint))
            {
                writer.Write((uint)value);
                return;
            }

            if (t == typeof(long))
            {
                writer.Write((long)value);
                return;
            }

            if (t == typeof(ulong))
            {
                writer.Write((ulong)value);
                return;
            }
        }
    }
}
