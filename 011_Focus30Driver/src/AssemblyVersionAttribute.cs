/*
 * Declares an assembly-level attribute that holds one version string, rejects null when
 * constructed and exposes the value read-only.
 */
using System;

namespace Focus30Driver
{
    /// <summary>
    /// Because AllowMultiple is false, an assembly can carry this attribute at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    internal class AssemblyVersionAttribute : Attribute
    {
        string _driverVersion;

        public AssemblyVersionAttribute(string version)
        {
            if (null == version)
                throw new ArgumentNullException("version");

            Version = version;
        }

        public string Version
        {
            get { return _driverVersion; }
            private set { _driverVersion = value; }
        }

    }
}
