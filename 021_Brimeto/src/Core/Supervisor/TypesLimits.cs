namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Size limits of the supervisor value types.
    /// </summary>
    internal static class TypesLimits
    {
        /// <summary>
        /// The most LED cycles one pattern holds. The protocol's own limit is not in these files;
        /// the value only feeds the descriptive [Data(Length = ...)] of the LED patterns.
        /// </summary>
        public const int MaxNumLedCycles = 16;
    }

    /// <summary>
    /// Wire size of one LedCycleDuty: three TU32 values.
    /// </summary>
    internal partial class LedPatternPair
    {
        private const int LedCycleDutyLength = 3 * sizeof(uint);
    }

    /// <summary>
    /// Wire size of one LedCycleDuty: three TU32 values.
    /// </summary>
    internal partial class RadioLedPattern
    {
        private const int LedCycleDutyLength = 3 * sizeof(uint);
    }
}
