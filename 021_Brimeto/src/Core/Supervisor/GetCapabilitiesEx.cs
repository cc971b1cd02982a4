// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.GetCapabilitiesEx.
    /// </summary>
    [Request]
    internal class GetCapabilitiesEx_Request : FieldRequest<GetCapabilitiesEx_Request>
    {
        /// <summary>
        /// The three request fields are sent as mapped, type, ids, and the full constructor takes
        /// them in this order too.
        /// </summary>
        private TBool mapped = new TBool();
        private EnumField<CapabilityType> type = new EnumField<CapabilityType>();
        private TArray<TU16> ids = new TArray<TU16>();

        public GetCapabilitiesEx_Request() : base(InterfaceId.Supervisor, FunctionId.GetCapabilitiesEx)
        {
        }

        /// <summary>
        /// Stores mapped directly, wraps type in a new EnumField, and casts the plain ids array to
        /// TArray.
        /// </summary>
        public GetCapabilitiesEx_Request(TBool mapped, CapabilityType type, TU16[] ids) : this()
        {
            this.mapped = mapped;
            this.type = new EnumField<CapabilityType>(type);
            this.ids = (TArray<TU16>)ids;
        }

        public TBool Mapped { get { return mapped; } set { mapped = value; } }

        /// <summary>
        /// Type reads and writes the EnumField's Value; only the constructor replaces the
        /// EnumField.
        /// </summary>
        public CapabilityType Type { get { return type.Value; } set { type.Value = value; } }

        /// <summary>
        /// Ids converts by cast between TU16[] and the TArray field on each get and set.
        /// </summary>
        public TU16[] Ids { get { return (TU16[])ids; } set { ids = (TArray<TU16>)value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { mapped, type, ids };
    }

    /// <summary>
    /// Response of Supervisor.GetCapabilitiesEx.
    /// </summary>
    [Response]
    internal class GetCapabilitiesEx_Response : FieldResponse<GetCapabilitiesEx_Response>
    {
        /// <summary>
        /// The response returns a single list of CapabilityV2 entries, the same element type
        /// GetCapabilitiesV2 uses for its actual capabilities.
        /// </summary>
        private TArray<CapabilityV2> caps = new TArray<CapabilityV2>();

        public GetCapabilitiesEx_Response() : base(InterfaceId.Supervisor, FunctionId.GetCapabilitiesEx)
        {
        }

        public CapabilityV2[] Caps { get { return (CapabilityV2[])caps; } set { caps = (TArray<CapabilityV2>)value; } }

        /// <summary>
        /// Only caps is serialized, and the array is created anew on each access.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { caps };
    }
}
