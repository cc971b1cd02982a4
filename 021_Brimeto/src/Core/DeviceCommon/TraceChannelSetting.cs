// Wire layout derived from the callers in this assembly; the type id is not known from these files and is a free id of this assembly.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.DeviceCommon
{
    /// <summary>
    /// The trace mask set for one trace channel.
    /// </summary>
    [Data]
    internal class TraceChannelSetting : FieldValueType
    {
        private TU32 channel = new TU32();
        private TU32 mask = new TU32();

        public const ushort TypeId = 0xFF09;

        public TU32 Channel { get { return channel; } set { channel = value; } }

        public TU32 Mask { get { return mask; } set { mask = value; } }

        public override ushort Type_Id => TypeId;

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { channel, mask };
    }
}
