/* Generated File. Do not modify. */

namespace Brimeto.Core.XnpInternal
{
    // MetaEnumInternal
    internal enum SyncMode : byte
    {
        /// <summary>
        /// Numbering starts at 1, so zero is not a valid mode.
        /// </summary>
        Soft = 1,
        Capture = 2
    }
}
