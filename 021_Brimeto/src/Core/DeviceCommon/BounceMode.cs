/* Generated File. Do not modify. */

namespace Brimeto.Core.DeviceCommon
{
    // MetaEnumInternal
    internal enum BounceMode : uint
    {
        /// <summary>
        /// Zero is not a valid mode, so an unset value is rejected as unknown.
        /// </summary>
        Single = 1,
        Continuous = 2
    }
}
