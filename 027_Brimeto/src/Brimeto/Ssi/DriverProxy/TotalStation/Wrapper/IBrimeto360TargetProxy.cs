/*
 * Wraps a native 360 target as an ITargetProxy and adds reading, setting and listing of its
 * check-id modes. The constructor gives the base the upcast pointer and keeps the derived pointer
 * for its own native calls. Dispose deletes the derived object only when this proxy owns it, then
 * lets the base release its handle. Each native call is followed by a pending-exception check,
 * which rethrows an error raised in native code.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IBrimeto360TargetProxy : ITargetProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives cPtr converted to the ITargetProxy view, which need not equal cPtr.
  /// HandleRef ties cPtr to this proxy so the proxy is not collected while a native call runs.
  /// </summary>
  public IBrimeto360TargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IBrimeto360TargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IBrimeto360TargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IBrimeto360TargetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // The flag is cleared before the delete and the handle is zeroed after it, so a second
        // Dispose, explicit or from the finalizer, does nothing.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IBrimeto360TargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual Brimeto360CheckIdModeProxy getCheckIdMode() {
    // The native int is cast to the enum without a check, so an unknown mode arrives as an unnamed
    // enum value.
    Brimeto360CheckIdModeProxy ret = (Brimeto360CheckIdModeProxy)global::TotalStationTargets.NativeBindings.CSharp_IBrimeto360TargetProxy_getCheckIdMode(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setCheckIdMode(Brimeto360CheckIdModeProxy checkIdMode) {
    global::TotalStationTargets.NativeBindings.CSharp_IBrimeto360TargetProxy_setCheckIdMode(swigCPtr, (int)checkIdMode);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual Brimeto360CheckIdModeVector listSupportedCheckIdModes() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IBrimeto360TargetProxy_listSupportedCheckIdModes(swigCPtr);
    // The vector is created owning its native memory, so the caller should dispose it.
    Brimeto360CheckIdModeVector ret = (cPtr == IntPtr.Zero) ? null : new Brimeto360CheckIdModeVector(cPtr, true);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
