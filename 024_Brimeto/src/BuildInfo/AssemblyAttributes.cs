using System;

namespace BuildInfo
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    internal class VersionAttribute : Attribute
    {
        private string version;

        public VersionAttribute(string version)
        {
            // A null version is rejected with ArgumentNullException, but an empty string is
            // accepted.
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            this.version = version;
        }

        public string Version
        {
            get
            {
                return this.version;
            }
            // The setter is private, so only the constructor sets the value.
            private set
            {
                this.version = value;
            }
        }
    }

    internal static class AssemblyConstants
    {
        internal const string Description = "Brimeto Precision SDK";

        internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";

        internal const string Company = "Brimeto Inc.";

        internal const string FileVersion = "2020.1.116.21137";

        internal const string InformationalVersion = "2020.1.116.21137";
    }
}
