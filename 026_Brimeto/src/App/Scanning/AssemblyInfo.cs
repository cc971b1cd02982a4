using global::System;

using global::System.Reflection;
using global::System.Runtime.CompilerServices;

using global::Brimeto.Ssi.DriverProxy.Common;

[assembly: AssemblyConfiguration("")]
[assembly: AssemblyProduct("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: AssemblyVersion("2020.1.116.21137")]
[assembly: AssemblyFileVersion("2020.1.116.21137")]

[assembly: Brimeto.Ssi.DriverProxy.Common.Version(Brimeto.BuildVersionNumbers.SSI)]
[assembly: Brimeto.Ssi.DriverProxy.Common.CompanyName(App.Scanning.AssemblyInfo.Company)]
[assembly: Brimeto.Ssi.DriverProxy.Common.ProductName(App.Scanning.AssemblyInfo.Product)]
[assembly: Brimeto.Ssi.DriverProxy.Common.Copyright(App.Scanning.AssemblyInfo.Copyright)]
namespace App.Scanning
{
	internal static class AssemblyInfo
	{
		internal const string Company = "Brimeto Inc.";
		internal const string Product = "Brimeto Precision SDK";
		internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";
		internal const string ProductVersion = "2020.1.116.21137";
		internal const string FileVersion = "2020.1.116.21137";
	}
}
