// Stand-in for Mono.Android's Android.Content (+ .PM, .Res): Context, Intent and broadcasts,
// backed by the stand-in's host (AndroidHost): folders under its data root, resources read from its resource folder.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{

    /// <summary>
    /// Context hands out one shared set of services, resources, package manager and content
    /// resolver, and passes activity starts and broadcasts to AndroidHost; Intent keeps its extras
    /// in a Bundle and names this app's activities by Type.
    /// </summary>
    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, ClearTop = 0x04000000,
        ReorderToFront = 0x00020000, ClearTask = 0x00008000
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string CameraService = "camera";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string SensorService = "sensor";
        public const string TelephonyService = "phone";
        public const string UsbService = "usb";
        public const string WifiService = "wifi";

        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        /// <summary>The system services of a phone with no Bluetooth, USB, Wi-Fi or GPS device attached.</summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (services.TryGetValue(name, out var s)) return s;
                s = name switch
                {
                    ActivityService => new ActivityManager(),
                    ConnectivityService => new Android.Net.ConnectivityManager(),
                    LocationService => new Android.Locations.LocationManager(),
                    TelephonyService => new Android.Telephony.TelephonyManager(),
                    UsbService => new Android.Hardware.Usb.UsbManager(),
                    WifiService => new Android.Net.Wifi.WifiManager(),
                    SensorService => new Android.Hardware.SensorManager(),
                    CameraService => new Android.Hardware.Camera2.CameraManager(),
                    InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                    LayoutInflaterService => new Android.Views.LayoutInflater(this),
                    _ => null
                };
                if (s != null && name != LayoutInflaterService) services[name] = s;
                return s;
            }
        }

        public virtual Context ApplicationContext => AndroidHost.Application;
        public virtual Looper MainLooper => Looper.MainLooper;
        public virtual string PackageName => AndroidHost.PackageName;
        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.Instance;
        public virtual Android.Content.PM.PackageManager PackageManager => Android.Content.PM.PackageManager.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual Java.IO.File GetExternalFilesDir(string type) => AndroidHost.Folder(System.IO.Path.Combine("sdcard", "Android", "data", PackageName, "files", type ?? ""));
        public virtual string GetString(int resId) => Resources.GetString(resId);
        public virtual string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        public Java.Lang.ICharSequence GetText(int resId) => new Java.Lang.String(Resources.GetString(resId));
        /// <summary>
        /// Android throws when a context that is not an activity starts an activity without the
        /// NewTask flag; here no flag is checked and the host gets a null activity.
        /// </summary>
        public virtual void StartActivity(Intent intent) => AndroidHost.StartFrom(this as Activity, intent, -1);
        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));
        /// <summary>
        /// Always returns null, unlike Android, which returns the current sticky intent, such as
        /// the battery state, when one matches the filter.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { AndroidHost.Register(receiver, filter); return null; }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => AndroidHost.Unregister(receiver);
        public virtual void SendBroadcast(Intent intent) => AndroidHost.SendBroadcast(intent);
        /// <summary>
        /// Every permission reads as granted, while Android reports denied for one the app was not
        /// granted.
        /// </summary>
        public virtual Android.Content.PM.Permission CheckSelfPermission(string permission) => Android.Content.PM.Permission.Granted;
        /// <summary>
        /// Android never gives a null theme here.
        /// </summary>
        public virtual Android.Content.Res.Resources.Theme Theme => null;
        public virtual Android.Content.PM.ApplicationInfo ApplicationInfo => new Android.Content.PM.ApplicationInfo();
        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => new Android.Content.Res.TypedArray(attrs?.Length ?? 0);
        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => ObtainStyledAttributes(set, attrs);
        /// <summary>The same context with the configuration applied (the host has one resource set).</summary>
        public virtual Context CreateConfigurationContext(Android.Content.Res.Configuration config) { Resources.UpdateConfiguration(config, null); return this; }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
        public ContextWrapper(IntPtr handle, JniHandleOwnership transfer) { }
        public Context BaseContext { get; }
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject { void OnClick(IDialogInterface dialog, int which); }
    public interface IDialogInterfaceOnDismissListener : IJavaObject { void OnDismiss(IDialogInterface dialog); }
    public interface IDialogInterfaceOnCancelListener : IJavaObject { void OnCancel(IDialogInterface dialog); }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public ComponentName(Context pkg, Type cls) { PackageName = pkg?.PackageName; ClassName = cls.FullName; }
        public string PackageName { get; }
        public string ClassName { get; }
    }

    /// <summary>An intent: its action, data, extras and (for this app's activities) the activity type to create.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocumentTree = "android.intent.action.OPEN_DOCUMENT_TREE";
        public const string ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT";
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
        public const string ActionMediaMounted = "android.intent.action.MEDIA_MOUNTED";
        public const string ActionMediaChecking = "android.intent.action.MEDIA_CHECKING";
        public const string ActionMediaEject = "android.intent.action.MEDIA_EJECT";
        public const string ActionMediaRemoved = "android.intent.action.MEDIA_REMOVED";
        public const string ActionLocaleChanged = "android.intent.action.LOCALE_CHANGED";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        readonly Bundle extras = new Bundle();
        readonly List<string> categories = new List<string>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }
        public Intent(Intent other)
        {
            // Categories are not copied, unlike Android's copy constructor.
            Action = other.Action; Data = other.Data; Flags = other.Flags; ComponentType = other.ComponentType; Type = other.Type;
            extras.PutAll(other.extras);
        }

        /// <summary>The activity or service class this intent names, when it names one of the app's.</summary>
        public Type ComponentType { get; set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component => ComponentType == null ? null : new ComponentName(AndroidHost.PackageName, ComponentType.FullName);
        public Bundle Extras => extras.IsEmpty ? null : extras;

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddCategory(string category) { categories.Add(category); return this; }

        public Intent PutExtra(string name, string value) { extras.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { extras.PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { extras.PutLong(name, value); return this; }
        public Intent PutExtra(string name, bool value) { extras.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, double value) { extras.PutDouble(name, value); return this; }
        public Intent PutExtra(string name, float value) { extras.PutFloat(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { extras.PutStringArray(name, value); return this; }
        public Intent PutExtra(string name, int[] value) { extras.PutIntArray(name, value); return this; }
        public Intent PutExtra(string name, double[] value) { extras.PutDoubleArray(name, value); return this; }
        public Intent PutExtra(string name, byte[] value) { extras.PutByteArray(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { extras.PutBundle(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { extras.PutParcelable(name, value); return this; }
        public Intent PutExtra(string name, Java.IO.ISerializable value) { extras.PutSerializable(name, value); return this; }
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) { extras.values[name] = value; return this; }
        public string GetStringExtra(string name) => extras.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => extras.GetInt(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras.GetBoolean(name, defaultValue);
        public Java.Lang.Object GetParcelableExtra(string name) => extras.GetParcelable(name);
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { actions.Add(action); }
        public void AddAction(string action) => actions.Add(action);
        /// <summary>
        /// The scheme is dropped, so a filter matches on its actions alone; in Android a filter
        /// with a data scheme rejects intents whose data does not match it.
        /// </summary>
        public void AddDataScheme(string scheme) { }
        public bool HasAction(string action) => actions.Contains(action);
        public int Priority { get; set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }
        protected BroadcastReceiver(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public string Permission { get; set; }
    }

    public class ClipData : Java.Lang.Object
    {
        ClipData(string label, string text) { Label = label; Text = text; }
        public string Label { get; }
        public string Text { get; }
        public static ClipData NewPlainText(string label, string text) => new ClipData(label, text);
    }

    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
        /// <summary>
        /// Always null, where Android gives the MIME type of a content uri.
        /// </summary>
        public string GetType(Android.Net.Uri uri) => null;
        /// <summary>Opens a file:// uri (content providers do not exist on this host: other uris are not found).</summary>
        public Android.OS.ParcelFileDescriptor OpenFileDescriptor(Android.Net.Uri uri, string mode) =>
            uri.Scheme == "file" ? new Android.OS.ParcelFileDescriptor(new Java.IO.FileDescriptor(uri.Path)) : throw new Java.IO.FileNotFoundException("No content provider: " + uri);
    }



}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0 }

    [Flags]
    public enum ConfigChanges
    {
        Locale = 4, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256,
        ScreenSize = 1024, SmallestScreenSize = 2048, Density = 4096, LayoutDirection = 8192, FontScale = 1073741824
    }

    public enum ScreenOrientation
    {
        Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Sensor = 4, SensorPortrait = 7, Locked = 14
    }


    [Flags]
    public enum PackageInfoFlags { Activities = 1, MetaData = 128 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        public ApplicationInfo ApplicationInfo { get; set; } = new ApplicationInfo();
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName => AndroidHost.PackageName;
        public string NativeLibraryDir => AppContext.BaseDirectory;
        public Android.OS.Bundle MetaData { get; } = new Android.OS.Bundle();
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public class NameNotFoundException : Java.Lang.Exception { public NameNotFoundException(string name) : base(name) { } }

        /// <summary>This app's version is the entry assembly's version.</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Any other package is reported missing, though Android finds every installed package.
            if (packageName != AndroidHost.PackageName) throw new NameNotFoundException(packageName);
            var asm = System.Reflection.Assembly.GetEntryAssembly() ?? typeof(PackageManager).Assembly;
            var v = asm.GetName().Version ?? new Version(1, 0);
            // Android reads these from the manifest; here version 2.3.4 gives code 2*10000 + 3*100
            // + 4 = 20304, and an absent build number counts as 0.
            return new PackageInfo { PackageName = packageName, VersionName = v.ToString(), VersionCode = Math.Max(1, v.Major * 10000 + v.Minor * 100 + Math.Max(0, v.Build)) };
        }
        public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (PackageInfoFlags)flags);
        /// <summary>
        /// The package name and flags are ignored and each call gives a new object.
        /// </summary>
        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags) => new ApplicationInfo();
        /// <summary>The app's label: the entry assembly's product name, else its name.</summary>
        public string GetApplicationLabel(ApplicationInfo info)
        {
            var asm = System.Reflection.Assembly.GetEntryAssembly();
            var product = asm == null ? null : (System.Reflection.AssemblyProductAttribute)Attribute.GetCustomAttribute(asm, typeof(System.Reflection.AssemblyProductAttribute));
            return product?.Product ?? asm?.GetName().Name ?? AndroidHost.PackageName;
        }
    }
}
