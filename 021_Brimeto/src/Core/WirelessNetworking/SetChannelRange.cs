// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.WirelessNetworking
{
    /// <summary>
    /// Request of WirelessNetworking.SetChannelRange.
    /// </summary>
    [Request]
    internal class SetChannelRange_Request : FieldRequest<SetChannelRange_Request>
    {
        /// <summary>
        /// The same three fields in the same order as GetChannelRange_Response, so a range read
        /// there can be passed back here.
        /// </summary>
        private EnumField<RadioFrequency> frequency = new EnumField<RadioFrequency>();
        private TArray<TU16> channels = new TArray<TU16>();
        private TU16 serverChannel = new TU16();

        public SetChannelRange_Request() : base(InterfaceId.WirelessNetworking, FunctionId.SetChannelRange)
        {
        }

        /// <summary>
        /// Wraps frequency in a new EnumField, converts the TU16 array to a TArray with a cast and
        /// keeps serverChannel as given, all after this() has given the base its ids.
        /// </summary>
        public SetChannelRange_Request(RadioFrequency frequency, TU16[] channels, TU16 serverChannel) : this()
        {
            this.frequency = new EnumField<RadioFrequency>(frequency);
            this.channels = (TArray<TU16>)channels;
            this.serverChannel = serverChannel;
        }

        public RadioFrequency Frequency { get { return frequency.Value; } set { frequency.Value = value; } }

        /// <summary>
        /// Getter and setter convert between TArray&lt;TU16&gt; and TU16[] by cast; setting
        /// replaces the whole channel list rather than editing it.
        /// </summary>
        public TU16[] Channels { get { return (TU16[])channels; } set { channels = (TArray<TU16>)value; } }

        public TU16 ServerChannel { get { return serverChannel; } set { serverChannel = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { frequency, channels, serverChannel };
    }

    /// <summary>
    /// Response of WirelessNetworking.SetChannelRange.
    /// </summary>
    [Response]
    internal class SetChannelRange_Response : FieldResponse<SetChannelRange_Response>
    {
        /// <summary>
        /// No fields and no Fields override; only the ids reach the base.
        /// </summary>
        public SetChannelRange_Response() : base(InterfaceId.WirelessNetworking, FunctionId.SetChannelRange)
        {
        }
    }
}
