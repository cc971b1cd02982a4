// The maker's native libraries this managed stand-in replaces: Java.Lang.Runtime.LoadLibrary (the
// Android stand-in) counts them as loaded while this assembly is.
using System.Reflection;

[assembly: AssemblyMetadata("NativeLibraryStandIn", "CsdManagement")]
[assembly: AssemblyMetadata("NativeLibraryStandIn", "GeodeticX")]
[assembly: AssemblyMetadata("NativeLibraryStandIn", "CsdManagementCSWrapper")]
[assembly: AssemblyMetadata("NativeLibraryStandIn", "GeodeticXCSWrapper")]
