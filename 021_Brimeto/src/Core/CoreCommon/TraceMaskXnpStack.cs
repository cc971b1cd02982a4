/* Generated File. Do not modify. */

namespace Brimeto.Core.CoreCommon
{
    // MetaEnumInternal
    internal enum TraceMaskXnpStack : uint
    {
        /// <summary>
        /// Single-bit masks. Debug is bit 4 (16), which leaves bits 2 and 3 unassigned.
        /// </summary>
        LowLevelErrorMask = 1,
        LogicalErrorMask = 2,
        Debug = 16
    }
}
