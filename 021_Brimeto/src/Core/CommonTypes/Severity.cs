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
        Error = 3,
        /// <summary>
        /// No severity set: the zero byte, which is not a valid severity.
        /// </summary>
        None = 0
    }
}
