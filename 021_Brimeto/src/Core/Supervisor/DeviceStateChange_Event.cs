// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Event Supervisor.DeviceStateChange, raised by the instrument.
    /// </summary>
    [global::Brimeto.Types.DeviceEvent]
    internal class DeviceStateChange_Event : FieldEvent<DeviceStateChange_Event>
    {
        private EnumField<DeviceStateChangeEventReason> reason = new EnumField<DeviceStateChangeEventReason>();

        public DeviceStateChange_Event() : base(InterfaceId.Supervisor, EventId.DeviceStateChange)
        {
        }

        public DeviceStateChangeEventReason Reason { get { return reason.Value; } set { reason.Value = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { reason };
    }
}
