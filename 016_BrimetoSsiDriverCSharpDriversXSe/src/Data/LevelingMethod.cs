using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for LevelingMethod
    /// </summary>
    internal enum LevelingMethod {
        /// <summary>
        /// Enum for Leveling method Unknown
        /// </summary>
       unknown = 0,

        /// <summary>
        /// Enum for Leveling method Full
        /// </summary>
        full = 1,

        /// <summary>
        /// Enum for Leveling method Coarse
        /// </summary>
        coarse = 2
    };
}
