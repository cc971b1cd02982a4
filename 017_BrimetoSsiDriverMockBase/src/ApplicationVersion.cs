using System;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
internal class VersionAttribute : Attribute
{
    public VersionAttribute(string version)
    {
        // A null version is rejected here, so Version is never null once an instance exists.
        if (version == null)
        {
            throw new ArgumentNullException(nameof(version));
        }

        Version = version;
    }

    public string Version { get; private set; }
}

internal static class BuildInfo
{
    internal const string Company = "Brimeto Inc.";
    internal const string Product = "Brimeto Precision SDK";
    internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";
    internal const string ProductVersion = "2020.1.116.21137";
    internal const string FileVersion = "2020.1.116.21137";
}
