/* Generated File. Do not modify. */

namespace Brimeto.Core.CommonTypes
{
    // MetaEnumInternal
    internal enum CapabilityStatus : byte
    {
        /// <summary>
        /// InvalidValue = 0 means a zeroed or unset byte never reads as Ok.
        /// </summary>
        InvalidValue = 0,
        Ok = 1,
        NotOk = 2,
        Na = 3
    }
}
