// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.SetState.
    /// </summary>
    [Request]
    internal class SetState_Request : FieldRequest<SetState_Request>
    {
        /// <summary>
        /// Both fields hold StateId values; the constructor takes them wanted first and current
        /// second, the same order Fields uses.
        /// </summary>
        private EnumField<StateId> wantedState = new EnumField<StateId>();
        private EnumField<StateId> currentState = new EnumField<StateId>();

        public SetState_Request() : base(InterfaceId.Supervisor, FunctionId.SetState)
        {
        }

        /// <summary>
        /// Chains to this() for the base ids, then replaces both initial EnumFields with new ones
        /// built from the arguments.
        /// </summary>
        public SetState_Request(StateId wantedState, StateId currentState) : this()
        {
            this.wantedState = new EnumField<StateId>(wantedState);
            this.currentState = new EnumField<StateId>(currentState);
        }

        /// <summary>
        /// Both setters write Value into the existing EnumField instead of replacing it.
        /// </summary>
        public StateId WantedState { get { return wantedState.Value; } set { wantedState.Value = value; } }

        public StateId CurrentState { get { return currentState.Value; } set { currentState.Value = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { wantedState, currentState };
    }

    /// <summary>
    /// Response of Supervisor.SetState.
    /// </summary>
    [Response]
    internal class SetState_Response : FieldResponse<SetState_Response>
    {
        /// <summary>
        /// Declares no fields and does not override Fields; its constructor only passes the ids to
        /// the base.
        /// </summary>
        public SetState_Response() : base(InterfaceId.Supervisor, FunctionId.SetState)
        {
        }
    }
}
