/* Generated File. Do not modify. */

namespace Brimeto.Core.WirelessNetworking
{
    // MetaEnumInternal
    internal enum EncryptionType : byte
    {
        /// <summary>
        /// Invalid = 0 differs from None = 1, which means no encryption is used.
        /// </summary>
        Invalid = 0,
        None = 1,
        Wep = 2,
        Tkip = 3,
        Aes = 4
    }
}
