/*
 * Wraps the knob speed aiming parameter, a specialised target aiming parameter, and exposes its
 * knob speed mode for reading and writing. The constructor hands the upcast pointer and the
 * ownership flag to the base. Dispose deletes the object through this type's own delete when
 * owned, then lets the base clean up with ownership already cleared.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ITargetAimingParameterKnobSpeedProxy : ITargetAimingParameterProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base stores the pointer after the native bindings adjust it to the base parameter's
  /// address; this class keeps the unadjusted pointer for its own calls.
  /// </summary>
  public ITargetAimingParameterKnobSpeedProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ITargetAimingParameterKnobSpeedProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ITargetAimingParameterKnobSpeedProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITargetAimingParameterKnobSpeedProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ITargetAimingParameterKnobSpeedProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual KnobSpeedModeProxy getKnobSpeedMode() {
    // The mode arrives as an integer cast to the enum, with no range check.
    KnobSpeedModeProxy ret = (KnobSpeedModeProxy)global::TotalStationTargets.NativeBindings.CSharp_ITargetAimingParameterKnobSpeedProxy_getKnobSpeedMode(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setKnobSpeedMode(KnobSpeedModeProxy knobSpeedMode) {
    // The mode crosses as its integer value.
    global::TotalStationTargets.NativeBindings.CSharp_ITargetAimingParameterKnobSpeedProxy_setKnobSpeedMode(swigCPtr, (int)knobSpeedMode);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
