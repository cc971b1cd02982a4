/*
 * Wraps a native green high-power laser calibration object as an ICalibrationContainerProxy and
 * records whether this wrapper owns it. Code that holds only a container gets the typed view
 * through the static converter. Disposal, whether explicit or from the finalizer, deletes the
 * native object at most once.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IGreenHighPowerLaserCalibrationProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the upcast pointer while this class keeps the original, so each level of the
  /// hierarchy calls native code with a pointer of its own type.
  /// </summary>
  public IGreenHighPowerLaserCalibrationProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IGreenHighPowerLaserCalibrationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IGreenHighPowerLaserCalibrationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IGreenHighPowerLaserCalibrationProxy() {
    Dispose();
  }

  /// <summary>
  /// The ownership flag is cleared before the delete, so a repeat call finds a zero handle and
  /// skips it.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IGreenHighPowerLaserCalibrationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// A zero pointer from native code gives null. A non-zero pointer is wrapped with ownership
  /// false, so disposing the result never deletes the native object.
  /// </summary>
  public static IGreenHighPowerLaserCalibrationProxy getGreenHighPowerLaserCalibration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IGreenHighPowerLaserCalibrationProxy_getGreenHighPowerLaserCalibration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy.getCPtr(iObj));
    IGreenHighPowerLaserCalibrationProxy ret = (cPtr == IntPtr.Zero) ? null : new IGreenHighPowerLaserCalibrationProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
