// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.GetClientInfo.
    /// </summary>
    [Request]
    internal class GetClientInfo_Request : FieldRequest<GetClientInfo_Request>
    {
        /// <summary>
        /// This is the only request field, a TU16 address, and Address returns and replaces this
        /// instance directly.
        /// </summary>
        private TU16 address = new TU16();

        public GetClientInfo_Request() : base(InterfaceId.Supervisor, FunctionId.GetClientInfo)
        {
        }

        /// <summary>
        /// Runs this() for the Supervisor and GetClientInfo ids, then stores the address.
        /// </summary>
        public GetClientInfo_Request(TU16 address) : this()
        {
            this.address = address;
        }

        public TU16 Address { get { return address; } set { address = value; } }

        /// <summary>
        /// A one-element array built on each access from the current address field.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { address };
    }

    /// <summary>
    /// Response of Supervisor.GetClientInfo.
    /// </summary>
    [Response]
    internal class GetClientInfo_Response : FieldResponse<GetClientInfo_Response>
    {
        /// <summary>
        /// The response returns a list of ClientInfo entries held as a TArray, exposed as a plain
        /// array by cast on each get and set.
        /// </summary>
        private TArray<ClientInfo> clients = new TArray<ClientInfo>();

        public GetClientInfo_Response() : base(InterfaceId.Supervisor, FunctionId.GetClientInfo)
        {
        }

        public ClientInfo[] Clients { get { return (ClientInfo[])clients; } set { clients = (TArray<ClientInfo>)value; } }

        /// <summary>
        /// Only clients is serialized.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { clients };
    }
}
