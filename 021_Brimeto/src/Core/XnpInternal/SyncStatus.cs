/* Generated File. Do not modify. */

namespace Brimeto.Core.XnpInternal
{
    // MetaEnumInternal
    internal enum SyncStatus : uint
    {
        /// <summary>
        /// Off = 0 is the default.
        /// </summary>
        Off = 0,
        InternalRtc = 1,
        Soft = 2,
        Wait = 3,
        Ok = 4,
        Error = 5
    }
}
