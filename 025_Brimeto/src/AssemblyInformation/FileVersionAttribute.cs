using System;

namespace AssemblyInformation
{
    /// <summary>
    /// Keeps track of the file version for internal use
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    internal class FileVersionAttribute : System.Attribute
    {
        /// <summary>
        /// Backing store for property
        /// </summary>
        private string fileVersion;

        /// <summary>
        /// Initializes a new instance of the FileVersionAttribute class
        /// </summary>
        /// <param name="version">version</param>
        public FileVersionAttribute(string version)
        {
            // A null version is rejected here, so Version is never null.
            if (version == null)
            {
                throw new System.ArgumentNullException("version");
            }
            this.Version = version;
        }

        /// <summary>
        /// Gets the Version property
        /// </summary>
        /// <value>Contains the version of the assembly</value>
        public string Version
        {
            get
            {
                return this.fileVersion;
            }
            private set
            {
                this.fileVersion = value;
            }
        }
    }
}
