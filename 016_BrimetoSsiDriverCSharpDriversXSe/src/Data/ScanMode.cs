using System;


namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for type of scan mode.
    /// </summary>
    internal enum ScanMode {
        /// <summary>
        /// Emum for unknown
        /// </summary>
        unknown , 
        /// <summary>
        /// Emum for High Speed Level 1
        /// </summary>
        HS_L1 ,
         /// <summary>
         /// Emum for High Speed Level 2
         /// </summary>
        HS_L2 , 
         /// <summary>
         ///  Emum for High Speed Level 3
         /// </summary>
        HS_L3 , 
         /// <summary>
         ///  Emum for Standard Level 1
         /// </summary>
        STD_L1 , 
         /// <summary>
         /// Emum for Standard Level 2
         /// </summary>
        STD_L2 ,
         /// <summary>
         /// Emum for Standard Level 3
         /// </summary>
        STD_L3 , 
         /// <summary>
         /// Emum for High Density Level 1
         /// </summary>
        HP_L1 , 
         /// <summary>
         /// Emum for High Density Level 2
         /// </summary>
        HP_L2 , 
         /// <summary>
         /// Emum for High Density Level 3
         /// </summary>
        HP_L3
    };
}
