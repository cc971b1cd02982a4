/*
 * Adds a settable target size to a native prism target. The getter and setter each make one native
 * call on swigCPtr and then rethrow any pending native exception.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IPrismWithSizeTargetProxy : ITargetProxy {
  private HandleRef swigCPtr;

  public IPrismWithSizeTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IPrismWithSizeTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IPrismWithSizeTargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPrismWithSizeTargetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IPrismWithSizeTargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The value comes from the native object on every call, so before any setTargetSize this returns
  /// whatever the native object already holds.
  /// </summary>
  public virtual double getTargetSize() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_IPrismWithSizeTargetProxy_getTargetSize(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The double is forwarded without range checks, so zero or negative sizes reach native code. Any
  /// rejection appears only as an exception after the call.
  /// </summary>
  public virtual void setTargetSize(double value) {
    global::TotalStationTargets.NativeBindings.CSharp_IPrismWithSizeTargetProxy_setTargetSize(swigCPtr, value);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
