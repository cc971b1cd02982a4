/*
 * Lets managed code receive data updates from native code. Constructing a listener creates a
 * native counterpart, records it in a static map of weak handles and registers one shared static
 * callback. When native code reports an update, the callback looks the listener up by its native
 * pointer and calls its virtual onDataUpdate, so a subclass override receives the data. Updates
 * for pointers missing from the map, or for listeners already collected, are dropped.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public partial class IDataListenerProxy : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private global::System.Runtime.InteropServices.GCHandle weakThisHandle;

  internal IDataListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(IDataListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IDataListenerProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Dropping the map entry before the native delete stops later callbacks from resolving
          // to a disposed listener.
          swigDirectorDisconnect();
          NativeBindings.CSharp_delete_IDataListenerProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }


  public override bool Equals(System.Object obj) {
    if (obj == null) return false;
    if (!(obj is IDataListenerProxy)) return false;
    return (swigCPtr.Handle.ToInt64() == ((IDataListenerProxy)obj).swigCPtr.Handle.ToInt64());
  }

  public override int GetHashCode() {
    return unchecked((int)swigCPtr.Handle.ToInt64());
  }

  public virtual void onDataUpdate(DataUpdateProxy dataUpdate) {
    NativeBindings.CSharp_IDataListenerProxy_onDataUpdate(swigCPtr, DataUpdateProxy.GetHandle(dataUpdate));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public delegate void SwigDelegateIDataListenerProxy_0(IntPtr intPtr, IntPtr dataUpdate);

  public IDataListenerProxy() : this(NativeBindings.CSharp_new_IDataListenerProxy(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    SwigDirectorConnect();
  }


  /// <summary>
  /// The delegate is held in a static field so the callback handed to native code stays reachable.
  /// If it were collected, native code would call through a dead pointer.
  /// </summary>
  private static SwigDelegateIDataListenerProxy_0 SwigDelegateIDataListenerProxy = new SwigDelegateIDataListenerProxy_0(SwigDirectorIDataListenerProxy_onDataUpdate);
  private static global::System.Type[] SwigMethodTypesIDataListenerProxy = new global::System.Type[] { typeof(DataUpdateProxy) };
  /// <summary>
  /// The map is keyed by native pointer and holds weak handles, so it does not by itself keep a
  /// listener alive.
  /// </summary>
  private static global::System.Collections.Generic.Dictionary<IntPtr, global::System.Runtime.InteropServices.GCHandle> SwigWeakDirectors = new global::System.Collections.Generic.Dictionary<IntPtr, global::System.Runtime.InteropServices.GCHandle>();
  private void SwigDirectorConnect() {
    global::System.Runtime.InteropServices.GCHandle thisHandle = global::System.Runtime.InteropServices.GCHandle.Alloc(this, global::System.Runtime.InteropServices.GCHandleType.Weak);
    weakThisHandle = thisHandle;
    // Only listeners for which SwigDerivedClassHasMethod returns true get an entry. For the rest,
    // the callback finds nothing and returns.
    if (SwigDerivedClassHasMethod("onDataUpdate", SwigMethodTypesIDataListenerProxy))
      lock (SwigWeakDirectors) {
        // Dictionary.Add throws if this native pointer is already a key.
        SwigWeakDirectors.Add(swigCPtr.Handle, weakThisHandle);
      }
    NativeBindings.CSharp_IDataListenerProxy_director_connect(swigCPtr, SwigDelegateIDataListenerProxy);
  }

  private void swigDirectorDisconnect() {
    lock (SwigWeakDirectors) {
      SwigWeakDirectors.Remove(swigCPtr.Handle);
    }
  }

  private static void SwigDirectorIDataListenerProxy_onDataUpdate(IntPtr intPtr, IntPtr dataUpdate) {
    global::System.Runtime.InteropServices.GCHandle tmpWeakThis;
    // The lock is held through the call to onDataUpdate, so a slow handler delays other dispatches
    // and any concurrent Dispose of a listener.
    lock (SwigWeakDirectors) {
      if (!SwigWeakDirectors.TryGetValue(intPtr, out tmpWeakThis)) return;
      IDataListenerProxy target = (IDataListenerProxy)tmpWeakThis.Target;
      if (target == null) return;
      // The update wrapper does not own its object, so it never deletes the native update passed
      // to the callback.
      target.onDataUpdate(new DataUpdateProxy(dataUpdate, false));
    }
  }

}

}
