/*
 * Triggers a target ID scan on a driver object reached through Common.Wrapper.ISsiInterfaceProxy
 * and returns the result as an int. getTargetIdScanning gives a non-owning view, or null when the
 * native side yields a zero pointer. The wrapper follows the same two-pointer construction and
 * ordered disposal as the other interface proxies.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISsiTargetIdScanningProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  public ISsiTargetIdScanningProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetIdScanningProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISsiTargetIdScanningProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiTargetIdScanningProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISsiTargetIdScanningProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The view is non-owning, so disposing it never deletes the native interface object.
  /// </summary>
  public static ISsiTargetIdScanningProxy getTargetIdScanning(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetIdScanningProxy_getTargetIdScanning(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    ISsiTargetIdScanningProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiTargetIdScanningProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The int comes straight from the native call with no interpretation here. A failure the native
  /// side leaves pending is thrown instead of the value being returned.
  /// </summary>
  public virtual int scanTargetId() {
    int ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetIdScanningProxy_scanTargetId(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
