// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Event Supervisor.StateChange, raised by the instrument.
    /// </summary>
    [global::Brimeto.Types.DeviceEvent]
    internal class StateChange_Event : FieldEvent<StateChange_Event>
    {
        private EnumField<StateChangeEventReason> reason = new EnumField<StateChangeEventReason>();

        public StateChange_Event() : base(InterfaceId.Supervisor, EventId.StateChange)
        {
        }

        public StateChangeEventReason Reason { get { return reason.Value; } set { reason.Value = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { reason };
    }
}
