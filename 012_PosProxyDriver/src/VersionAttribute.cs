using System;

namespace PosProxyDriver
{
    /// <summary>
    /// An attribute to be applied to an assembly that is this driver.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    class VersionAttribute : System.Attribute
    {
        /// <summary>
        /// Create the attribute.
        /// </summary>
        /// <param name="version">the version information</param>
        public VersionAttribute(String version)
        {
            // A null version is rejected here, so Version is never null once the attribute is
            // constructed.
            if (version == null)
            {
                throw new System.ArgumentNullException("version");
            }

            // The private setter means the value set here cannot be changed later from outside
            // this class.
            Version = version;
        }

        /// <summary>
        /// the version information
        /// </summary>
        public string Version { get; private set; }
    }
}
