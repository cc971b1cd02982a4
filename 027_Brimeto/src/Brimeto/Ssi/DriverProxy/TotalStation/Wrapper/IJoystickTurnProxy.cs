/*
 * Base wrapper for a native joystick turn object that holds its handle and ownership flag. Derived
 * wrappers share swigCMemOwn. The static converter returns a preset-direction view of the same
 * native object without taking ownership.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IJoystickTurnProxy : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// This is true only while this wrapper must delete the native object. Derived classes clear it
  /// before their own delete, so this class never deletes a second time.
  /// </summary>
  protected bool swigCMemOwn;

  public IJoystickTurnProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IJoystickTurnProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IJoystickTurnProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IJoystickTurnProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A zero pointer from native code gives null. A non-zero pointer is wrapped with ownership
  /// false, so disposing the returned view leaves deletion to whichever wrapper owns the object.
  /// </summary>
  public static IJoystickTurnPresetDirectionProxy getJoystickTurnPresetDirection(IJoystickTurnProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IJoystickTurnProxy_getJoystickTurnPresetDirection(IJoystickTurnProxy.getCPtr(iObj));
    IJoystickTurnPresetDirectionProxy ret = (cPtr == IntPtr.Zero) ? null : new IJoystickTurnPresetDirectionProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
