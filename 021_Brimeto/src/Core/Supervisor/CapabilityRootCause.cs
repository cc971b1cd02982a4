// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.CapabilityRootCause.
    /// </summary>
    [Request]
    internal class CapabilityRootCause_Request : FieldRequest<CapabilityRootCause_Request>
    {
        /// <summary>
        /// This is the only request field. StatusType gets and sets its Value, while the
        /// one-argument constructor replaces it with a new EnumField.
        /// </summary>
        private EnumField<CapabilityStatusType> statusType = new EnumField<CapabilityStatusType>();

        public CapabilityRootCause_Request() : base(InterfaceId.Supervisor, FunctionId.CapabilityRootCause)
        {
        }

        /// <summary>
        /// Calls this() first, so the Supervisor and CapabilityRootCause ids are in place before
        /// the status type is set.
        /// </summary>
        public CapabilityRootCause_Request(CapabilityStatusType statusType) : this()
        {
            this.statusType = new EnumField<CapabilityStatusType>(statusType);
        }

        public CapabilityStatusType StatusType { get { return statusType.Value; } set { statusType.Value = value; } }

        /// <summary>
        /// Builds a new single-element array on each access from the current statusType field.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { statusType };
    }

    /// <summary>
    /// Response of Supervisor.CapabilityRootCause.
    /// </summary>
    [Response]
    internal class CapabilityRootCause_Response : FieldResponse<CapabilityRootCause_Response>
    {
        /// <summary>
        /// Both lists are TU16 arrays held as TArray fields and exposed as plain arrays by cast.
        /// </summary>
        private TArray<TU16> mainCapabilities = new TArray<TU16>();
        private TArray<TU16> rootCauses = new TArray<TU16>();

        public CapabilityRootCause_Response() : base(InterfaceId.Supervisor, FunctionId.CapabilityRootCause)
        {
        }

        public TU16[] MainCapabilities { get { return (TU16[])mainCapabilities; } set { mainCapabilities = (TArray<TU16>)value; } }

        public TU16[] RootCauses { get { return (TU16[])rootCauses; } set { rootCauses = (TArray<TU16>)value; } }

        /// <summary>
        /// mainCapabilities is serialized before rootCauses, so swapping them here would swap the
        /// two lists on the wire.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { mainCapabilities, rootCauses };
    }
}
