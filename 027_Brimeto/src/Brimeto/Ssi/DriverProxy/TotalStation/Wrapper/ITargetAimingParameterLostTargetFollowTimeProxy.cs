/*
 * Wraps the aiming parameter that holds the lost target follow time as a double, and reads and
 * writes it through the native bindings. The base receives the upcast pointer and the ownership
 * flag, while this class keeps its own pointer for its two calls. When it owns the native object,
 * it deletes it through this type's own delete before the base cleanup runs.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ITargetAimingParameterLostTargetFollowTimeProxy : ITargetAimingParameterProxy {
  private HandleRef swigCPtr;

  public ITargetAimingParameterLostTargetFollowTimeProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ITargetAimingParameterLostTargetFollowTimeProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ITargetAimingParameterLostTargetFollowTimeProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITargetAimingParameterLostTargetFollowTimeProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ITargetAimingParameterLostTargetFollowTimeProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual double getLostTargetFollowTime() {
    // When a native exception is pending, it is thrown and the value just read is discarded.
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ITargetAimingParameterLostTargetFollowTimeProxy_getLostTargetFollowTime(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setLostTargetFollowTime(double lostTargetFollowTime) {
    // The value is passed unchanged; this wrapper does no unit conversion and no range check.
    global::TotalStationTargets.NativeBindings.CSharp_ITargetAimingParameterLostTargetFollowTimeProxy_setLostTargetFollowTime(swigCPtr, lostTargetFollowTime);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
