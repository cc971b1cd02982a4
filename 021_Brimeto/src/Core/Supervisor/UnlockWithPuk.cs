// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.UnlockWithPuk.
    /// </summary>
    [Request]
    internal class UnlockWithPuk_Request : FieldRequest<UnlockWithPuk_Request>
    {
        private TStringA puk = new TStringA();

        public UnlockWithPuk_Request() : base(InterfaceId.Supervisor, FunctionId.UnlockWithPuk)
        {
        }

        public UnlockWithPuk_Request(TStringA puk) : this()
        {
            this.puk = puk;
        }

        public TStringA Puk { get { return puk; } set { puk = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { puk };
    }

    /// <summary>
    /// Response of Supervisor.UnlockWithPuk.
    /// </summary>
    [Response]
    internal class UnlockWithPuk_Response : FieldResponse<UnlockWithPuk_Response>
    {
        public UnlockWithPuk_Response() : base(InterfaceId.Supervisor, FunctionId.UnlockWithPuk)
        {
        }
    }
}
