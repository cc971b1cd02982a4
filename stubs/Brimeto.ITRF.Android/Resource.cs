// Stand-in for the Android resource class of the maker's Brimeto.ITRF.Android library: only the ids that the
// app's Resource designer (002_AppDroid/src/Resource.Designer.cs) sets when it updates library ids.
namespace Brimeto.ITRF.Android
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
