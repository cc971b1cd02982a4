// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.TryTerminateSession.
    /// </summary>
    [Request]
    internal class TryTerminateSession_Request : FieldRequest<TryTerminateSession_Request>
    {
        private TU32 sessionId = new TU32();

        public TryTerminateSession_Request() : base(InterfaceId.Supervisor, FunctionId.TryTerminateSession)
        {
        }

        public TryTerminateSession_Request(TU32 sessionId) : this()
        {
            this.sessionId = sessionId;
        }

        public TU32 SessionId { get { return sessionId; } set { sessionId = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { sessionId };
    }

    /// <summary>
    /// Response of Supervisor.TryTerminateSession.
    /// </summary>
    [Response]
    internal class TryTerminateSession_Response : FieldResponse<TryTerminateSession_Response>
    {
        public TryTerminateSession_Response() : base(InterfaceId.Supervisor, FunctionId.TryTerminateSession)
        {
        }
    }
}
