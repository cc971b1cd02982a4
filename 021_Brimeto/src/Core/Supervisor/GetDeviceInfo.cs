// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Core.XnpProtocol;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.GetDeviceInfo.
    /// </summary>
    [Request]
    internal class GetDeviceInfo_Request : FieldRequest<GetDeviceInfo_Request>
    {
        /// <summary>
        /// The three request fields have different types, TU8, TU16 and TU32, and are sent in the
        /// order deviceType, address, serialNumber.
        /// </summary>
        private TU8 deviceType = new TU8();
        private TU16 address = new TU16();
        private TU32 serialNumber = new TU32();

        public GetDeviceInfo_Request() : base(InterfaceId.Supervisor, FunctionId.GetDeviceInfo)
        {
        }

        /// <summary>
        /// Chains to this() for the Supervisor and GetDeviceInfo ids, then assigns all three
        /// arguments directly; no field is wrapped here.
        /// </summary>
        public GetDeviceInfo_Request(TU8 deviceType, TU16 address, TU32 serialNumber) : this()
        {
            this.deviceType = deviceType;
            this.address = address;
            this.serialNumber = serialNumber;
        }

        public TU8 DeviceType { get { return deviceType; } set { deviceType = value; } }

        public TU16 Address { get { return address; } set { address = value; } }

        public TU32 SerialNumber { get { return serialNumber; } set { serialNumber = value; } }

        /// <summary>
        /// Rebuilt on each access. Reordering these entries would reorder the request on the wire.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { deviceType, address, serialNumber };
    }

    /// <summary>
    /// Response of Supervisor.GetDeviceInfo.
    /// </summary>
    [Response]
    internal class GetDeviceInfo_Response : FieldResponse<GetDeviceInfo_Response>
    {
        /// <summary>
        /// The response holds a list of DeviceInfo entries, not a single one.
        /// </summary>
        private TArray<DeviceInfo> devices = new TArray<DeviceInfo>();

        public GetDeviceInfo_Response() : base(InterfaceId.Supervisor, FunctionId.GetDeviceInfo)
        {
        }

        /// <summary>
        /// Converts between the TArray field and DeviceInfo[] by cast each time.
        /// </summary>
        public DeviceInfo[] Devices { get { return (DeviceInfo[])devices; } set { devices = (TArray<DeviceInfo>)value; } }

        /// <summary>
        /// devices is the response's only serialized field.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { devices };
    }
}
