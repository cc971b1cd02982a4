using System;


namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for NumberOfMosaicImages
    /// </summary>
    internal enum NumberOfMosaicImages {


        /// <summary>
        /// Enum for tasks with Mosaic type Image 6_Pos_15_Pics.
        /// </summary>
        _6Pos_15Pics ,

        /// <summary>
        /// Enum for tasks with Mosaic type Image 8_Pos_20_Pics.
        /// </summary>
        _8_Pos_20Pics ,

        /// <summary>
        /// Enum for tasks with Mosaic type Image 12_Pos_30_Pics
        /// </summary>
        _12_Pos_30Pics
    };

}
