using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for defining the storage request type.
    /// </summary>
    internal enum StorageRequestType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        unknown = 0,
        /// <summary>
        /// Check the Disk
        /// </summary>
        check = 1,
        /// <summary>
        /// Erase the Disk
        /// </summary>
        erase = 2,
        /// <summary>
        /// Format the Disk
        /// </summary>
        Format = 3
    };

}
