// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.WirelessNetworking
{
    /// <summary>
    /// Request of WirelessNetworking.GetCirronetNetworkConfiguration.
    /// </summary>
    [Request]
    internal class GetCirronetNetworkConfiguration_Request : FieldRequest<GetCirronetNetworkConfiguration_Request>
    {
        /// <summary>
        /// No request fields; the base receives only the WirelessNetworking interface and this
        /// function's id.
        /// </summary>
        public GetCirronetNetworkConfiguration_Request() : base(InterfaceId.WirelessNetworking, FunctionId.GetCirronetNetworkConfiguration)
        {
        }
    }

    /// <summary>
    /// Response of WirelessNetworking.GetCirronetNetworkConfiguration.
    /// </summary>
    [Response]
    internal class GetCirronetNetworkConfiguration_Response : FieldResponse<GetCirronetNetworkConfiguration_Response>
    {
        /// <summary>
        /// networkNumber is a TS8 and lockoutKey a TU8, listed in Fields in that order, matching
        /// the two fields of the matching set request.
        /// </summary>
        private TS8 networkNumber = new TS8();
        private TU8 lockoutKey = new TU8();

        /// <summary>
        /// Uses the same interface and function id as the request.
        /// </summary>
        public GetCirronetNetworkConfiguration_Response() : base(InterfaceId.WirelessNetworking, FunctionId.GetCirronetNetworkConfiguration)
        {
        }

        /// <summary>
        /// Both setters replace the field object, so Fields, rebuilt on each read, returns the
        /// replacements.
        /// </summary>
        public TS8 NetworkNumber { get { return networkNumber; } set { networkNumber = value; } }

        public TU8 LockoutKey { get { return lockoutKey; } set { lockoutKey = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { networkNumber, lockoutKey };
    }
}
