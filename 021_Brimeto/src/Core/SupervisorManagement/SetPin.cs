// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.SupervisorManagement
{
    /// <summary>
    /// Request of SupervisorManagement.SetPin.
    /// </summary>
    [Request]
    internal class SetPin_Request : FieldRequest<SetPin_Request>
    {
        private TStringA pin = new TStringA();

        public SetPin_Request() : base(InterfaceId.SupervisorManagement, FunctionId.SetPin)
        {
        }

        public SetPin_Request(TStringA pin) : this()
        {
            this.pin = pin;
        }

        public TStringA Pin { get { return pin; } set { pin = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { pin };
    }

    /// <summary>
    /// Response of SupervisorManagement.SetPin.
    /// </summary>
    [Response]
    internal class SetPin_Response : FieldResponse<SetPin_Response>
    {
        public SetPin_Response() : base(InterfaceId.SupervisorManagement, FunctionId.SetPin)
        {
        }
    }
}
