/*
 * Exposes the selectable ID of a native prism ID target: callers list the supported IDs, read the
 * current one and set another. Each native call is followed by the pending-exception check, so
 * native errors surface as managed exceptions.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IPrismIdTargetProxy : ITargetProxy {
  private HandleRef swigCPtr;

  public IPrismIdTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IPrismIdTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IPrismIdTargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPrismIdTargetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IPrismIdTargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The current ID is read natively on each call rather than cached in this wrapper.
  /// </summary>
  public virtual int getTargetId() {
    int ret = global::TotalStationTargets.NativeBindings.CSharp_IPrismIdTargetProxy_getTargetId(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The ID is passed through unchecked. A value missing from listSupportedTargetIds is caught only
  /// if the native side records an error.
  /// </summary>
  public virtual void setTargetId(int value) {
    global::TotalStationTargets.NativeBindings.CSharp_IPrismIdTargetProxy_setTargetId(swigCPtr, value);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// The list is wrapped with ownership true, so the IntVectorTS returned is marked as owning the
  /// native list it holds.
  /// </summary>
  public virtual IntVectorTS listSupportedTargetIds() {
    IntVectorTS ret = new IntVectorTS(global::TotalStationTargets.NativeBindings.CSharp_IPrismIdTargetProxy_listSupportedTargetIds(swigCPtr), true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
