/* Generated File. Do not modify. */

namespace Brimeto.Core.CommonTypes
{
    // MetaEnumInternal
    internal enum Severity : byte
    {
        /// <summary>
        /// Numbering starts at 1, so a zero byte is not a valid severity.
        /// </summary>
        Info = 1,
        Warning = 2,
        Error = 3
    }
}
