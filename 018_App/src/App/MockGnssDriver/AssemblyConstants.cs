namespace App.MockGnssDriver
{
    using System;

    /// <summary>
    /// AllowMultiple is false, so an assembly can carry at most one of these.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    internal class VersionAttribute : Attribute
    {
        public VersionAttribute(string version)
        {
            // A null version is rejected here, so Version is never null once constructed.
            if (version == null)
                throw new ArgumentNullException(nameof(version));

            Version = version;
        }

        public string Version { get; private set; }
    }

    internal static class BuildInfo
    {
        internal const string Company = "Brimeto Inc.";
        internal const string ProductName = "Brimeto Precision SDK";
        internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";
        internal const string ProductVersion = "2020.1.116.21137";
        /// <summary>
        /// Arithmetic holds the same string as ProductVersion.
        /// </summary>
        internal const string Arithmetic = "2020.1.116.21137";
    }
}
