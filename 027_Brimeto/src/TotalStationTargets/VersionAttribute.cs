/*
 * Class-only attribute holding one version string, at most once per class. Null is rejected at
 * construction, and the value cannot be changed afterwards.
 */
using System;

namespace TotalStationTargets
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal class VersionAttribute : Attribute
    {
        private string _version;

        public VersionAttribute(string version)
        {
            // Only null throws here, so an empty string is accepted.
            if (version == null)
                throw new ArgumentNullException("version");

            Version = version;
        }

        public string Version
        {
            get { return _version; }
            private set { _version = value; }
        }
    }
}
