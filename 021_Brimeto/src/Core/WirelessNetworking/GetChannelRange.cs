// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.WirelessNetworking
{
    /// <summary>
    /// Request of WirelessNetworking.GetChannelRange.
    /// </summary>
    [Request]
    internal class GetChannelRange_Request : FieldRequest<GetChannelRange_Request>
    {
        /// <summary>
        /// The request has no fields; only the WirelessNetworking interface and GetChannelRange
        /// function ids go to the base.
        /// </summary>
        public GetChannelRange_Request() : base(InterfaceId.WirelessNetworking, FunctionId.GetChannelRange)
        {
        }
    }

    /// <summary>
    /// Response of WirelessNetworking.GetChannelRange.
    /// </summary>
    [Response]
    internal class GetChannelRange_Response : FieldResponse<GetChannelRange_Response>
    {
        /// <summary>
        /// Fields reads frequency, channels, serverChannel in that order, the same three that
        /// SetChannelRange_Request sends.
        /// </summary>
        private EnumField<RadioFrequency> frequency = new EnumField<RadioFrequency>();
        private TArray<TU16> channels = new TArray<TU16>();
        private TU16 serverChannel = new TU16();

        public GetChannelRange_Response() : base(InterfaceId.WirelessNetworking, FunctionId.GetChannelRange)
        {
        }

        /// <summary>
        /// Writes Value on the current EnumField instead of replacing it.
        /// </summary>
        public RadioFrequency Frequency { get { return frequency.Value; } set { frequency.Value = value; } }

        /// <summary>
        /// The getter converts the TArray to a TU16 array with a cast, and the setter converts an
        /// array back and replaces the field with the result.
        /// </summary>
        public TU16[] Channels { get { return (TU16[])channels; } set { channels = (TArray<TU16>)value; } }

        public TU16 ServerChannel { get { return serverChannel; } set { serverChannel = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { frequency, channels, serverChannel };
    }
}
