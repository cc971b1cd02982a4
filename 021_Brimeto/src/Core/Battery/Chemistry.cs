/* Generated File. Do not modify. */

namespace Brimeto.Core.Battery
{
    // MetaEnumInternal
    internal enum Chemistry : uint
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a named chemistry. 255 marks an unknown chemistry.
        /// </summary>
        Alkaline = 1,
        Nicd = 2,
        Nimh = 3,
        Lion = 4,
        Lipoly = 5,
        Zincair = 6,
        UnknownBatteryChemistry = 255
    }
}
