// Stand-in for Mono.Android's Android.OS: Bundle, Parcel and Binder (in-process only), Handler and Looper (the
// host's queue), Build and Environment (this machine, under the stand-in's data root).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Base = 1, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31
    }

    /// <summary>The device description; this host reports itself as a plain handset on the newest level it knows.</summary>
    public static class Build
    {
        public static string Manufacturer => "standin";
        public static string Model => "net10";
        public static string Brand => "standin";
        public static string Device => "standin";
        public static string Product => "standin";
        public static string Hardware => "standin";
        public static string Display => "standin";
        public static string Id => "standin";
        public const string Unknown = "unknown";
        public static string Serial => Unknown;
        public static string CpuAbi => SupportedAbis[0];
        public static string Host => System.Environment.MachineName;
        public static string[] SupportedAbis => new[] { System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant() };
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.S;
            public static string Release => "12";
            public static string Sdk => "31";
        }
    }

    /// <summary>The storage folders, each under the stand-in's data root (see <see cref="Android.App.AndroidHost"/>).</summary>
    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public static string ExternalStorageState => MediaMounted;
        public static Java.IO.File ExternalStorageDirectory => Android.App.AndroidHost.Folder("sdcard");
        public static Java.IO.File DataDirectory => Android.App.AndroidHost.Folder("data");
        public static Java.IO.File DownloadCacheDirectory => Android.App.AndroidHost.Folder("cache");
    }

    /// <summary>A key/value bundle held in memory.</summary>
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) foreach (var kv in other.values) values[kv.Key] = kv.Value; }
        public bool ContainsKey(string key) => values.ContainsKey(key);
        public bool IsEmpty => values.Count == 0;
        public int Size() => values.Count;
        public void Remove(string key) => values.Remove(key);
        public void Clear() => values.Clear();
        public void PutAll(Bundle b) { foreach (var kv in b.values) values[kv.Key] = kv.Value; }
        public Java.Lang.Object Get(string key) => values.TryGetValue(key, out var v) ? Java.Lang.Object.FromValue(v) : null;
        T Read<T>(string key, T def) => key != null && values.TryGetValue(key, out var v) && v is T t ? t : def;
        /// <summary>
        /// Keys go into a Dictionary, so a null key throws ArgumentNullException here. Android's
        /// Bundle accepts a null key.
        /// </summary>
        public void PutString(string key, string value) => values[key] = value;
        public string GetString(string key) => Read<string>(key, null);
        public string GetString(string key, string defaultValue) => Read(key, defaultValue);
        public void PutInt(string key, int value) => values[key] = value;
        public int GetInt(string key) => Read(key, 0);
        public int GetInt(string key, int defaultValue) => Read(key, defaultValue);
        public void PutLong(string key, long value) => values[key] = value;
        public long GetLong(string key) => Read(key, 0L);
        public long GetLong(string key, long defaultValue) => Read(key, defaultValue);
        public void PutDouble(string key, double value) => values[key] = value;
        public double GetDouble(string key) => Read(key, 0d);
        public double GetDouble(string key, double defaultValue) => Read(key, defaultValue);
        public void PutFloat(string key, float value) => values[key] = value;
        public float GetFloat(string key) => Read(key, 0f);
        public float GetFloat(string key, float defaultValue) => Read(key, defaultValue);
        public void PutBoolean(string key, bool value) => values[key] = value;
        public bool GetBoolean(string key) => Read(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Read(key, defaultValue);
        public void PutStringArray(string key, string[] value) => values[key] = value;
        public string[] GetStringArray(string key) => Read<string[]>(key, null);
        public void PutIntArray(string key, int[] value) => values[key] = value;
        public void PutDoubleArray(string key, double[] value) => values[key] = value;
        public void PutByteArray(string key, byte[] value) => values[key] = value;
        public void PutBundle(string key, Bundle value) => values[key] = value;
        public void PutParcelable(string key, IParcelable value) => values[key] = value;
        public Java.Lang.Object GetParcelable(string key) => Read<object>(key, null) as Java.Lang.Object;
        public void PutSerializable(string key, Java.IO.ISerializable value) => values[key] = value;
    }

    public interface IParcelable : IJavaObject
    {
        int DescribeContents();
        void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
    }

    public interface IParcelableCreator : IJavaObject
    {
        Java.Lang.Object CreateFromParcel(Parcel source);
        Java.Lang.Object[] NewArray(int size);
    }

    [Flags]
    public enum ParcelableWriteFlags { None = 0, ReturnValue = 1 }

    /// <summary>A parcel: values written in order and read back in the same order from the read position.</summary>
    public sealed class Parcel : Java.Lang.Object
    {
        readonly List<object> items = new List<object>();
        int position;
        public static Parcel Obtain() => new Parcel();
        public void Recycle() { items.Clear(); position = 0; }
        /// <summary>
        /// The position counts written values, not bytes. Byte offsets that are valid for a real
        /// Android Parcel do not line up with these positions.
        /// </summary>
        public void SetDataPosition(int pos) => position = pos;
        void Put(object v) { if (position < items.Count) items[position] = v; else items.Add(v); position++; }
        object Take() => position < items.Count ? items[position++] : null;
        public void WriteString(string v) => Put(v);
        public string ReadString() => Take() as string;
        public void WriteInt(int v) => Put(v);
        public int ReadInt() => Take() is int i ? i : 0;
        public double ReadDouble() => Take() is double d ? d : 0;
        public sbyte ReadByte() => Take() is sbyte b ? b : (sbyte)0;
        /// <summary>A list travels as its elements (in-process: the same objects come back).</summary>
        public void WriteList(System.Collections.IList list) => Put(list == null ? null : new System.Collections.ArrayList(list));
        public System.Collections.IList ReadArrayList(Java.Lang.ClassLoader loader) => Take() is System.Collections.ArrayList l ? new System.Collections.ArrayList(l) : null;
        public void WriteInterfaceToken(string descriptor) => Put(descriptor);
        public void EnforceInterface(string descriptor)
        {
            var token = Take() as string;
            if (token != descriptor) throw new Java.Lang.SecurityException("Binder invocation to an incorrect interface");
        }
        public void WriteNoException() => Put(null);
        public void ReadException() { if (Take() is System.Exception e) throw e; }
    }

    public interface IInterface : IJavaObject { IBinder AsBinder(); }

    public interface IBinder : IJavaObject
    {
        string InterfaceDescriptor { get; }
        IInterface QueryLocalInterface(string descriptor);
        bool Transact(int code, Parcel data, Parcel reply, [GeneratedEnum] TransactionFlags flags);
        bool IsBinderAlive { get; }
        bool PingBinder();
    }

    [Flags]
    public enum TransactionFlags { None = 0 }

    public static class BinderConsts
    {
        public const int InterfaceTransaction = 1598968902;
    }

    /// <summary>An in-process binder: Transact calls OnTransact directly, as for a local service.</summary>
    public class Binder : Java.Lang.Object, IBinder
    {
        IInterface owner; string descriptor;
        public Binder() { }
        public Binder(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public void AttachInterface(IInterface owner, string descriptor) { this.owner = owner; this.descriptor = descriptor; }
        public string InterfaceDescriptor => descriptor;
        public IInterface QueryLocalInterface(string descriptor) => descriptor == this.descriptor ? owner : null;
        public bool IsBinderAlive => true;
        public bool PingBinder() => true;
        public bool Transact(int code, Parcel data, Parcel reply, [GeneratedEnum] TransactionFlags flags)
        {
            data?.SetDataPosition(0);
            var r = OnTransact(code, data, reply, (int)flags);
            reply?.SetDataPosition(0);
            return r;
        }
        protected virtual bool OnTransact(int code, Parcel data, Parcel reply, [GeneratedEnum] int flags)
        {
            if (code == BinderConsts.InterfaceTransaction) { reply.WriteString(descriptor); return true; }
            return false;
        }
    }

    /// <summary>The host's single loop: every looper is the main looper and posts go to the host's queue.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        public static Looper MainLooper => main;
        /// <summary>The looper of the calling thread: the main looper on the host's loop thread, else none.</summary>
        public static Looper MyLooper() => Android.App.AndroidHost.OnLoopThread ? main : null;
        /// <summary>
        /// This stub does nothing, so a thread that calls Prepare still gets null from MyLooper
        /// unless it is the host's loop thread. Android gives that thread its own looper, and
        /// throws if it was already prepared.
        /// </summary>
        public static void Prepare() { }
        public static void Loop() => Android.App.AndroidHost.RunLoop();
    }

    public class Message : Java.Lang.Object
    {
        public int What { get; set; }
        public Java.Lang.Object Obj { get; set; }
        public Bundle Data { get; set; } = new Bundle();
        public Handler Target { get; set; }
        public static Message Obtain() => new Message();
        public static Message Obtain(Handler h, int what) => new Message { Target = h, What = what };
        public static Message Obtain(Handler h, int what, Java.Lang.Object obj) => new Message { Target = h, What = what, Obj = obj };
    }

    /// <summary>Posts work to the host's queue; the host runs it when it drains the queue.</summary>
    public class Handler : Java.Lang.Object
    {
        readonly Action<Message> callback;
        public Handler() { }
        /// <summary>
        /// The looper argument is ignored, and posts always go to the host's single queue. Android
        /// queues the work on the given looper's thread.
        /// </summary>
        public Handler(Looper looper) { }
        public Handler(Action<Message> handler) { callback = handler; }
        public Handler(Looper looper, Action<Message> handler) { callback = handler; }
        public Looper Looper => Looper.MainLooper;
        public bool Post(Action action) { Android.App.AndroidHost.Enqueue(this, action, 0); return true; }
        public bool Post(Java.Lang.IRunnable r) => Post(r.Run);
        public bool PostDelayed(Action action, long delayMillis) { Android.App.AndroidHost.Enqueue(this, action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => PostDelayed(r.Run, delayMillis);
    }

    /// <summary>The locale list; the default is the process's current culture.</summary>
    public class LocaleList : Java.Lang.Object
    {
        readonly Java.Util.Locale[] locales;
        public LocaleList(params Java.Util.Locale[] locales) { this.locales = locales; }
        public static LocaleList Default
        {
            get => new LocaleList(Java.Util.Locale.Default);
            set { if (value.Size() > 0) Java.Util.Locale.Default = value.Get(0); }
        }
        /// <summary>
        /// An out-of-range index throws IndexOutOfRangeException here. Android's LocaleList.get
        /// returns null for it.
        /// </summary>
        public Java.Util.Locale Get(int index) => locales[index];
        public int Size() => locales.Length;
        public bool IsEmpty => locales.Length == 0;
    }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        internal ParcelFileDescriptor(Java.IO.FileDescriptor fd) { FileDescriptor = fd; }
        public Java.IO.FileDescriptor FileDescriptor { get; }
        /// <summary>
        /// This stub closes nothing, and the descriptor stays as it was. Android's
        /// ParcelFileDescriptor.close releases the underlying file descriptor.
        /// </summary>
        public void Close() { }
    }
}

namespace Java.IO
{
    public interface ISerializable : Android.Runtime.IJavaObject { }
}
