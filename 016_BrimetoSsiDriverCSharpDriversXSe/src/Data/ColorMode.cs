using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for ColorMode
    /// </summary>
    internal enum ColorMode
    {
        /// <summary>
        /// Emum for unknown Color modes
        /// </summary>
        unknown = 0,

        /// <summary>
        /// Emum for Color mode OFF
        /// </summary>
        OFF = 1,

        /// <summary>
        /// Emum for Color mode ON
        /// </summary>
        ON = 2,

        /// <summary>
        /// Emum for Color mode High Dynamic Range
        /// </summary>
        HDR = 3,
    };

}
