// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.RegisterClientToDevice.
    /// </summary>
    [Request]
    internal class RegisterClientToDevice_Request : FieldRequest<RegisterClientToDevice_Request>
    {
        /// <summary>
        /// Each field starts as a fresh object; the three-argument constructor replaces all three
        /// with the caller's values.
        /// </summary>
        private TU8 deviceType = new TU8();
        private TU16 address = new TU16();
        private TU32 serialNumber = new TU32();

        public RegisterClientToDevice_Request() : base(InterfaceId.Supervisor, FunctionId.RegisterClientToDevice)
        {
        }

        /// <summary>
        /// Field initializers and the parameterless constructor run first, so the base ids are set
        /// before the arguments overwrite the initial fields.
        /// </summary>
        public RegisterClientToDevice_Request(TU8 deviceType, TU16 address, TU32 serialNumber) : this()
        {
            this.deviceType = deviceType;
            this.address = address;
            this.serialNumber = serialNumber;
        }

        public TU8 DeviceType { get { return deviceType; } set { deviceType = value; } }

        public TU16 Address { get { return address; } set { address = value; } }

        public TU32 SerialNumber { get { return serialNumber; } set { serialNumber = value; } }

        /// <summary>
        /// The order deviceType, address, serialNumber matches the constructor's parameters;
        /// swapping entries here moves values within the message.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { deviceType, address, serialNumber };
    }

    /// <summary>
    /// Response of Supervisor.RegisterClientToDevice.
    /// </summary>
    [Response]
    internal class RegisterClientToDevice_Response : FieldResponse<RegisterClientToDevice_Response>
    {
        /// <summary>
        /// The whole response body is this one DeviceHandlerInfo, and Device replaces it as a unit
        /// rather than field by field.
        /// </summary>
        private DeviceHandlerInfo device = new DeviceHandlerInfo();

        /// <summary>
        /// Passes the same Supervisor interface and RegisterClientToDevice function id as the
        /// request.
        /// </summary>
        public RegisterClientToDevice_Response() : base(InterfaceId.Supervisor, FunctionId.RegisterClientToDevice)
        {
        }

        public DeviceHandlerInfo Device { get { return device; } set { device = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { device };
    }
}
