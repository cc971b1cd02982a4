// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Core.XnpProtocol;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Event Supervisor.Network, raised by the instrument.
    /// </summary>
    [global::Brimeto.Types.DeviceEvent]
    internal class Network_Event : FieldEvent<Network_Event>
    {
        private EnumField<NetworkEventReason> reason = new EnumField<NetworkEventReason>();
        private DeviceInfo device = new DeviceInfo();

        public Network_Event() : base(InterfaceId.Supervisor, EventId.Network)
        {
        }

        public NetworkEventReason Reason { get { return reason.Value; } set { reason.Value = value; } }

        public DeviceInfo Device { get { return device; } set { device = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { reason, device };
    }
}
