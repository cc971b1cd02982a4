// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Battery
{
    /// <summary>
    /// Event Battery.PowerChanged, raised by the instrument.
    /// </summary>
    [global::Brimeto.Types.DeviceEvent]
    internal class PowerChanged_Event : FieldEvent<PowerChanged_Event>
    {
        private BatteryStatus status = new BatteryStatus();

        public PowerChanged_Event() : base(InterfaceId.Battery, EventId.PowerChanged)
        {
        }

        public BatteryStatus Status { get { return status; } set { status = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { status };
    }
}
