// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.GetCapabilitiesV2.
    /// </summary>
    [Request]
    internal class GetCapabilitiesV2_Request : FieldRequest<GetCapabilitiesV2_Request>
    {
        /// <summary>
        /// The request declares no fields and no Fields override; it is identified only by the
        /// Supervisor and GetCapabilitiesV2 ids.
        /// </summary>
        public GetCapabilitiesV2_Request() : base(InterfaceId.Supervisor, FunctionId.GetCapabilitiesV2)
        {
        }
    }

    /// <summary>
    /// Response of Supervisor.GetCapabilitiesV2.
    /// </summary>
    [Response]
    internal class GetCapabilitiesV2_Response : FieldResponse<GetCapabilitiesV2_Response>
    {
        /// <summary>
        /// The two lists have different element types, CapabilityV2 and CapabilityListV2. Each is
        /// held as a TArray and exposed by cast.
        /// </summary>
        private TArray<CapabilityV2> actualCapabilities = new TArray<CapabilityV2>();
        private TArray<CapabilityListV2> detectedCapabilities = new TArray<CapabilityListV2>();

        /// <summary>
        /// Has only a parameterless constructor, so both lists start as new TArray instances until
        /// they are set.
        /// </summary>
        public GetCapabilitiesV2_Response() : base(InterfaceId.Supervisor, FunctionId.GetCapabilitiesV2)
        {
        }

        public CapabilityV2[] ActualCapabilities { get { return (CapabilityV2[])actualCapabilities; } set { actualCapabilities = (TArray<CapabilityV2>)value; } }

        public CapabilityListV2[] DetectedCapabilities { get { return (CapabilityListV2[])detectedCapabilities; } set { detectedCapabilities = (TArray<CapabilityListV2>)value; } }

        /// <summary>
        /// actualCapabilities goes out before detectedCapabilities. The array is rebuilt from the
        /// current fields each time, so values set through the properties are included.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { actualCapabilities, detectedCapabilities };
    }
}
