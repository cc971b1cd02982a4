/*
 * Declares inside System.Reflection an internal attribute holding an assembly's file version
 * string; it applies once per assembly, and its constructor throws ArgumentNullException for a
 * null version.
 */
namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    internal class AssemblyFileVersionAttribute : Attribute
    {
        private string _version;

        public AssemblyFileVersionAttribute(string version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            Version = version;
        }

        public string Version
        {
            get { return _version; }
            private set { _version = value; }
        }
    }
}
