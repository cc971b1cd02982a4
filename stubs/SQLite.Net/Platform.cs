// Stand-in for the platform parts of SQLite.Net-PCL (SQLite.Net.Interop, SQLite.Net.Platform.XamarinAndroidN),
// which NuGet does not serve. The native SQLite comes from sqlite-net-pcl's SQLitePCLRaw bundle on every
// platform, so the platform object carries nothing.
using System;

namespace SQLite.Net.Interop
{
    /// <summary>Open flags, with SQLite's own values.</summary>
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 0x1,
        ReadWrite = 0x2,
        Create = 0x4,
        FullMutex = 0x10000,
        PrivateCache = 0x40000
    }

    /// <summary>The platform handed to SQLiteConnection.</summary>
    public interface ISQLitePlatform
    {
    }
}

namespace SQLite.Net.Platform.XamarinAndroid
{
    using SQLite.Net.Interop;

    /// <summary>The Android platform (API 24 and later) handed to SQLiteConnection.</summary>
    public class SQLitePlatformAndroidN : ISQLitePlatform
    {
    }
}
