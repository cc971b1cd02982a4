using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for Security Mode.
    /// </summary>
    internal enum SecurityMode
    {
        /// <summary>
        /// Unknown  Enum for security mode.
        /// </summary>
        unknown = 0,

        /// <summary>
        /// Open  Enum for security mode.
        /// </summary>
        open = 1,

        /// <summary>
        /// wpa2_psk  Enum for wpa2_psk security mode.
        /// </summary>
        wpa2_psk = 2
    };

}
