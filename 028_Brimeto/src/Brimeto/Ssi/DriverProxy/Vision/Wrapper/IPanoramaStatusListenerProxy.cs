/*
 * Wraps a native panorama status listener so managed code can call it and also receive its
 * callbacks. The parameterless constructor creates the native object and connects a director: one
 * static delegate is handed to native code, and if a derived class overrides
 * onPanoramaStatusChange, the native pointer is mapped to a GC handle in a static dictionary.
 * Native callbacks enter through swigDirectorPanoramaStatusChange, look the pointer up in that
 * dictionary and call the override. Dispose disconnects the director before it deletes the native
 * object, because removal is keyed by the handle it then clears.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

/**
* This defines the interface to which all callback objects to receive panorama status update events must conform.
*/
using global::System;
using global::System.Runtime.InteropServices;
using global::CaptureParameters;

public partial class IPanoramaStatusListenerProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// When cMemoryOwn is true, Dispose deletes the native object. This overload connects no
  /// director, so no callbacks reach an instance built with it.
  /// </summary>
  public IPanoramaStatusListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null proxy yields a zero handle, so native calls receive a null pointer.
  /// </summary>
  public static HandleRef getCPtr(IPanoramaStatusListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPanoramaStatusListenerProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Clearing the flag first means a second Dispose, including the one from the finalizer,
        // never disconnects or deletes again.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // This must run while swigCPtr.Handle is still set, because the dictionary entry is
          // removed by that key.
          swigDirectorDisconnect();
          NativeMethods.delete_IPanoramaStatusListenerProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IPanoramaStatusListenerProxy) {
      // Compares native addresses, so two proxies for the same native object are equal. Two
      // disposed proxies are also equal, since both handles are zero.
      equal = (((IPanoramaStatusListenerProxy)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    // In an unchecked context the cast keeps only the low 32 bits, so a handle of 0x100000010
    // hashes to 16.
    return (int)swigCPtr.Handle.ToInt64();
  }

  // for holding pointer returned by instance method
  // e.g. for listener in programatic callbacks
  private GCHandle swigGCHandle;


public IPanoramaStatusListenerProxy() : this(NativeMethods.new_IPanoramaStatusListenerProxy(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    // Connects only after the native object exists and no native error is pending.
    swigDirectorConnect();
  }


  public virtual void onPanoramaStatusChange(PanoramaStatusUpdateEventProxy panoramaStatusUpdate)
{
    // The base implementation passes the event's native pointer to the native listener.
    NativeMethods.IPanoramaStatusListenerProxy_onPanoramaStatusChange(swigCPtr, PanoramaStatusUpdateEventProxy.getCPtr(panoramaStatusUpdate));
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  /// <summary>
  /// The parameter list used to ask whether a derived class overrides onPanoramaStatusChange.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(PanoramaStatusUpdateEventProxy) };

  /// <summary>
  /// Shared by every instance and guarded by locking on itself. Its keys are native listener
  /// pointers.
  /// </summary>
  private static global::System.Collections.Generic.Dictionary<IntPtr, GCHandle> swigDerivedObjectDictionary = new global::System.Collections.Generic.Dictionary<IntPtr, GCHandle>();

    public delegate void StatusCallback(IntPtr intPtr, IntPtr panoramaStatusUpdate);



  /// <summary>
  /// The static field keeps the delegate handed to native code reachable for the life of the
  /// process.
  /// </summary>
  private static StatusCallback swigIPanoramaStatusListenerProxySwigDelegate0 = new StatusCallback(swigDirectorPanoramaStatusChange);

  private void swigDirectorConnect() {
    // A normal handle keeps this object alive for the callback table; it is freed when the
    // director is disconnected in Dispose.
    swigGCHandle = GCHandle.Alloc(this, GCHandleType.Normal);
    // Only overriding classes get an entry, so callbacks for a plain proxy are dropped. Add throws
    // if the same native pointer is already registered.
    if (SwigDerivedClassHasMethod("onPanoramaStatusChange", swigMethodTypes0)) {
      lock(swigDerivedObjectDictionary) {
        swigDerivedObjectDictionary.Add(swigCPtr.Handle, swigGCHandle);
      }
    }
    NativeMethods.IPanoramaStatusListenerProxy_director_connect(swigCPtr, swigIPanoramaStatusListenerProxySwigDelegate0);
  }

  private void swigDirectorDisconnect() {
    lock(swigDerivedObjectDictionary) {
      swigDerivedObjectDictionary.Remove(swigCPtr.Handle);
    }
    // A proxy built with the (IntPtr, bool) constructor never allocated the handle, so this check
    // skips Free.
    if (swigGCHandle.IsAllocated) {
      swigGCHandle.Free();
    }
  }


  /// <summary>
  /// Ignores a native call back for a listener that was never registered or is already
  /// disconnected.
  /// </summary>
  private static void swigDirectorPanoramaStatusChange(IntPtr intPtr, IntPtr panoramaStatusUpdate) {
    // The event proxy is built with cMemoryOwn false, so it never deletes the native event. The
    // dictionary lock stays held while the override runs.
    lock(swigDerivedObjectDictionary) {      if (!swigDerivedObjectDictionary.TryGetValue(intPtr, out GCHandle gch)) return;
      ((IPanoramaStatusListenerProxy)gch.Target).onPanoramaStatusChange(new PanoramaStatusUpdateEventProxy(panoramaStatusUpdate, false));
    }  }

}

}
