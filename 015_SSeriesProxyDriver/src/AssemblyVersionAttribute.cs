using System;

namespace SSeriesProxyDriver
{
    /// <summary>
    /// Attribute that is used to provide version information for a type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    class AssemblyVersionAttribute : Attribute
    {
        /// <summary>
        /// Holds the private field value for the Version property.
        /// </summary>
        private string m_Version;

        /// <summary>
        /// Initializes a new instance of the AssemblyVersionAttribute class with the specified version.
        /// </summary>
        /// <param name="version">The version string.</param>
        public AssemblyVersionAttribute(string version)
        {
            // A null version is rejected here, so Version is never null on any constructed
            // attribute.
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            this.Version = version;
        }

        /// <summary>
        /// The version string.
        /// </summary>
        public string Version
        {
            get
            {
                return this.m_Version;
            }

            // The setter is private, so the version is fixed once the constructor runs. The
            // attribute allows one use per class.
            private set
            {
                this.m_Version = value;
            }
        }
    }
}
