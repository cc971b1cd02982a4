/* Generated File. Do not modify. */

namespace Brimeto.Core.DeviceCommon
{
    // MetaEnumInternal
    internal enum QueryStatus : ushort
    {
        /// <summary>
        /// None = 0 is the unset default. Present and NotFound are the real answers.
        /// </summary>
        None = 0,
        Present = 1,
        NotFound = 2
    }
}
