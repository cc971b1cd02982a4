/* Generated File. Do not modify. */

namespace Brimeto.Core.WirelessNetworking
{
    // MetaEnumInternal
    internal enum AuthenticationMode : byte
    {
        /// <summary>
        /// Code 3 is not assigned, so Shared = 2 is followed by WpaEnterprise = 4. Invalid = 0
        /// marks an unset value.
        /// </summary>
        Invalid = 0,
        Open = 1,
        Shared = 2,
        WpaEnterprise = 4,
        Wpa2Enterprise = 5,
        WpaPersonal = 6,
        Wpa2Personal = 7
    }
}
