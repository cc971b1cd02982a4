// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.GetSessionInfo.
    /// </summary>
    [Request]
    internal class GetSessionInfo_Request : FieldRequest<GetSessionInfo_Request>
    {
        public GetSessionInfo_Request() : base(InterfaceId.Supervisor, FunctionId.GetSessionInfo)
        {
        }
    }

    /// <summary>
    /// Response of Supervisor.GetSessionInfo.
    /// </summary>
    [Response]
    internal class GetSessionInfo_Response : FieldResponse<GetSessionInfo_Response>
    {
        private SessionInfo session = new SessionInfo();

        public GetSessionInfo_Response() : base(InterfaceId.Supervisor, FunctionId.GetSessionInfo)
        {
        }

        public SessionInfo Session { get { return session; } set { session = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { session };
    }
}
