// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Battery
{
    /// <summary>
    /// Request of Battery.BatteryStatus.
    /// </summary>
    [Request]
    internal class BatteryStatus_Request : FieldRequest<BatteryStatus_Request>
    {
        public BatteryStatus_Request() : base(InterfaceId.Battery, FunctionId.BatteryStatus)
        {
        }
    }

    /// <summary>
    /// Response of Battery.BatteryStatus.
    /// </summary>
    [Response]
    internal class BatteryStatus_Response : FieldResponse<BatteryStatus_Response>
    {
        private BatteryStatus status = new BatteryStatus();

        public BatteryStatus_Response() : base(InterfaceId.Battery, FunctionId.BatteryStatus)
        {
        }

        public BatteryStatus Status { get { return status; } set { status = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { status };
    }
}
