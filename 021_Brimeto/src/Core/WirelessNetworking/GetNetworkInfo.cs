// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.WirelessNetworking
{
    /// <summary>
    /// Request of WirelessNetworking.GetNetworkInfo.
    /// </summary>
    [Request]
    internal class GetNetworkInfo_Request : FieldRequest<GetNetworkInfo_Request>
    {
        public GetNetworkInfo_Request() : base(InterfaceId.WirelessNetworking, FunctionId.GetNetworkInfo)
        {
        }
    }

    /// <summary>
    /// Response of WirelessNetworking.GetNetworkInfo.
    /// </summary>
    [Response]
    internal class GetNetworkInfo_Response : FieldResponse<GetNetworkInfo_Response>
    {
        private TStringA ssid = new TStringA();

        public GetNetworkInfo_Response() : base(InterfaceId.WirelessNetworking, FunctionId.GetNetworkInfo)
        {
        }

        public TStringA Ssid { get { return ssid; } set { ssid = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { ssid };
    }
}
