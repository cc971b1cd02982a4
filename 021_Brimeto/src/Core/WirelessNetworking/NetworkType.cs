/* Generated File. Do not modify. */

namespace Brimeto.Core.WirelessNetworking
{
    // MetaEnumInternal
    internal enum NetworkType : byte
    {
        /// <summary>
        /// Invalid = 0 is the unset value.
        /// </summary>
        Invalid = 0,
        Client = 1,
        Infrastructure = 2,
        Adhoc = 3
    }
}
