// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.SupervisorManagement
{
    /// <summary>
    /// Request of SupervisorManagement.GetPinPukStatus.
    /// </summary>
    [Request]
    internal class GetPinPukStatus_Request : FieldRequest<GetPinPukStatus_Request>
    {
        public GetPinPukStatus_Request() : base(InterfaceId.SupervisorManagement, FunctionId.GetPinPukStatus)
        {
        }
    }

    /// <summary>
    /// Response of SupervisorManagement.GetPinPukStatus.
    /// </summary>
    [Response]
    internal class GetPinPukStatus_Response : FieldResponse<GetPinPukStatus_Response>
    {
        private EnumField<PinPukStatus> status = new EnumField<PinPukStatus>();
        private TU8 triesRemaining = new TU8();

        public GetPinPukStatus_Response() : base(InterfaceId.SupervisorManagement, FunctionId.GetPinPukStatus)
        {
        }

        public PinPukStatus Status { get { return status.Value; } set { status.Value = value; } }

        public TU8 TriesRemaining { get { return triesRemaining; } set { triesRemaining = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { status, triesRemaining };
    }
}
