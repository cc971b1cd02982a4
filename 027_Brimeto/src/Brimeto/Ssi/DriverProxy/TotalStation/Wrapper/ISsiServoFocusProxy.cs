/*
 * Exposes servo focus control of a driver object reached through
 * Common.Wrapper.ISsiInterfaceProxy. getSsiServoFocus gives a non-owning view, or null when the
 * native side yields a zero pointer. SetFocusDistance forwards a double to the native object and
 * then throws any exception the native side left pending. The wrapper keeps the derived pointer
 * itself, passes the upcast pointer to its base, and disposes in that order.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISsiServoFocusProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  public ISsiServoFocusProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiServoFocusProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISsiServoFocusProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiServoFocusProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISsiServoFocusProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The view is built with cMemoryOwn false, so disposing it only clears its pointers and leaves
  /// the native object in place.
  /// </summary>
  public static ISsiServoFocusProxy getSsiServoFocus(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiServoFocusProxy_getSsiServoFocus(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    ISsiServoFocusProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiServoFocusProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// slopeDistance is passed through unchanged, with no range or sign check on this side. A native
  /// failure surfaces as the exception thrown after the call.
  /// </summary>
  public virtual void SetFocusDistance(double slopeDistance) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiServoFocusProxy_SetFocusDistance(swigCPtr, slopeDistance);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
