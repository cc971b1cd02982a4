/*
 * Declares an assembly-only attribute that carries a version string and rejects null at
 * construction, so any instance read back always has a non-null Version.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Brimeto.Ssi.DriverProxy.Common;

namespace App.Scanning
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    internal class VersionAttribute : Attribute
    {
        private string _version;

        public VersionAttribute(string version)
        {
            // An empty string is still accepted; only null is refused.
            if (version == null)
                throw new ArgumentNullException("version");

            Version = version;
        }

        public string Version { get => _version; private set => _version = value; }
    }
}
