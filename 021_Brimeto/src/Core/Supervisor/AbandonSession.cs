// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.AbandonSession.
    /// </summary>
    [Request]
    internal class AbandonSession_Request : FieldRequest<AbandonSession_Request>
    {
        private TU32 sessionId = new TU32();

        public AbandonSession_Request() : base(InterfaceId.Supervisor, FunctionId.AbandonSession)
        {
        }

        public AbandonSession_Request(TU32 sessionId) : this()
        {
            this.sessionId = sessionId;
        }

        public TU32 SessionId { get { return sessionId; } set { sessionId = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { sessionId };
    }

    /// <summary>
    /// Response of Supervisor.AbandonSession.
    /// </summary>
    [Response]
    internal class AbandonSession_Response : FieldResponse<AbandonSession_Response>
    {
        public AbandonSession_Response() : base(InterfaceId.Supervisor, FunctionId.AbandonSession)
        {
        }
    }
}
