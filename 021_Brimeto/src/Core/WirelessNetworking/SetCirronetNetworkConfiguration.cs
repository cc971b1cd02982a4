// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.WirelessNetworking
{
    /// <summary>
    /// Request of WirelessNetworking.SetCirronetNetworkConfiguration.
    /// </summary>
    [Request]
    internal class SetCirronetNetworkConfiguration_Request : FieldRequest<SetCirronetNetworkConfiguration_Request>
    {
        /// <summary>
        /// Both fields start as fresh objects and are replaced by the two-argument constructor.
        /// </summary>
        private TS8 networkNumber = new TS8();
        private TU8 lockoutKey = new TU8();

        public SetCirronetNetworkConfiguration_Request() : base(InterfaceId.WirelessNetworking, FunctionId.SetCirronetNetworkConfiguration)
        {
        }

        /// <summary>
        /// networkNumber is the TS8 and lockoutKey the TU8; after this() sets the base ids, both
        /// arguments replace the initial objects.
        /// </summary>
        public SetCirronetNetworkConfiguration_Request(TS8 networkNumber, TU8 lockoutKey) : this()
        {
            this.networkNumber = networkNumber;
            this.lockoutKey = lockoutKey;
        }

        /// <summary>
        /// Both setters replace their field object, and the next read of Fields returns the new
        /// ones.
        /// </summary>
        public TS8 NetworkNumber { get { return networkNumber; } set { networkNumber = value; } }

        public TU8 LockoutKey { get { return lockoutKey; } set { lockoutKey = value; } }

        /// <summary>
        /// The same two entries in the same order as the matching get response, with networkNumber
        /// first.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { networkNumber, lockoutKey };
    }

    /// <summary>
    /// Response of WirelessNetworking.SetCirronetNetworkConfiguration.
    /// </summary>
    [Response]
    internal class SetCirronetNetworkConfiguration_Response : FieldResponse<SetCirronetNetworkConfiguration_Response>
    {
        /// <summary>
        /// No fields and no Fields override; the constructor only passes the WirelessNetworking
        /// interface and function ids.
        /// </summary>
        public SetCirronetNetworkConfiguration_Response() : base(InterfaceId.WirelessNetworking, FunctionId.SetCirronetNetworkConfiguration)
        {
        }
    }
}
