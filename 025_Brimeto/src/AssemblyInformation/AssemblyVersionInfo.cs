using System;

namespace AssemblyInformation
{
    /// <summary>
    /// This class provides access to company-, product- and version information. It is used for internal use.   
    /// </summary>
    internal static class AssemblyVersionInfo
    {
        /// <summary>
        /// Contains a string with the name of the company that is providing the product.
        /// </summary>
        internal const string Company = "Brimeto Inc.";

        /// <summary>
        /// Contains a string with the name of the product for which this version of the assembly is released.
        /// </summary>
        internal const string Product = "Brimeto Precision SDK";

        /// <summary>
        /// Contains a string with the copyright for the assembly
        /// </summary>
        internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";

        /// <summary>
        /// Contains a string with the full version of the assembly
        /// </summary>
        internal const string Version = "2020.1.116.21137";

        /// <summary>
        /// Contains a string with the full version of the file
        /// </summary>
        internal const string FileVersion = "2020.1.116.21137";
    }
}
