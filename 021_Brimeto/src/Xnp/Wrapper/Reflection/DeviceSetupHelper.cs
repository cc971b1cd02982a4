using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;
#if DEVICE
#else
using System.Xml.Serialization;
#endif

namespace Brimeto.Xnp.Wrapper.Reflection
{
    #region [Class: DeviceSetupHelper]
    internal static class DeviceSetupHelper
    {
        private static List<string> AssemblySearchPatterns { get; set; } = new List<string>();
        public static bool LoadDefaultAssemblies { get; set; } = false;

        public static TypeCollection ValueTypes { get; private set; } = new TypeCollection(nameof(ValueTypes));

        public static FunctionMap RequestFunctions { get; private set; } = new FunctionMap();
        public static FunctionMap ResponseFunctions { get; private set; } = new FunctionMap();
        public static FunctionMap DeviceEventFunctions { get; private set; } = new FunctionMap();
        public static FunctionMap ClientEventFunctions { get; private set; } = new FunctionMap();

        public static TraceChannelMap TraceChannels { get; private set; } = new TraceChannelMap();

        public static VariableMap Variables { get; private set; } = new VariableMap();

        public static List<Type> DeviceTypeEnumTypes { get; private set; } = new List<Type>();
        public static List<Type> CapabilityIdEnumTypes { get; private set; } = new List<Type>();

        public static List<Type> EnumTypes { get; private set; } = new List<Type>();

        public static List<string> AdditionalAssemblySearchPatterns { get; private set; } = new List<string>();

        public static List<string> AdditionalAssemblyPaths { get; private set; } = new List<string>();
        
        public static List<Assembly> LoadedAssemblies { get; private set; } = new List<Assembly>();

        /// <summary>
        /// Clears all cached data and loads the local assemblies again.
        /// </summary>
        public static void Reload()
        {
            Clear();
            LoadLocalAssemblies();
        }

        /// <summary>
        /// Loads the specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        public static void Load(Assembly assembly)
        {
            LoadAssembly(assembly);
        }

        public static string GetDeviceName( int deviceType )
        {
            return String.Empty;
        }

        public static CapabilityIdDescriptor GetCapabilityDescriptor( int capabilityId )
        {
            return new CapabilityIdDescriptor( capabilityId, String.Empty, String.Empty );
        }

        #region [Class: CapabilityIdDescriptor]
        internal class CapabilityIdDescriptor
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }

