using System;


namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    ///  Enum for leveling status info.
    /// </summary>
    internal enum LevelingStatus {

        /// <summary>
        /// Emum for leveling status unknown.
        /// </summary>
        unknown = 0,

        /// <summary>
        /// Emum for leveling status none.
        /// </summary>
        none = 1,

        /// <summary>
        /// Emum for leveling status ok.
        /// </summary>
        ok = 2,

        /// <summary>
        /// Emum for leveling status warning.
        /// </summary>
        warning = 3,

        /// <summary>
        /// Emum for leveling status error.
        /// </summary>
        error = 4
    };

}
