/*
 * Lets C# code call a native video-streaming-update listener and also act as one, with native code
 * calling back into a C# subclass. The parameterless constructor creates an owned native object
 * and then connects it. Connecting takes a weak GC handle to this instance and stores it in a
 * static pointer-to-handle table only if a subclass overrides videoStreamigUpdate. It then passes
 * one shared static delegate to native code. When native code calls that delegate, the static
 * handler looks up the pointer, resolves the weak handle and calls the virtual method. Disposing
 * an owned instance removes its table entry before the native object is deleted.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Collections.Generic;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

public class IVideoStreamingUpdateListenerProxy : IDisposable {
  /// <summary>
  /// Callback signature: the first pointer is the key looked up in swigCPtr2Obj, and the second is
  /// the native event.
  /// </summary>
  public delegate void SwigDelegateIVideoStreamingUpdateListenerProxy_0(IntPtr intPtr, IntPtr arg0);

  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// The handle is weak, so the table does not keep the listener alive; the handler checks for a
  /// collected target.
  /// </summary>
  private GCHandle swigGCHandle;

  public IVideoStreamingUpdateListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IVideoStreamingUpdateListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IVideoStreamingUpdateListenerProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        // Unregistering first means the static handler no longer finds this object once its native
        // side is deleted.
        SwigDirectorDisconnect();
        NativeMethods.delete_IVideoStreamingUpdateListenerProxy(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Equality and the hash both use the native pointer, so two wrappers of one native object are
  /// equal. The hash keeps only the low 32 bits of the address.
  /// </summary>
  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IVideoStreamingUpdateListenerProxy)
      equal = (((IVideoStreamingUpdateListenerProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equal;
  }
  
  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// The base version forwards to the native method. A subclass override is what the static handler
  /// calls when native code fires the callback.
  /// </summary>
  public virtual void videoStreamigUpdate(VideoStreamingUpdateEventProxy arg0) {
    NativeMethods.IVideoStreamingUpdateListenerProxy_videoStreamigUpdate(swigCPtr, VideoStreamingUpdateEventProxy.getCPtr(arg0));
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public IVideoStreamingUpdateListenerProxy() : this(NativeMethods.new_IVideoStreamingUpdateListenerProxy(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    // Connecting runs after the pending-exception check, so a failed native construction throws
    // before anything is registered.
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    swigGCHandle = GCHandle.Alloc(this, GCHandleType.Weak);
    // Without an override the instance is not added to the table, so the static handler drops
    // callbacks meant for it.
    if (SwigDerivedClassHasMethod("videoStreamigUpdate", videoStreamigUpdateMethodTypes)) {
      lock (swigCPtr2Obj) {
        // Dictionary.Add throws if the same native pointer is already registered.
        swigCPtr2Obj.Add(swigCPtr.Handle, swigGCHandle);
      }
    }
    // The delegate is kept in a static field, so it stays reachable for as long as native code may
    // call it.
    NativeMethods.IVideoStreamingUpdateListenerProxy_director_connect(swigCPtr, videoStreamigUpdateSwigDelegate0);
  }

  private void SwigDirectorDisconnect() {
    lock (swigCPtr2Obj) {
      swigCPtr2Obj.Remove(swigCPtr.Handle);
    }
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // Searches public and non-public instance methods, inherited ones included, for an exact name
    // and parameter-type match; the first match found is used.
    MethodInfo[] methods = this.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
    MethodInfo methodInfo = null;
    foreach (MethodInfo m in methods) {
      if (m.Name != methodName)
        continue;
      ParameterInfo[] parameters = m.GetParameters();
      if (parameters == null || parameters.Length != methodTypes.Length)
        continue;
      bool match = true;
      for (int i = 0; i < parameters.Length; i++) {
        if (parameters[i].ParameterType != methodTypes[i]) {
          match = false;
          break;
        }
      }
      if (match) {
        methodInfo = m;
        break;
      }
    }
    // Only a match declared in a subclass counts; the caller relies on this to detect an
    // override.
    return methodInfo != null && methodInfo.DeclaringType.IsSubclassOf(typeof(IVideoStreamingUpdateListenerProxy));
  }

  private static void SwigDirectorvideoStreamigUpdate(IntPtr intPtr, IntPtr arg0) {
    lock (swigCPtr2Obj) {
      // Ignores a pointer that was never registered or already removed, and a collected listener;
      // the call runs under the table lock, blocking other callbacks.
      if (!swigCPtr2Obj.TryGetValue(intPtr, out GCHandle handle)) return;
      IVideoStreamingUpdateListenerProxy target = (IVideoStreamingUpdateListenerProxy)handle.Target;
      if (target == null) return;
      // The event pointer is wrapped without taking ownership of the native event.
      target.videoStreamigUpdate(new VideoStreamingUpdateEventProxy(arg0, false));
    }
  }

  private static SwigDelegateIVideoStreamingUpdateListenerProxy_0 videoStreamigUpdateSwigDelegate0 = new SwigDelegateIVideoStreamingUpdateListenerProxy_0(SwigDirectorvideoStreamigUpdate);
  private static Type[] videoStreamigUpdateMethodTypes = new Type[] { typeof(VideoStreamingUpdateEventProxy) };

  /// <summary>
  /// Shared by every listener instance and locked on every access; keys are native pointers and
  /// values are weak handles.
  /// </summary>
  private static Dictionary<IntPtr, GCHandle> swigCPtr2Obj = new Dictionary<IntPtr, GCHandle>();
}

}
