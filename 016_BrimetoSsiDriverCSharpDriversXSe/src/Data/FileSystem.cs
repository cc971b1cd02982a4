using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for FileSystem
    /// </summary>
    internal enum FileSystem
    {
        /// <summary>
        /// Emum for unknown file system
        /// </summary>
        unknown = 0 ,

        /// <summary>
        /// Emum for undefined file system
        /// </summary>
       undefined ,

        /// <summary>
        /// Emum for FAT32 file system
        /// </summary>
        FAT32 ,

        /// <summary>
        /// Emum for exFat file system
        /// </summary>
        exFAT ,

        /// <summary>
        /// Emum for notSupported file system
        /// </summary>
        notSupported
    };
}
