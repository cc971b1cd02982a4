using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for state info.
    /// </summary>
    internal enum InternalState
    {
        /// <summary>
        /// Emum for unknown
        /// </summary>
        unknown ,

        /// <summary>
        /// Emum for idle
        /// </summary>
       idle , 

        /// <summary>
        /// Emum for running
        /// </summary>
        running , 

        /// <summary>
        /// Emum for paused
        /// </summary>
        paused , 

        /// <summary>
        /// Emum for initializing
        /// </summary>
        initializing
    };

}
