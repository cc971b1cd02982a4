// Stand-in for Android's media scanner: there is no media index on this host, so a scan request has nothing to update.
namespace Android.Media
{
    using Android.Content;

    public class MediaScannerConnection : Java.Lang.Object
    {
        public static void ScanFile(Context context, string[] paths, string[] mimeTypes, Java.Lang.Object callback) { }
    }
}

// The battery broadcast's extras and status values, as Android names and numbers them.
namespace Android.OS
{
    public class BatteryManager : Java.Lang.Object
    {
        public const string ExtraStatus = "status";
        public const string ExtraLevel = "level";
        public const string ExtraScale = "scale";
    }

    public enum BatteryStatus { Unknown = 1, Charging = 2, Full = 5 }
}
