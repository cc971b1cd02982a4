/// <summary>
/// The common assembly info class.
/// </summary>
internal static class CommonAssemblyInfo
{
    internal const string Company = "Brimeto Inc.";
    internal const string Product = "Brimeto Precision SDK";
    internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";
    internal const string Version = "2020.1.116.21137";
    internal const string FileVersion = "2020.1.116.21137";
}
