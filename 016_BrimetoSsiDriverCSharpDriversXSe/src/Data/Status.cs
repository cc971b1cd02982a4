using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for status.
    /// </summary>
    internal enum Status
    {
        /// <summary>
        /// unknown  Enum for status.
        /// </summary>
        unknown = 0 ,

        /// <summary>
        /// on  Enum for status.
        /// </summary>
        on ,

        /// <summary>
        /// off  Enum for status.
        /// </summary>
        off
    }
}
