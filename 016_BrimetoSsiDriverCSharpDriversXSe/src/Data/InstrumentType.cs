using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for InstrumentType
    /// </summary>
    internal enum InstrumentType
    {
        /// <summary>
        /// Emum for Brimeto
        /// </summary>
        Brimeto,

        /// <summary>
        /// Emum for Spectra
        /// </summary>
        Spectra
    }
}
