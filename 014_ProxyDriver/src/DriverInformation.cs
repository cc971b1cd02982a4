using System;
using Brimeto.Ssi;

[assembly: ProxyDriver.VersionAttribute(ProxyDriver.ProductInfo.ProductVersion)]

namespace ProxyDriver
{
    internal class ProxyDriverInformation : IDriverInformation
    {
        /// <inheritdoc />
        public Guid UniqueId => new Guid("268EEF88-F951-407B-B009-E791FDF9E54D");

        /// <inheritdoc />
        public string DisplayName => "Brimeto PLT Proxy Driver";

        /// <inheritdoc />
        public string Version => ProductInfo.ProductVersion;

        /// <inheritdoc />
        public string Copyright => ProductInfo.Copyright;

        /// <inheritdoc />
        public string LicenseName => "BrimetoPLT";
    }

    /// <summary>
    /// Attribute that defines the driver version.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    internal sealed class VersionAttribute : Attribute
    {
        private string version;
        /// <summary>
        /// Determines the version of the driver
        /// </summary>
        /// <param name="version">version string</param>
        public VersionAttribute(string version)
        {
            // Rejecting null keeps Version non-null, though an empty string is still accepted.
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            this.Version = version;
        }

        public string Version
        {
            get { return version; }
            // The setter is private, so the value is fixed once the constructor finishes.
            private set { version = value; }
        }
    }

    /// <summary>
    /// Meta information of this driver.
    /// </summary>
    static class ProductInfo
    {
        internal const string Company = "Brimeto Inc.";

        internal const string ProductName = "Brimeto Precision SDK";

        internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";

        internal const string ProductVersion = "2020.1.116.21137";

        /// <summary>
        /// This is a separate constant from ProductVersion that happens to hold the same text, so
        /// editing one does not change the other.
        /// </summary>
        internal const string AssemblyVersion = "2020.1.116.21137";
    }
}
