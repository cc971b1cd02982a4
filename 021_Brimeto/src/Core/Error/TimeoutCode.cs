/* Generated File. Do not modify. */

namespace Brimeto.Core.Error
{
    // MetaEnumInternal
    internal enum TimeoutCode : byte
    {
        /// <summary>
        /// Only one real timeout cause is defined. Zero means none.
        /// </summary>
        None = 0,
        PositioningAccuracyNotReached = 1
    }
}
