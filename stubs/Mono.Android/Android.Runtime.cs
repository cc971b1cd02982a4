// Stand-in for Mono.Android's Android.Runtime: the Java bridge markers (handles, enum markers, register attributes).
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable { IntPtr Handle { get; } }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1 }

    [AttributeUsage(AttributeTargets.All)]
    public class GeneratedEnumAttribute : Attribute { }

    /// <summary>Resource ids are fixed constants here; nothing needs updating.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }

    public struct JValue
    {
        public JValue(int v) { Value = v; }
        public JValue(IntPtr v) { Value = v; }
        public object Value { get; }
    }

    /// <summary>No Java VM is present: handles are plain values and nothing is called through JNI.</summary>
    public static class JNIEnv
    {
        public static IntPtr GetMethodID(IntPtr cls, string name, string sig) => IntPtr.Zero;
        public static IntPtr Handle => IntPtr.Zero;
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => IntPtr.Zero;
    }

    /// <summary>Uncaught Java exceptions are raised here on Android; no Java VM runs on this host, so none is.</summary>
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class Extensions
    {
        public static T JavaCast<T>(this IJavaObject instance) where T : class => instance as T;
    }
}
