/* Generated File. Do not modify. */

namespace Brimeto.Core.WirelessNetworking
{
    // MetaEnumInternal
    internal enum KeyPhraseType : uint
    {
        /// <summary>
        /// Invalid = 0 is the unset value. It says whether a key phrase is text or hexadecimal.
        /// </summary>
        Invalid = 0,
        Text = 1,
        Hex = 2
    }
}
