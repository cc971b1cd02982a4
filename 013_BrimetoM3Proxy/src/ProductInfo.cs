/*
 * Shared product metadata constants, read by the proxy driver's information class.
 */
namespace BrimetoM3Proxy
{
    static class ProductInfo
    {
        internal const string Product = "Brimeto Precision SDK";
        internal const string CopyrightNotice = "Copyright (c) 2020, Brimeto Inc.";
        internal const string AssemblyVersion = "2020.1.116.21137";
        /// <summary>
        /// Aliases AssemblyVersion, so the two version strings cannot drift apart.
        /// </summary>
        internal const string FileVersion = AssemblyVersion;
        internal const string Company = "Brimeto Inc.";
    }
}
