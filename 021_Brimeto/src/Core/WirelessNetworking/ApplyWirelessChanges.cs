// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.WirelessNetworking
{
    /// <summary>
    /// Request of WirelessNetworking.ApplyWirelessChanges.
    /// </summary>
    [Request]
    internal class ApplyWirelessChanges_Request : FieldRequest<ApplyWirelessChanges_Request>
    {
        /// <summary>
        /// This is the request's only field, a fresh EnumField until Timeframe or the one-argument
        /// constructor supplies an ApplyChangesTimeframe.
        /// </summary>
        private EnumField<ApplyChangesTimeframe> timeframe = new EnumField<ApplyChangesTimeframe>();

        public ApplyWirelessChanges_Request() : base(InterfaceId.WirelessNetworking, FunctionId.ApplyWirelessChanges)
        {
        }

        /// <summary>
        /// Chains to this() so the base gets the WirelessNetworking interface and
        /// ApplyWirelessChanges function ids, then replaces the field with a new EnumField holding
        /// the argument.
        /// </summary>
        public ApplyWirelessChanges_Request(ApplyChangesTimeframe timeframe) : this()
        {
            this.timeframe = new EnumField<ApplyChangesTimeframe>(timeframe);
        }

        /// <summary>
        /// The setter writes Value into the current field object.
        /// </summary>
        public ApplyChangesTimeframe Timeframe { get { return timeframe.Value; } set { timeframe.Value = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { timeframe };
    }

    /// <summary>
    /// Response of WirelessNetworking.ApplyWirelessChanges.
    /// </summary>
    [Response]
    internal class ApplyWirelessChanges_Response : FieldResponse<ApplyWirelessChanges_Response>
    {
        /// <summary>
        /// No fields and no Fields override; the constructor only passes the ids.
        /// </summary>
        public ApplyWirelessChanges_Response() : base(InterfaceId.WirelessNetworking, FunctionId.ApplyWirelessChanges)
        {
        }
    }
}
