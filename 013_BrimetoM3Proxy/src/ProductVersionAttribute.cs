using System;

namespace BrimetoM3Proxy
{
    /// <summary>
    /// Records a product version on an assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    sealed class ProductVersionAttribute : Attribute
    {
        string _version;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="version">The product version.</param>
        public ProductVersionAttribute(string version)
        {
            // Null is rejected here so Version never returns null; an empty string is still
            // accepted as a version.
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            Version = version;
        }

        public string Version
        {
            get
            {
                return _version;
            }

            // The setter is private, so the value is fixed once the constructor has run.
            private set
            {
                _version = value;
            }
        }
    }
}
