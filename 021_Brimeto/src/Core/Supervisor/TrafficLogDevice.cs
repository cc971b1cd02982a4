// Wire layout derived from the callers in this assembly; the type id is not known from these files and is a free id of this assembly.
using Brimeto.Core.Core;
using Brimeto.Core.XnpProtocol;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Traffic log record of a message from a device to a client; TrafficLogClient is the other direction.
    /// </summary>
    [Data]
    internal class TrafficLogDevice : FieldValueType
    {
        private DeviceInfo from = new DeviceInfo();
        private ClientInfo to = new ClientInfo();
        private XnpHeader xnpHead = new XnpHeader();
        private FiHeader fiHead = new FiHeader();
        private TBlob message = new TBlob();

        public const ushort TypeId = 21634;

        public TrafficLogDevice()
        {
        }

        public TrafficLogDevice(DeviceInfo from, ClientInfo to, XnpHeader xnpHead, FiHeader fiHead, TBlob message)
        {
            this.from = from;
            this.to = to;
            this.xnpHead = xnpHead;
            this.fiHead = fiHead;
            this.message = message;
        }

        public DeviceInfo From { get { return from; } set { from = value; } }

        public ClientInfo To { get { return to; } set { to = value; } }

        public XnpHeader XnpHead { get { return xnpHead; } set { xnpHead = value; } }

        public FiHeader FiHead { get { return fiHead; } set { fiHead = value; } }

        public TBlob Message { get { return message; } set { message = value; } }

        public override ushort Type_Id => TypeId;

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { from, to, xnpHead, fiHead, message };
    }
}
