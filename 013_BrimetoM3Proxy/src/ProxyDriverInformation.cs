using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Brimeto.Ssi;

[assembly: CLSCompliant(true)]
[assembly: ComVisible(false)]

namespace BrimetoM3Proxy
{
    sealed class ProxyDriverInformation : IDriverInformation
    {
        public Guid UniqueId
        {
            get
            {
                // Parsed from the same literal on every get, so the identifier stays constant.
                return new Guid("4D1F58E5-40D7-412D-A522-BDC80C26975D");
            }
        }

        public string DisplayName
        {
            get
            {
                return "Brimeto M3 Proxy Driver";
            }
        }

        public string Version
        {
            get
            {
                return ProductInfo.AssemblyVersion;
            }
        }

        public string Copyright
        {
            get
            {
                return ProductInfo.CopyrightNotice;
            }
        }

        public string LicenseName
        {
            get
            {
                return "BrimetoM3";
            }
        }
    }
}
