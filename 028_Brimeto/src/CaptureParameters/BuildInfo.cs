namespace CaptureParameters
{
    /// <summary>
    /// These are compile-time constants, so any assembly that uses them takes their values at build
    /// time.
    /// </summary>
    internal static class BuildInfo
    {
        internal const string CompanyName = "Brimeto Inc.";
        internal const string ProductName = "Brimeto Precision SDK";
        internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";
        internal const string FileVersion = "2020.1.116.21137";
        internal const string ProductVersion = "2020.1.116.21137";
    }
}
