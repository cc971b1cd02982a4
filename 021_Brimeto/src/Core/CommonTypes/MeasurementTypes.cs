using Brimeto.Core.Core;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.CommonTypes
{
    // Status values of the measurement value types. Only Unknown is named by their users; like
    // the other generated enums, Unknown is 255.

    internal enum LockState : byte
    {
        Unknown = 255
    }

    internal enum MeasurementStatus : byte
    {
        Unknown = 255
    }

    internal enum SightingStatus : byte
    {
        Unknown = 255
    }

    /// <summary>
    /// Tilt compensation mode; no value is named by its users, who start from the zero value.
    /// </summary>
    internal enum TiltCompensation : byte
    {
    }

    /// <summary>
    /// A measured direction: horizontal and vertical angle. The layout and the type id are not
    /// known from these files; the id is a free one of this assembly.
    /// </summary>
    [Data]
    internal class AngleValue : FieldValueType
    {
        private TD64 horizontal = new TD64();
        private TD64 vertical = new TD64();

        public const ushort TypeId = 59;

        public TD64 Horizontal { get { return horizontal; } set { horizontal = value; } }

        public TD64 Vertical { get { return vertical; } set { vertical = value; } }

        public override ushort Type_Id => TypeId;

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { horizontal, vertical };
    }
}
