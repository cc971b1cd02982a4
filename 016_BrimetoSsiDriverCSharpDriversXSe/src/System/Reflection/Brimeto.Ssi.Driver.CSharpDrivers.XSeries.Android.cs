namespace System.Reflection
{
    /// <summary>
    /// Holds the file version declared for the assembly.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Assembly, AllowMultiple = false)]
    internal class AssemblyFileVersionAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the attribute with the given version.
        /// </summary>
        /// <param name="version">The file version.</param>
        public AssemblyFileVersionAttribute(string version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            Version = version;
        }

        /// <summary>
        /// Retrieves the version passed to the constructor
        /// </summary>
        public string Version { get; private set; }
    }
}

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Android
{
    /// <summary>
    /// Static container class used to reference C#-Java resources defined in the Resources/*.* folder of the project
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public class Resource
    {
        static Resource()
        {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }

        public Resource()
        {
        }

        /// <summary>
        /// Static container class used to reference C#-Java string resources defined in the Resources/Values/Strings.xml file of the project. (Source file: Strings.xml)
        /// </summary>
        public class String
        {
            /// <summary>
            /// This int is a reference to a Java String resource.
            /// </summary>
            public static System.Int32 ApplicationName = 2130837506;
            /// <summary>
            /// This int is a reference to a Java String resource.
            /// </summary>
            public static System.Int32 Hello = 2130837505;
            /// <summary>
            /// This int is a reference to a Java String resource.
            /// </summary>
            public static System.Int32 app_name = 2130837504;
            /// <summary>
            /// This int is a reference to a Java String resource.
            /// </summary>
            public static System.Int32 hello = 2130837507;

            static String()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private String()
            {
            }
        }

        /// <summary>
        /// Static container class used to reference C#-Java attribute resources defined in the Resources/Values/Attributes.xml file of the project. (Source file: Attributes.xml)
        /// </summary>
        public class Attribute
        {
            static Attribute()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Attribute()
            {
            }
        }
    }
}
