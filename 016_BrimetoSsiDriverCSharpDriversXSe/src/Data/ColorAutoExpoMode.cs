using System;


namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for defining various color auto exposure mode supported by Brimeto XSeries Instruments.
    /// </summary>
    internal enum ColorAutoExpoMode
    {
        /// <summary>
        /// Unknown exposure mode in the Instrument
        /// </summary>
        unknown = 0 ,

        /// <summary>
        /// Color auto exposure mode is turned off in Instrument
        /// </summary>
        off ,

        /// <summary>
        ///  Color auto exposure mode that is optimized for imaging  indoor environment in Instrument
        /// </summary>
        indoor ,

        /// <summary>
        /// Color auto exposure mode that is optimized for imaging  outdoor environment in Instrument
        /// </summary>
        outdoor ,
    };

}
