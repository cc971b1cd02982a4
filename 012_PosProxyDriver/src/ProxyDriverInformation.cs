using System;

namespace PosProxyDriver
{
    /// <summary>
    /// The ProxyDriverInformation class returns names, IDs, and license information about the driver.
    /// </summary>
    internal class ProxyDriverInformation : Brimeto.Ssi.IDriverInformation
    {
        public Guid UniqueId
        {
            // Each read parses a new Guid, but from the same literal, so callers always get an
            // equal identifier.
            get { return new Guid("C723592E-BC88-4704-9358-8533C2F53B82"); }
        }

        public string DisplayName
        {
            get { return "EvroLor Proxy Driver"; }
        }

        public string Version
        {
            get { return BuildInfo.FileVersion; }
        }

        public string Copyright
        {
            get { return BuildInfo.Copyright; }
        }

        public string LicenseName
        {
            get { return "EvroLor"; }
        }
    }
}
