/*
 * Typed wrapper for a native fine-lock long-range prism target. It adds nothing to ITargetProxy
 * beyond its own pointer and delete routine, so the object is released through its own native
 * type.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IPrismFinelockLongRangeTargetProxy : ITargetProxy {
  private HandleRef swigCPtr;

  public IPrismFinelockLongRangeTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IPrismFinelockLongRangeTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IPrismFinelockLongRangeTargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPrismFinelockLongRangeTargetProxy() {
    Dispose();
  }

  /// <summary>
  /// The native delete is skipped for wrappers built with ownership false. The handle is still
  /// zeroed and base.Dispose still runs under the same lock.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IPrismFinelockLongRangeTargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
