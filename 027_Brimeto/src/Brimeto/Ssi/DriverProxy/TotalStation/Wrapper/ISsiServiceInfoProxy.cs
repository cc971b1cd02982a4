/*
 * Exposes the service-information interface of a driver object reached through
 * Common.Wrapper.ISsiInterfaceProxy. getSsiServiceInfo turns such a proxy into a non-owning view
 * of this type. getInfo then asks the native side for one kind of service information chosen by
 * ServiceInfoTypeProxy. Each call throws any exception the native side left pending.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISsiServiceInfoProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  public ISsiServiceInfoProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiServiceInfoProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISsiServiceInfoProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiServiceInfoProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISsiServiceInfoProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// A zero pointer from the native side becomes null, so callers must check the result before
  /// calling getInfo on it.
  /// </summary>
  public static ISsiServiceInfoProxy getSsiServiceInfo(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiServiceInfoProxy_getSsiServiceInfo(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    ISsiServiceInfoProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiServiceInfoProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Unlike the static getter, this result owns its native object, so disposing it or letting it be
  /// finalized deletes that object. The enum travels as its int value. If a native exception is
  /// pending, the already-built owning wrapper is dropped and its finalizer frees the native object
  /// later.
  /// </summary>
  public virtual IServiceInfoProxy getInfo(ServiceInfoTypeProxy infoType) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiServiceInfoProxy_getInfo(swigCPtr, (int)infoType);
    IServiceInfoProxy ret = (cPtr == IntPtr.Zero) ? null : new IServiceInfoProxy(cPtr, true);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
