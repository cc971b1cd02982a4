#region Using directives

using System;
using System.Runtime.InteropServices;

#endregion

[assembly: CLSCompliant(false)]

#if PORTABLE
#else
// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("D8424D0A-51CB-409a-A0F4-E2DFBB5185D6")]
#endif

internal static class CommonAssemblyInfo
{
    internal const string Company = @"Brimeto Inc.";
    internal const string Product = @"Brimeto Precision SDK";
    internal const string Copyright = @"Copyright (c) 2020, Brimeto Inc.";
    internal const string Version = @"2020.1.116.21137";
    internal const string FileVersion = @"2020.1.116.21137";
}
