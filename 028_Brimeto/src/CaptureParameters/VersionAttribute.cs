/*
 * Declares a version attribute that can be used once per class. A null version is rejected with
 * ArgumentNullException, while an empty string is accepted.
 */
using System;

namespace CaptureParameters
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal class VersionAttribute : Attribute
    {
        private string _version;

        public VersionAttribute(string version)
        {
            if (null == version) throw new ArgumentNullException("version");

            Version = version;
        }

        public string Version
        {
            get { return _version; }
            private set { _version = value; }
        }
    }
}
