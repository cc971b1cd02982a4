/*
 * Wraps a native service-information object and lets callers view it as one of seven specific
 * kinds: required service, next service date, runtime, runtime left, and three laser service or
 * runtime kinds. Like ISearchParameterProxy, it keeps one native pointer in swigCPtr and an
 * ownership flag in swigCMemOwn that decides whether Dispose deletes the native object.
 * ISsiServiceInfoProxy.getInfo returns owning instances of this type. The static getters here
 * return non-owning views, or null when the native side yields a zero pointer.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IServiceInfoProxy : IDisposable {
  /// <summary>
  /// Base-type pointer, zeroed on dispose. HandleRef keeps this wrapper alive during each native
  /// call that uses it.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag that derived Dispose methods clear before deleting through their own type, so
  /// the native object is freed once.
  /// </summary>
  protected bool swigCMemOwn;

  public IServiceInfoProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IServiceInfoProxy obj) {
    // A null wrapper maps to a zero handle, so the static getters accept null and forward it to
    // native code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IServiceInfoProxy() {
    Dispose();
  }

  /// <summary>
  /// The first call deletes the native object only if this wrapper owns it, then zeroes the handle.
  /// Later calls, including the one from the finalizer, find a zero handle and skip the delete.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IServiceInfoProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Returns a non-owning IServiceRequiredInfoProxy, so disposing the result never deletes the
  /// native object and deletion stays with whichever wrapper owns it. A null iObj is sent as a zero
  /// handle, and a zero result becomes null.
  /// </summary>
  public static IServiceRequiredInfoProxy getServiceRequiredInfo(IServiceInfoProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IServiceInfoProxy_getServiceRequiredInfo(IServiceInfoProxy.getCPtr(iObj));
    IServiceRequiredInfoProxy ret = (cPtr == IntPtr.Zero) ? null : new IServiceRequiredInfoProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static INextServiceDateInfoProxy getNextServiceDateInfo(IServiceInfoProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IServiceInfoProxy_getNextServiceDateInfo(IServiceInfoProxy.getCPtr(iObj));
    INextServiceDateInfoProxy ret = (cPtr == IntPtr.Zero) ? null : new INextServiceDateInfoProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Same non-owning pattern. A caller that only needs one kind can check this result against null
  /// instead of catching an exception.
  /// </summary>
  public static IRuntimeInfoProxy getRuntimeInfo(IServiceInfoProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IServiceInfoProxy_getRuntimeInfo(IServiceInfoProxy.getCPtr(iObj));
    IRuntimeInfoProxy ret = (cPtr == IntPtr.Zero) ? null : new IRuntimeInfoProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static IRuntimeLeftInfoProxy getRuntimeLeftInfo(IServiceInfoProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IServiceInfoProxy_getRuntimeLeftInfo(IServiceInfoProxy.getCPtr(iObj));
    IRuntimeLeftInfoProxy ret = (cPtr == IntPtr.Zero) ? null : new IRuntimeLeftInfoProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ILaserNeedsServiceInfoProxy getLaserNeedsServiceInfo(IServiceInfoProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IServiceInfoProxy_getLaserNeedsServiceInfo(IServiceInfoProxy.getCPtr(iObj));
    ILaserNeedsServiceInfoProxy ret = (cPtr == IntPtr.Zero) ? null : new ILaserNeedsServiceInfoProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ILaserLowPowerRuntimeInfoProxy getLaserLowPowerRuntimeInfo(IServiceInfoProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IServiceInfoProxy_getLaserLowPowerRuntimeInfo(IServiceInfoProxy.getCPtr(iObj));
    ILaserLowPowerRuntimeInfoProxy ret = (cPtr == IntPtr.Zero) ? null : new ILaserLowPowerRuntimeInfoProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Last of the kind-specific views. Like the others, it builds the wrapper before checking for a
  /// pending native exception, which is then thrown in place of the result.
  /// </summary>
  public static ILaserHighPowerRuntimeInfoProxy getLaserHighPowerRuntimeInfo(IServiceInfoProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IServiceInfoProxy_getLaserHighPowerRuntimeInfo(IServiceInfoProxy.getCPtr(iObj));
    ILaserHighPowerRuntimeInfoProxy ret = (cPtr == IntPtr.Zero) ? null : new ILaserHighPowerRuntimeInfoProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
