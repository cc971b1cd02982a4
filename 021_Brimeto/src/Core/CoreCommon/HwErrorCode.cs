/* Generated File. Do not modify. */

namespace Brimeto.Core.CoreCommon
{
    // MetaEnumInternal
    internal enum HwErrorCode : byte
    {
        /// <summary>
        /// None = 0 is the default. Non-zero values name the failing hardware part.
        /// </summary>
        None = 0,
        Failed = 1,
        Flash = 2,
        Ram = 3,
        I2c = 4
    }
}