            public CapabilityIdDescriptor( int id, string name, string description )
            {
                this.Id = id;
                this.Name = name;
                this.Description = description;
            }
        }
        #endregion

        public static void LoadAssembly(Assembly assembly)
        {
            // do nothing if the assembly is already loaded
            if (LoadedAssemblies.Contains(assembly)) return;

            // add potential types
            LoadValueTypes(assembly);

            // add potential functions
            LoadResponseFunctionAssembly(assembly);

            // add potential enums
            LoadEnums(assembly);

            // add possible trace categories
            LoadTraceCatagories(assembly);


            // add the required variables from VariableType class(es)
            LoadVariables(assembly);

            // save a reference to the assembly in our cache
            LoadedAssemblies.Add(assembly);
        }

        /// <summary>
        /// Helper function to generate list of potential path.
        /// </summary>
        /// <returns></returns>
        internal static DirectoryInfo[] GetAvaliblePaths()
        {
            List<DirectoryInfo> dirList = new List<DirectoryInfo>();
#if(ANDROID || XAMARIN)
            var callingDir = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
            Console.WriteLine("EXECUTING PATH:  "+callingDir);
            var exeDir = System.IO.Path.GetDirectoryName((callingDir).Substring("file://".Length));
         
            if (callingDir.StartsWith("file:///"))
            {
                exeDir = System.IO.Path.GetDirectoryName((callingDir).Substring("file:///".Length));
            }

            if (exeDir != null)
            {
                dirList.Add(new DirectoryInfo(exeDir));
            }

            string filename = System.Reflection.Assembly.GetCallingAssembly().GetName().CodeBase;
            
            var dirPath = System.IO.Path.GetDirectoryName((filename).Substring("file://".Length));
            Console.WriteLine("Calling dir1:  " + dirPath);
            if (callingDir.StartsWith("file:///"))
            {
                dirPath = System.IO.Path.GetDirectoryName((filename).Substring("file:///".Length));
            }
            if (dirPath != null)
            {
                dirList.Add(new DirectoryInfo(dirPath));
            }
                        
#elif(DEVICE)
            var callingDir = System.IO.Directory.GetCurrentDirectory().ToString();
            Console.WriteLine("Calling dir2:  "+callingDir);
#else
            var callingDir = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
            Console.WriteLine("EXECUTING PATH:  "+callingDir);
            var exeDir = System.IO.Path.GetDirectoryName((callingDir).Substring("file://".Length));
         
            if (callingDir.StartsWith("file:///"))
            {
                exeDir = System.IO.Path.GetDirectoryName((callingDir).Substring("file:///".Length));
            }

            if (exeDir != null)
            {
                dirList.Add(new DirectoryInfo(exeDir));
            }

            string filename = System.Reflection.Assembly.GetCallingAssembly().GetName().CodeBase;
            
            var dirPath = System.IO.Path.GetDirectoryName((filename).Substring("file://".Length));
            Console.WriteLine("Calling dir3:  " + dirPath);
            if (callingDir.StartsWith("file:///"))
            {
                dirPath = System.IO.Path.GetDirectoryName((filename).Substring("file:///".Length));
            }
            if (dirPath != null)
            {
                dirList.Add(new DirectoryInfo(dirPath));
            }
#endif
            dirList.Add(new DirectoryInfo(System.IO.Directory.GetCurrentDirectory()));
            if (AdditionalAssemblyPaths != null && AdditionalAssemblyPaths.Count > 0)
            {
                foreach (var p in AdditionalAssemblyPaths)
                {
                    dirList.Add(new DirectoryInfo(p));
                }
            }
            return dirList.ToArray();
        }

        internal static void GetProtocolAssemblies(DirectoryInfo[] paths, ref List<Assembly> assemblies, string searchPattern, List<VersionTagAttribute> assemblyVersions)
        {
            if (paths == null || paths.Length <= 0)
            {
                return;
            }

            // load all files in assembly in all path using given search pattern
            foreach (DirectoryInfo pathInfo in paths)
            {
                try
                {
                    FileInfo[] files = pathInfo.GetFiles(searchPattern, SearchOption.AllDirectories);
                    if (files.Length > 0)
                    {
                        foreach (FileInfo fileInfo in files)
                        {
                            Assembly asm;
                            try
                            {
                                asm = Assembly.LoadFrom(fileInfo.FullName);
                            }
                            catch
                            {
                                continue;
                            }

                            if (asm != null)
                            {
                                // only test for assembly version tag if user define it
                                if (assemblyVersions != null && assemblyVersions.Count > 0)
                                {
                                    // retrieves the VersionTag attribute(s) from the assembly
                                    var versionTagAttributes = (VersionTagAttribute[])asm.GetCustomAttributes(typeof(VersionTagAttribute), false);

                                    // is a valid protocol assembly if there is exactly one version
                                    // tag AND, if at least one of the version tags from the asm
                                    // matches at least one of the version tags from the driver
                                    if (versionTagAttributes.Length != 1) continue;

                                    var matchWith = versionTagAttributes[0];
                                    if (!assemblyVersions.Where(x => x.Tag == matchWith.Tag && x.Number == matchWith.Number).Any()) continue;
                                }

                                if (!assemblies.Contains(asm))
                                    assemblies.Add(asm);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // do nothing
                }
            }
        }

        private static void LoadLocalAssemblies()
        {
        }

        #region [Methods]
        private static void Clear()
        {
            LoadedAssemblies.Clear();

            ValueTypes.Clear();

            TraceChannels.Clear();

            RequestFunctions.Clear();
            ResponseFunctions.Clear();
            DeviceEventFunctions.Clear();
            ClientEventFunctions.Clear();

            Variables.Clear();

            EnumTypes.Clear();
            DeviceTypeEnumTypes.Clear();
            CapabilityIdEnumTypes.Clear();

            AssemblySearchPatterns.Clear();
        }

        /// <summary>
        /// Loads the value types of the given assembly into the class-wide value type cache.
        /// </summary>
        private static void LoadValueTypes(Assembly assembly)
        {
            LoadValueTypes(assembly, ValueTypes);
        }

        /// <summary>
        /// This method looks for data classes derived from DeviceValueType in the given assembly, and
        /// adds an instance of each class found to the given type collection.
        /// </summary>
        private static void LoadValueTypes(Assembly assembly, TypeCollection typeCollection)
        {
            var src = assembly.GetTypes();
            for (int i = 0; i < src.Length; i++)
            {
                if (System.Linq.Enumerable.ToArray(src[i].GetTypeInfo().GetCustomAttributes(typeof(DataAttribute), false)).Length <= 0 ||
                    !src[i].GetTypeInfo().IsSubclassOf(typeof(DeviceValueType)))
                {
                    continue;
                }
                DeviceValueType creative = (DeviceValueType)Activator.CreateInstance(src[i]);
                typeCollection.Add(creative);
            }
        }

        /// <summary>
        /// This method looks for protocol interface attributes in a given assembly. For each protocol interface it finds, it
        /// creates the request, response and event functions of that interface and saves them in the class-wide function caches.
        /// </summary>
        private static void LoadResponseFunctionAssembly( Assembly assembly )
        {
            foreach( var attr in assembly.GetCustomAttributes() )
            {
                var interfaceAttribute = attr as ProtocolInterfaceAttribute;
                if( interfaceAttribute == null ) continue;

                var id = (byte)interfaceAttribute.Id;
                LoadFunctions<ResponseAttribute>( assembly, id, ResponseFunctions );
                LoadFunctions<RequestAttribute>( assembly, id, RequestFunctions );
                LoadFunctions<DeviceEventAttribute>( assembly, id, DeviceEventFunctions );
                LoadFunctions<ClientEventAttribute>( assembly, id, ClientEventFunctions );
            }
        }

        private static void LoadFunctions<T>( Assembly assembly, int inferfaceId, FunctionMap functionMap )
        {
            foreach( var src in assembly.GetTypes() )
            {
                if( System.Linq.Enumerable.ToArray( src.GetTypeInfo().GetCustomAttributes( typeof( T ), false ) ).Length <= 0 ||
                    !src.GetTypeInfo().IsSubclassOf( typeof( DeviceFuncBase ) ) )
                {
                    continue;
                }

                var creative = (DeviceFuncBase)Activator.CreateInstance( src );
                UInt32 key = FunctionMap.GetKey( (byte)creative.Func_InterfaceId, (byte)creative.Func_Id );
                if( creative.Func_InterfaceId == inferfaceId && !functionMap.ContainsKey( key ) )
                {
                    functionMap.Add( key, creative );
                }
            }
        }

        /// <summary>
        /// This method looks for trace attributes in the assemblies. For each trace attribute it finds, it
        /// updates the trace channel information.
        /// </summary>
        private static void LoadTraceCatagories(Assembly assembly)
        {
            // load the enum of trace channel class
            foreach (Type src in assembly.GetTypes())
            {
                if (!src.Name.Equals("TraceChannel") || !src.GetTypeInfo().IsEnum)
                    continue;

                string description = "No Description";

                // get the name:value of each trace channel and add it to TraceChannels
                FieldInfo[] fieldInfos = src.GetFields();

                // loop over each member of the enum. The member names will be a string,
                // and their value will be an integer representing the bit.
                for (int i = 0; i < fieldInfos.Length; i++)
                {
                    FieldInfo pi = fieldInfos[i];
                    if (pi.Name == "value__")
                        continue;

                    // assume these will never be negative.
                    int value = System.Convert.ToInt32(pi.GetValue(null));
                    string name = pi.Name; // name of this member
                    uint longValue = (uint)value;

                    // Apparently we don't create two channels with the same bit value
                    if (!TraceChannels.ContainsKey(longValue))
                    {
                        var traceChannelInfo = new TraceChannelInfo(name, description);
                        TraceChannels.Add(longValue, traceChannelInfo);
                    }
                }
            }
        }

        private static void LoadVariables(Assembly assembly)
        {
            // load the Variable classes
            foreach (Type src in assembly.GetTypes())
            {
                // Is this type derived from VariableType?
                if (src.GetTypeInfo().BaseType != typeof(VariableType))
                    continue;

                // OK, create an instance (yes, this is necessary)
                Object o = Activator.CreateInstance( src );

                // It had better be of type VariableType...
                if( !(o is VariableType) )
                    continue;

                var v = o as VariableType;

                // Put it in our variable list
                if( Variables.ContainsKey( v.Variable_Id ) )
                {
                    continue;
                }

                Variables.Add( v.Variable_Id, v );
            }
        }

        /// <summary>
        /// This method looks for enums in the protocol files. For each enum it finds, it
        /// adds the information to Enums.
        /// </summary>
        private static void LoadEnums(Assembly assembly)
        {
            // load the enum
            foreach (Type src in assembly.GetTypes())
            {
                if (!src.GetTypeInfo().IsEnum)
                    continue;

                // add type to EnumTypes
                EnumTypes.Add(src);

                if (src.Name.Equals("DeviceType"))
                    DeviceTypeEnumTypes.Add(src);

                if (src.Name.Equals("CapabilityId"))
                    CapabilityIdEnumTypes.Add(src);
            }
        }
        #endregion
    }
    #endregion
}
