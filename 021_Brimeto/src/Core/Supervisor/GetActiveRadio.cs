// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.GetActiveRadio.
    /// </summary>
    [Request]
    internal class GetActiveRadio_Request : FieldRequest<GetActiveRadio_Request>
    {
        public GetActiveRadio_Request() : base(InterfaceId.Supervisor, FunctionId.GetActiveRadio)
        {
        }
    }

    /// <summary>
    /// Response of Supervisor.GetActiveRadio.
    /// </summary>
    [Response]
    internal class GetActiveRadio_Response : FieldResponse<GetActiveRadio_Response>
    {
        private TArray<LinkTypeWrap> radios = new TArray<LinkTypeWrap>();

        public GetActiveRadio_Response() : base(InterfaceId.Supervisor, FunctionId.GetActiveRadio)
        {
        }

        public LinkTypeWrap[] Radios { get { return (LinkTypeWrap[])radios; } set { radios = (TArray<LinkTypeWrap>)value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { radios };
    }
}
