// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.ResumeSession.
    /// </summary>
    [Request]
    internal class ResumeSession_Request : FieldRequest<ResumeSession_Request>
    {
        private TU32 sessionId = new TU32();

        public ResumeSession_Request() : base(InterfaceId.Supervisor, FunctionId.ResumeSession)
        {
        }

        public ResumeSession_Request(TU32 sessionId) : this()
        {
            this.sessionId = sessionId;
        }

        public TU32 SessionId { get { return sessionId; } set { sessionId = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { sessionId };
    }

    /// <summary>
    /// Response of Supervisor.ResumeSession.
    /// </summary>
    [Response]
    internal class ResumeSession_Response : FieldResponse<ResumeSession_Response>
    {
        public ResumeSession_Response() : base(InterfaceId.Supervisor, FunctionId.ResumeSession)
        {
        }
    }
}
