using System;

namespace PosProxyDriver
{
    internal static class BuildInfo
    {
        internal const String Company = "Brimeto Inc.";

        internal const String ProductName = "Brimeto Precision SDK";

        internal const String Copyright = "Copyright (c) " + "2020, Brimeto Inc.";

        /// <summary>
        /// The driver reports FileVersion as its version; ProductVersion is not read by the driver
        /// information class.
        /// </summary>
        internal const String FileVersion = "2020.1.116.21137";
        internal const String ProductVersion = "2020.1.116.21137";
    }
}
