// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Event Supervisor.Session, raised by the instrument.
    /// </summary>
    [global::Brimeto.Types.DeviceEvent]
    internal class Session_Event : FieldEvent<Session_Event>
    {
        private EnumField<SessionEventReason> reason = new EnumField<SessionEventReason>();
        private SessionClient device = new SessionClient();

        public Session_Event() : base(InterfaceId.Supervisor, EventId.Session)
        {
        }

        public SessionEventReason Reason { get { return reason.Value; } set { reason.Value = value; } }

        public SessionClient Device { get { return device; } set { device = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { reason, device };
    }
}
