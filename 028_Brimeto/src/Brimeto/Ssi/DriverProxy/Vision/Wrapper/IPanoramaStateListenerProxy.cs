/*
 * Lets native code deliver panorama state changes to a managed subclass and lets managed code
 * forward such changes to the native listener. The constructor creates the native object, checks
 * for a pending native exception, and then registers a handle to the wrapper under its native
 * address, but only if a subclass overrides onPanoramaStateChange. It also hands native code one
 * static callback delegate. Dispose removes the registration, frees the handle and deletes the
 * native object only when this wrapper owns it. The class is partial, so more members may be
 * declared alongside these.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
using System;
using System.Runtime.InteropServices;

public partial class IPanoramaStateListenerProxy : IDisposable {
  /// <summary>
  /// Native address held as a HandleRef so the wrapper stays reachable during native calls; zero
  /// after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Set by the constructor argument; true means Dispose deletes the native object, and Dispose
  /// clears it before deleting.
  /// </summary>
  protected bool swigCMemOwn;
  
  /// <summary>
  /// A static field keeps this delegate alive for as long as native code may call it; every
  /// instance shares it.
  /// </summary>
  private static SwigDelegateIPanoramaStateListenerProxy_0 swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdate = new SwigDelegateIPanoramaStateListenerProxy_0(SwigDirectorCallbackPanoramaStateChangepanoramaStateUpdate);
  /// <summary>
  /// Native address to wrapper handle, used by the static callback to find the target object;
  /// guarded by locking on itself.
  /// </summary>
  private static System.Collections.Generic.Dictionary<System.IntPtr, GCHandle> swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateDictionary = new System.Collections.Generic.Dictionary<System.IntPtr, GCHandle>();
  
  
private GCHandle swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateHandle;


  public IPanoramaStateListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IPanoramaStateListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  
  ~IPanoramaStateListenerProxy() {  
    Dispose();
  }
  
  /// <summary>
  /// Unregistering comes before the native delete, so a callback arriving during teardown finds no
  /// entry for this address.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          swigReleaseCallBack();
          NativeMethods.delete_IPanoramaStateListenerProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
public override bool Equals(object obj) {
		IPanoramaStateListenerProxy other = obj as IPanoramaStateListenerProxy;
		if (other == null)
			return false;
		return swigCPtr.Handle.ToInt64() == other.swigCPtr.Handle.ToInt64();
}

public override int GetHashCode() {
		return (int) ((IntPtr)swigCPtr.Handle).ToInt64();
	}

  /// <summary>
  /// The native constructor runs first through this(...); the wrapper connects only if no native
  /// exception is pending.
  /// </summary>
  public IPanoramaStateListenerProxy() : this(NativeMethods.new_IPanoramaStateListenerProxy(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    swigDirectorConnect();
  }

  /// <summary>
  /// Base version forwards to native code; native events reach managed code only when a subclass
  /// overrides this.
  /// </summary>
  public virtual void onPanoramaStateChange(PanoramaStateUpdateEventProxy panoramaStateUpdate)	{
    NativeMethods.IPanoramaStateListenerProxy_onPanoramaStateChange(swigCPtr, PanoramaStateUpdateEventProxy.getCPtr(panoramaStateUpdate));
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  private static readonly Type[] swigMethodTypesVisionIPanoramaStateListenerProxy = new Type[] { typeof(PanoramaStateUpdateEventProxy) };

  public delegate void SwigDelegateIPanoramaStateListenerProxy_0(IntPtr intPtr, IntPtr panoramaStateUpdate);
  

  /// <summary>
  /// The handle is allocated even when no override exists, and swigReleaseCallBack frees it
  /// whenever it is allocated.
  /// </summary>
  private void swigDirectorConnect() {
    IPanoramaStateListenerProxy obj = this;
    this.swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateHandle = GCHandle.Alloc(this);
    // Only an override declared on a subclass with a single PanoramaStateUpdateEventProxy
    // parameter causes registration.
    if (obj.SwigDerivedClassHasMethod("onPanoramaStateChange", swigMethodTypesVisionIPanoramaStateListenerProxy)) {
      System.Collections.Generic.Dictionary<IntPtr,GCHandle> swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateDictionary = IPanoramaStateListenerProxy.swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateDictionary;
      lock (swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateDictionary) {
        swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateDictionary.Add(swigCPtr.Handle, obj.swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateHandle);
      }
    }
    NativeMethods.IPanoramaStateListenerProxy_director_connect(swigCPtr, swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdate);
  }

  /// <summary>
  /// Removing a missing key does nothing, so this is harmless for wrappers that were never
  /// registered.
  /// </summary>
  private void swigReleaseCallBack() {
    Dictionary<IntPtr,GCHandle> swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateDictionary = IPanoramaStateListenerProxy.swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateDictionary;
    lock (swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateDictionary) {
      swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateDictionary.Remove(swigCPtr.Handle);
      if (swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateHandle.IsAllocated) {
        swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateHandle.Free();
      }
    }
  }

  /// <summary>
  /// The event pointer is wrapped without ownership, so disposing that event wrapper leaves the
  /// native event alive.
  /// </summary>
  private static void SwigDirectorCallbackPanoramaStateChangepanoramaStateUpdate(IntPtr intPtr, IntPtr panoramaStateUpdate) {
    GCHandle swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateHandle;
    lock (swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateDictionary) {
      // An unregistered pointer is ignored; the handler runs while holding the shared lock.
      if (!IPanoramaStateListenerProxy.swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateDictionary.TryGetValue(intPtr, out swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateHandle)) return;
      ((IPanoramaStateListenerProxy) swigCSharpCallbackonPanoramaStateChangepanoramaStateUpdateHandle.Target).onPanoramaStateChange(new PanoramaStateUpdateEventProxy(panoramaStateUpdate, false));
    }
  }
  
}

}
