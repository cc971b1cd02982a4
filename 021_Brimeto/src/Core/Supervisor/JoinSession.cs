// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.JoinSession.
    /// </summary>
    [Request]
    internal class JoinSession_Request : FieldRequest<JoinSession_Request>
    {
        private TU32 sessionId = new TU32();
        private TU32 timeout = new TU32();

        public JoinSession_Request() : base(InterfaceId.Supervisor, FunctionId.JoinSession)
        {
        }

        public JoinSession_Request(TU32 sessionId, TU32 timeout) : this()
        {
            this.sessionId = sessionId;
            this.timeout = timeout;
        }

        public TU32 SessionId { get { return sessionId; } set { sessionId = value; } }

        public TU32 Timeout { get { return timeout; } set { timeout = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { sessionId, timeout };
    }

    /// <summary>
    /// Response of Supervisor.JoinSession.
    /// </summary>
    [Response]
    internal class JoinSession_Response : FieldResponse<JoinSession_Response>
    {
        public JoinSession_Response() : base(InterfaceId.Supervisor, FunctionId.JoinSession)
        {
        }
    }
}
