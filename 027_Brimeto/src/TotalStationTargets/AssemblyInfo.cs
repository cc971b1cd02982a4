namespace TotalStationTargets
{
    internal static class AssemblyInfo
    {
        internal const string AssemblyCompany = "Brimeto Inc.";
        internal const string AssemblyProduct = "Brimeto Precision SDK";
        internal const string AssemblyCopyright = "Copyright (c) 2020, Brimeto Inc.";
        internal const string AssemblyVersion = "2020.1.116.21137";
        internal const string AssemblyFileVersion = "2020.1.116.21137";
    }
}
