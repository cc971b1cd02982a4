/*
 * Wraps a native search-parameter object behind a managed handle and lets callers view it as one
 * of six more specific parameter kinds. Each instance keeps the native pointer in swigCPtr and
 * records in swigCMemOwn whether disposing the wrapper must delete the native object. The static
 * getters pass that pointer to a native binding, wrap any non-zero result in a non-owning proxy,
 * and then throw any exception the native side left pending. Derived proxies pass their upcast
 * pointer to this constructor and call this Dispose last from their own.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISearchParameterProxy : IDisposable {
  /// <summary>
  /// Pointer to the native object as seen through this base type. HandleRef keeps this wrapper
  /// reachable for the whole of each native call that receives it, so the finalizer cannot run in
  /// the middle of one.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native object. It is protected so derived Dispose
  /// methods can clear it before their own delete, which stops this base Dispose from deleting the
  /// same object a second time.
  /// </summary>
  protected bool swigCMemOwn;

  public ISearchParameterProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Converts a wrapper into a handle for native calls. A null wrapper becomes a zero handle rather
  /// than throwing.
  /// </summary>
  public static HandleRef getCPtr(ISearchParameterProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization. It frees an
  /// owned native object that was never disposed explicitly.
  /// </summary>
  ~ISearchParameterProxy() {
    Dispose();
  }

  /// <summary>
  /// Repeated calls do nothing more, and the lock serialises them. The first call deletes the
  /// native object if this wrapper owns it and zeroes the handle, so a later call finds a zero
  /// handle and only repeats SuppressFinalize. Example: a wrapper built with cMemoryOwn true calls
  /// the native delete once, while one built with false only drops its pointer.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISearchParameterProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A zero pointer from the native side becomes null. The result is built with cMemoryOwn false,
  /// so disposing it only drops the pointer and never deletes the native object. The wrapper is
  /// built before the pending-exception check, so on failure the caller gets the exception and the
  /// unused non-owning wrapper is simply dropped.
  /// </summary>
  public static ISearchParameterAbsoluteAnglesProxy getSearchParameterAbsoluteAngles(ISearchParameterProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterProxy_getSearchParameterAbsoluteAngles(ISearchParameterProxy.getCPtr(iObj));
    ISearchParameterAbsoluteAnglesProxy ret = (cPtr == IntPtr.Zero) ? null : new ISearchParameterAbsoluteAnglesProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Same pattern as the other static getters: a null iObj is sent as a zero handle, a zero result
  /// becomes null, and the result never owns the native object.
  /// </summary>
  public static ISearchParameterHorizontalAngleProxy getSearchParameterHorizontalAngle(ISearchParameterProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterProxy_getSearchParameterHorizontalAngle(ISearchParameterProxy.getCPtr(iObj));
    ISearchParameterHorizontalAngleProxy ret = (cPtr == IntPtr.Zero) ? null : new ISearchParameterHorizontalAngleProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ISearchParameterModeProxy getSearchParameterMode(ISearchParameterProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterProxy_getSearchParameterMode(ISearchParameterProxy.getCPtr(iObj));
    ISearchParameterModeProxy ret = (cPtr == IntPtr.Zero) ? null : new ISearchParameterModeProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ISearchParameterRelativeAnglesProxy getSearchParameterRelativeAngles(ISearchParameterProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterProxy_getSearchParameterRelativeAngles(ISearchParameterProxy.getCPtr(iObj));
    ISearchParameterRelativeAnglesProxy ret = (cPtr == IntPtr.Zero) ? null : new ISearchParameterRelativeAnglesProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ISearchParameterTargetModeProxy getSearchParameterTargetMode(ISearchParameterProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterProxy_getSearchParameterTargetMode(ISearchParameterProxy.getCPtr(iObj));
    ISearchParameterTargetModeProxy ret = (cPtr == IntPtr.Zero) ? null : new ISearchParameterTargetModeProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ISearchParameterViewProxy getSearchParameterView(ISearchParameterProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterProxy_getSearchParameterView(ISearchParameterProxy.getCPtr(iObj));
    ISearchParameterViewProxy ret = (cPtr == IntPtr.Zero) ? null : new ISearchParameterViewProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
