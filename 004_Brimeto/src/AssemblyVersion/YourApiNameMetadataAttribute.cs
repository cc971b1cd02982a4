/*
 * Assembly-level attribute carrying one version string. The constructor refuses null and stores
 * the value through a private setter, so TargetApiVersion cannot change after construction; an
 * empty string is still accepted.
 */
using System;

namespace AssemblyVersion
{
    /// <summary>
    /// Specifies which version of the API the assembly is using.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    internal class YourApiNameMetadataAttribute : Attribute
    {
        private string tagetApiVersion;
        public YourApiNameMetadataAttribute(string version)
        {
            if (version == null)
                throw new ArgumentNullException("version");

            TargetApiVersion = version;
        }

        public string TargetApiVersion
        {
            get
            {
                return tagetApiVersion;
            }
            private set
            {
                tagetApiVersion = value;
            }
        }
    }
}
