/*
 * Declares an attribute that can be applied at most once per assembly and stores the file-version
 * string passed to its constructor.
 */
using System;

namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    internal class AssemblyFileVersionAttribute : Attribute
    {
        public AssemblyFileVersionAttribute(string version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            this.Version = version;
        }

        /// <summary>
        /// Only the constructor sets this, so it is never null.
        /// </summary>
        public string Version { get; private set; }
    }
}
