// Wire layout derived from the callers in this assembly; the type id is not known from these files and is a free id of this assembly.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.XnpProtocol
{
    /// <summary>
    /// A device as the supervisor lists it.
    /// </summary>
    [Data]
    internal class DeviceInfo : FieldValueType
    {
        private TU8 deviceType = new TU8();
        private TU32 serialNumber = new TU32();
        private TU16 address = new TU16();
        private TStringA name = new TStringA();

        public const ushort TypeId = 58;

        public TU8 DeviceType { get { return deviceType; } set { deviceType = value; } }

        public TU32 SerialNumber { get { return serialNumber; } set { serialNumber = value; } }

        public TU16 Address { get { return address; } set { address = value; } }

        public TStringA Name { get { return name; } set { name = value; } }

        public override ushort Type_Id => TypeId;

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { deviceType, serialNumber, address, name };
    }
}
