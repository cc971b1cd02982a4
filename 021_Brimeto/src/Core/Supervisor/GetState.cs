// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.GetState.
    /// </summary>
    [Request]
    internal class GetState_Request : FieldRequest<GetState_Request>
    {
        public GetState_Request() : base(InterfaceId.Supervisor, FunctionId.GetState)
        {
        }
    }

    /// <summary>
    /// Response of Supervisor.GetState.
    /// </summary>
    [Response]
    internal class GetState_Response : FieldResponse<GetState_Response>
    {
        private EnumField<StateId> stateId = new EnumField<StateId>();

        public GetState_Response() : base(InterfaceId.Supervisor, FunctionId.GetState)
        {
        }

        public StateId StateId { get { return stateId.Value; } set { stateId.Value = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { stateId };
    }
}
