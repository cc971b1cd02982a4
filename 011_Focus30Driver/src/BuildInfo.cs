namespace Focus30Driver
{
    internal static class BuildInfo
    {
        internal const string Company = "Brimeto Inc.";
        internal const string Product = "Brimeto Precision SDK";
        internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";
        /// <summary>
        /// Version and FileVersion hold the same string; DriverInformation reads only FileVersion.
        /// </summary>
        internal const string Version = "2020.1.116.21137";
        internal const string FileVersion = "2020.1.116.21137";
    }
}
