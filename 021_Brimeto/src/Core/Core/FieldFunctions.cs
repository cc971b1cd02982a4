using System;
using System.ComponentModel;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Core
{
    /// <summary>
    /// Wire layout of the field-list functions and value types below: their fields one after
    /// the other, in the order Fields lists them.
    /// </summary>
    internal static class WireFields
    {
        public static readonly ICalrivoTypeSerialize[] None = new ICalrivoTypeSerialize[0];

        public static void Write(ICalrivoTypeSerialize[] fields, BinaryWriter writer)
        {
            foreach (var field in fields)
            {
                field.ToBinaryStream(writer);
            }
        }

        public static void Read(ICalrivoTypeSerialize[] fields, BinaryReader reader)
        {
            foreach (var field in fields)
            {
                field.ParseBinaryStream(reader, 1);
            }
        }
    }

    /// <summary>
    /// An enum field, written with the width of the enum's underlying type.
    /// </summary>
    internal class EnumField<T> : CalrivoSerializeRoot, ICalrivoTypeSerialize where T : struct, Enum
    {
        public T Value;

        public EnumField()
        {
        }

        public EnumField(T value)
        {
            Value = value;
        }

        public void ParseBinaryStream(BinaryReader reader, int count)
        {
            Value = (T)ReadEnum<T>(reader);
            Parsed = ParsedStatus.Complete;
        }

        public void ToBinaryStream(BinaryWriter writer)
        {
            WriteEnum<T>(Value, writer);
        }
    }

    /// <summary>
    /// A value type made of the fields it lists.
    /// </summary>
    internal abstract class FieldValueType : DeviceValueType
    {
        protected abstract ICalrivoTypeSerialize[] Fields { get; }

        /// <summary>
        /// Equal when of the same type with equal fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FieldValueType;
            if (other == null || other.GetType() != GetType())
            {
                return false;
            }

            var fields = Fields;
            var otherFields = other.Fields;
            for (int i = 0; i < fields.Length; i++)
            {
                if (!Equals(fields[i], otherFields[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            WireFields.Write(Fields, writer);
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            WireFields.Read(Fields, reader);
            Parsed = ParsedStatus.Complete;
        }
    }

    /// <summary>
    /// A request of an interface, made of the fields it lists; the client only writes requests. The function name is the name of
    /// the function id. A default time-out of 0 leaves the client's request time-out in force.
    /// </summary>
    internal abstract class FieldRequest<T> : DeviceRequest<T>
    {
        private readonly InterfaceId interfaceId;
        private readonly Enum function;

        protected FieldRequest(InterfaceId interfaceId, Enum function)
        {
            this.interfaceId = interfaceId;
            this.function = function;
        }

        [DefaultValue(false)]
        public override bool IsInternal => false;

        public override byte Func_Id => Convert.ToByte(function);

        public override string Func_Name => function.ToString();

        public override byte Func_InterfaceId => (byte)interfaceId;

        public override TU16 DefaultTimeOut => new TU16(0);

        protected virtual ICalrivoTypeSerialize[] Fields => WireFields.None;

        public override void ToBinaryStream(BinaryWriter writer)
        {
            WireFields.Write(Fields, writer);
        }
    }

    /// <summary>
    /// The response of an interface function, made of the fields it lists.
    /// </summary>
    internal abstract class FieldResponse<T> : DeviceResponse<T>
    {
        private readonly InterfaceId interfaceId;
        private readonly Enum function;

        protected FieldResponse(InterfaceId interfaceId, Enum function)
        {
            this.interfaceId = interfaceId;
            this.function = function;
        }

        [DefaultValue(false)]
        public override bool IsInternal => false;

        public override byte Func_Id => Convert.ToByte(function);

        public override string Func_Name => function.ToString();

        public override byte Func_InterfaceId => (byte)interfaceId;

        public override TU16 DefaultTimeOut => new TU16(0);

        protected virtual ICalrivoTypeSerialize[] Fields => WireFields.None;

        public override void ToBinaryStream(BinaryWriter writer)
        {
            WireFields.Write(Fields, writer);
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            WireFields.Read(Fields, reader);
            Parsed = ParsedStatus.Complete;
        }
    }

    /// <summary>
    /// An event the server (the instrument) raises, made of the fields it lists.
    /// </summary>
    internal abstract class FieldEvent<T> : DeviceEventFromServer<T>
    {
        private readonly InterfaceId interfaceId;
        private readonly Enum function;

        protected FieldEvent(InterfaceId interfaceId, Enum function)
        {
            this.interfaceId = interfaceId;
            this.function = function;
        }

        [DefaultValue(false)]
        public override bool IsInternal => false;

        public override byte Func_Id => Convert.ToByte(function);

        public override string Func_Name => function.ToString();

        public override byte Func_InterfaceId => (byte)interfaceId;

        protected virtual ICalrivoTypeSerialize[] Fields => WireFields.None;

        public override void ToBinaryStream(BinaryWriter writer)
        {
            WireFields.Write(Fields, writer);
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            WireFields.Read(Fields, reader);
            Parsed = ParsedStatus.Complete;
        }
    }
}
