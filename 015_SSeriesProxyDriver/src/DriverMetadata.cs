using System;
using Brimeto.Ssi;

namespace SSeriesProxyDriver
{
    /// <summary>
    /// Class that contains the version information for this assembly.
    /// </summary>
    static class DriverMetadata
    {
        internal const string Company = "Brimeto Inc.";
        internal const string Product = "Brimeto Precision SDK";
        internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";
        /// <summary>
        /// Version and FileVersion hold the same value and must be updated together to stay in
        /// step.
        /// </summary>
        internal const string Version = "2020.1.116.21137";
        internal const string FileVersion = "2020.1.116.21137";
    }
}
