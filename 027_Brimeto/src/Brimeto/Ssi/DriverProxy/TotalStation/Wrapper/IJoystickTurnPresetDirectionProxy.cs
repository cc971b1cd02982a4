/*
 * Drives a native joystick turn in one of a set of preset directions, extending IJoystickTurnProxy
 * with speed and direction settings. It can be obtained from
 * IJoystickTurnProxy.getJoystickTurnPresetDirection, which hands back a non-owning view. Each
 * native call is followed by a pending-exception check that rethrows native errors.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IJoystickTurnPresetDirectionProxy : IJoystickTurnProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base keeps the upcast pointer and this class keeps the original, and both refer to the
  /// same native object. The shared swigCMemOwn flag decides which Dispose deletes it.
  /// </summary>
  public IJoystickTurnPresetDirectionProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IJoystickTurnPresetDirectionProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IJoystickTurnPresetDirectionProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IJoystickTurnPresetDirectionProxy() {
    Dispose();
  }

  /// <summary>
  /// This runs before IJoystickTurnProxy.Dispose and clears swigCMemOwn first. The native object is
  /// therefore deleted once here, and the base, which tests the same flag, only zeroes its own
  /// handle.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IJoystickTurnPresetDirectionProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The value is read from the native object. This wrapper never compares it with the value passed
  /// to setSpeed.
  /// </summary>
  public virtual double getMaximumSpeed() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_IJoystickTurnPresetDirectionProxy_getMaximumSpeed(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getSpeed() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_IJoystickTurnPresetDirectionProxy_getSpeed(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The speed is forwarded unchanged, with no check against getMaximumSpeed here. An error
  /// recorded natively during the call is rethrown afterwards.
  /// </summary>
  public virtual void setSpeed(double speed) {
    global::TotalStationTargets.NativeBindings.CSharp_IJoystickTurnPresetDirectionProxy_setSpeed(swigCPtr, speed);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual DirectionPresetProxy getDirectionPreset() {
    DirectionPresetProxy ret = (DirectionPresetProxy)global::TotalStationTargets.NativeBindings.CSharp_IJoystickTurnPresetDirectionProxy_getDirectionPreset(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The preset is sent as an int, so a cast value such as (DirectionPresetProxy)99 reaches native
  /// code without any check by the wrapper.
  /// </summary>
  public virtual void setDirectionPreset(DirectionPresetProxy directionPreset) {
    global::TotalStationTargets.NativeBindings.CSharp_IJoystickTurnPresetDirectionProxy_setDirectionPreset(swigCPtr, (int)directionPreset);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
