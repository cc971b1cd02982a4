// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.UnregisterClientFromDevice.
    /// </summary>
    [Request]
    internal class UnregisterClientFromDevice_Request : FieldRequest<UnregisterClientFromDevice_Request>
    {
        /// <summary>
        /// The same deviceType and address pair as RegisterClientToDevice_Request, but with no
        /// serialNumber after them.
        /// </summary>
        private TU8 deviceType = new TU8();
        private TU16 address = new TU16();

        public UnregisterClientFromDevice_Request() : base(InterfaceId.Supervisor, FunctionId.UnregisterClientFromDevice)
        {
        }

        /// <summary>
        /// this() runs first for the base ids; both arguments then replace the fields' initial
        /// objects.
        /// </summary>
        public UnregisterClientFromDevice_Request(TU8 deviceType, TU16 address) : this()
        {
            this.deviceType = deviceType;
            this.address = address;
        }

        public TU8 DeviceType { get { return deviceType; } set { deviceType = value; } }

        public TU16 Address { get { return address; } set { address = value; } }

        /// <summary>
        /// There are two entries, deviceType first, so the layout matches the first two fields of
        /// the register request.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { deviceType, address };
    }

    /// <summary>
    /// Response of Supervisor.UnregisterClientFromDevice.
    /// </summary>
    [Response]
    internal class UnregisterClientFromDevice_Response : FieldResponse<UnregisterClientFromDevice_Response>
    {
        /// <summary>
        /// Declares no fields and no Fields override; only the ids are passed to the base.
        /// </summary>
        public UnregisterClientFromDevice_Response() : base(InterfaceId.Supervisor, FunctionId.UnregisterClientFromDevice)
        {
        }
    }
}
