/* Generated File. Do not modify. */

namespace Brimeto.Core.CommonTypes
{
    // MetaEnumInternal
    internal enum CapabilityType : uint
    {
        /// <summary>
        /// None = 0 is the default. The other values are categories that each map to a band in
        /// CapabilityRanges.
        /// </summary>
        None = 0,
        Functional = 1,
        Hardware = 2,
        Option = 3,
        Device = 4,
        Internal = 5,
        Main = 6
    }
}
