// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.CreateSession.
    /// </summary>
    [Request]
    internal class CreateSession_Request : FieldRequest<CreateSession_Request>
    {
        /// <summary>
        /// Description comes first and timeout second, which is the order the constructor takes
        /// them and Fields sends them.
        /// </summary>
        private TStringA description = new TStringA();
        private TU32 timeout = new TU32();

        public CreateSession_Request() : base(InterfaceId.Supervisor, FunctionId.CreateSession)
        {
        }

        /// <summary>
        /// Chains to this() for the Supervisor and CreateSession ids, then stores both arguments
        /// directly in the fields.
        /// </summary>
        public CreateSession_Request(TStringA description, TU32 timeout) : this()
        {
            this.description = description;
            this.timeout = timeout;
        }

        public TStringA Description { get { return description; } set { description = value; } }

        public TU32 Timeout { get { return timeout; } set { timeout = value; } }

        /// <summary>
        /// Rebuilt on each access, so a Description or Timeout assigned after construction is what
        /// goes out.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { description, timeout };
    }

    /// <summary>
    /// Response of Supervisor.CreateSession.
    /// </summary>
    [Response]
    internal class CreateSession_Response : FieldResponse<CreateSession_Response>
    {
        /// <summary>
        /// This is the response's single field, and SessionId returns and replaces this TU32
        /// directly.
        /// </summary>
        private TU32 sessionId = new TU32();

        public CreateSession_Response() : base(InterfaceId.Supervisor, FunctionId.CreateSession)
        {
        }

        public TU32 SessionId { get { return sessionId; } set { sessionId = value; } }

        /// <summary>
        /// Holds just sessionId, wrapped in a new array each time.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { sessionId };
    }
}
