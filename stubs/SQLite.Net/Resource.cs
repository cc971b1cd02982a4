// Stand-in for the Android resource classes of SQLite.Net.Platform.XamarinAndroid(N): only the ids that the
// app's Resource designer (002_AppDroid/src/Resource.Designer.cs) sets when it updates library ids.
namespace SQLite.Net.Platform.XamarinAndroid
{
    public class Resource
    {
        public class String
        {
            public static int ApplicationName;
            public static int Hello;
        }
    }
}

namespace SQLite.Net.Platform.XamarinAndroidN
{
    public class Resource
    {
        public class String
        {
            public static int ApplicationName;
            public static int Hello;
        }
    }
}
