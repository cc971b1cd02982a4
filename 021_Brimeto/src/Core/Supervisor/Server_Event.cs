// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Event Supervisor.Server, raised by the instrument.
    /// </summary>
    [global::Brimeto.Types.DeviceEvent]
    internal class Server_Event : FieldEvent<Server_Event>
    {
        private EnumField<ServerEventReason> reason = new EnumField<ServerEventReason>();

        public Server_Event() : base(InterfaceId.Supervisor, EventId.Server)
        {
        }

        public ServerEventReason Reason { get { return reason.Value; } set { reason.Value = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { reason };
    }
}
