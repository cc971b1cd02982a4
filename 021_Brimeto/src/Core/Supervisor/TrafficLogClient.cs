/*
 * Records one logged message from a client to a device: the sending ClientInfo, the receiving
 * DeviceInfo, the XNP and FI headers, and the message body as a blob. ToBinaryStream and
 * ParseBinaryStream handle the five parts in the same order (from, to, XNP header, FI header,
 * message), and that shared order is what lets a written record be read back; reordering either
 * side shifts every later field. Parsing also sets the inherited Parsed status. Equality compares
 * the five parts in turn, and == and != build on Equals.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Core.XnpProtocol;
namespace Brimeto.Core.Supervisor
{
    [Data]
    internal class TrafficLogClient : DeviceValueType
    {
        public const UInt16 TypeId = 21633;

        private ClientInfo from;
        private DeviceInfo to;
        private XnpHeader xnpHead;
        private FiHeader fiHead;
        private TBlob message;

        public TrafficLogClient()
        {
            // Every part gets a fresh default instance, so Equals and ToBinaryStream do not meet
            // null fields on a default-built record.
            from = new ClientInfo();
            to = new DeviceInfo();
            xnpHead = new XnpHeader();
            fiHead = new FiHeader();
            message = new TBlob();
        }

        /// <summary>
        /// Keeps the passed parts as given, without checks.
        /// </summary>
        public TrafficLogClient(ClientInfo from, DeviceInfo to, XnpHeader xnpHead, FiHeader fiHead, TBlob message)
        {
            this.from = from;
            this.to = to;
            this.xnpHead = xnpHead;
            this.fiHead = fiHead;
            this.message = message;
        }

        public ClientInfo From
        {
            get
            {
                return from;
            }
            set
            {
                from = value;
            }
        }

        public DeviceInfo To
        {
            get
            {
                return to;
            }
            set
            {
                to = value;
            }
        }

        public XnpHeader XnpHead
        {
            get
            {
                return xnpHead;
            }
            set
            {
                xnpHead = value;
            }
        }

        public FiHeader FiHead
        {
            get
            {
                return fiHead;
            }
            set
            {
                fiHead = value;
            }
        }

        public TBlob Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }
        public override UInt16 Type_Id
        {
            //return the int, that was given to this type.
            get
            {
                // Same value as the TypeId constant, reached through its full type path.
                return Brimeto.Core.Supervisor.TrafficLogClient.TypeId;
            }
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // Objects of another exact type go to base.Equals; for this type the parts are
            // compared first to last and the first mismatch returns false.
            if (typeof(TrafficLogClient) != obj.GetType())
                return base.Equals(obj);
            else
            {
                TrafficLogClient arg = (TrafficLogClient)obj;
                if (!(from.Equals(arg.from)))
                {
                    return false;
                }
                if (!(to.Equals(arg.to)))
                {
                    return false;
                }
                if (!(xnpHead.Equals(arg.xnpHead)))
                {
                    return false;
                }
                if (!(fiHead.Equals(arg.fiHead)))
                {
                    return false;
                }
                if (!(message.Equals(arg.message)))
                {
                    return false;
                }
                return true;
            }
        }

        public static bool operator ==(TrafficLogClient a, TrafficLogClient b)
        {
            // Casting to object keeps these null checks from calling this operator again; two
            // nulls are equal and a single null is not.
            if ((object)a == null)
            {
                return (object)b == null;
            }

            return a.Equals(b);
        }
        public static bool operator !=(TrafficLogClient a, TrafficLogClient b)
        {
            return !(a == b);
        }

        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                // Any change to this order has to be made in ParseBinaryStream as well.
                from.ToBinaryStream(writer);
                to.ToBinaryStream(writer);
                xnpHead.ToBinaryStream(writer);
                fiHead.ToBinaryStream(writer);
                message.ToBinaryStream(writer);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads the five parts back with Globals.UnPack, each written straight into its field, in
        /// the order ToBinaryStream wrote them.
        /// </summary>
        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                Brimeto.Types.Globals.UnPack<ClientInfo>(reader, out from);
                Brimeto.Types.Globals.UnPack<DeviceInfo>(reader, out to);
                Brimeto.Types.Globals.UnPack<XnpHeader>(reader, out xnpHead);
                Brimeto.Types.Globals.UnPack<FiHeader>(reader, out fiHead);
                Brimeto.Types.Globals.UnPack<TBlob>(reader, out message);
                // Reached only after the last part has been read, so a stream that fails partway
                // never shows Complete.
                Parsed = Brimeto.Types.ParsedStatus.Complete;
            }
            catch (System.Exception)
            {
                // Any exception marks the record Failed before being rethrown; parts unpacked
                // before the failing one keep the values just read.
                Parsed = Brimeto.Types.ParsedStatus.Failed;
                throw;
            }
        }
    }
}
