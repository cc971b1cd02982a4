using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for WifiBand
    /// </summary>
    internal enum WifiBand
    {
        /// <summary>
        /// Enum for unknwon band.
        /// </summary>
        unknwon = 0 ,

        /// <summary>
        /// Enum for both band.
        /// </summary>
        both ,

        /// <summary>
        /// Enum for only_2_4_GHz band.
        /// </summary>
        only_2_4_GHz ,

        /// <summary>
        /// Enum for only_5_GHz band.
        /// </summary>
        only_5_GHz
    };

}
