/* Generated File. Do not modify. */

namespace Brimeto.Core.CoreCommon
{
    // MetaEnumInternal
    internal enum TraceCodeTestTrace : uint
    {
        /// <summary>
        /// The numbers are not contiguous (5, 10, 100). Treat them as fixed codes.
        /// </summary>
        DeviceCommonTu32 = 5,
        DeviceCommonTestTStringA = 10,
        DeviceCommonTestTBool = 100
    }
}
