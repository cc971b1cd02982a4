namespace VisionShared
{
    /// <summary>
    /// Put all AssemblyInfo field we'd like to share here
    /// so we only have to update one lcoation.
    /// Note: We want to keep AssemblyInfo.cs as unique as possible
    /// so the majority of AssemblyInfo is still in AssemblyInfo.cs.
    /// Pull the const from AssemblyInfo.cs to avoid string duplication.
    /// </summary>
    static internal class Strings
    {
        /// Const strings to allow sharing of info in AssemblyInfo.cs
        internal const string Company = "Brimeto Inc.";
        internal const string Product = "Brimeto Precision SDK";
        internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";
        internal const string AssemblyVersion = "2022.0.385.25072";
        internal const string AssemblyFileVersion = "2022.0.385.25072";
        
    }
}
