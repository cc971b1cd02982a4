/* Generated File. Do not modify. */

namespace Brimeto.Core.CoreCommon
{
    // MetaEnumInternal
    internal enum TraceMask : uint
    {
        /// <summary>
        /// Each value is a single bit, so the two masks can be combined.
        /// </summary>
        TestTraceMaskBit0 = 1,
        TestTraceMaskBit1 = 2
    }
}
