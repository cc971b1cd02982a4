/*
 * Wraps the trunnion axis error calibration, one kind of calibration container, which has no
 * operations of its own beyond being obtained and released. The static
 * getTrunnionAxisErrorCalibration turns a general calibration container into this type through the
 * native bindings. Dispose deletes the object only when this wrapper owns it, and the base cleanup
 * runs after that.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ITrunnionAxisErrorCalibrationProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy {
  private HandleRef swigCPtr;

  public ITrunnionAxisErrorCalibrationProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ITrunnionAxisErrorCalibrationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ITrunnionAxisErrorCalibrationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITrunnionAxisErrorCalibrationProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ITrunnionAxisErrorCalibrationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// iObj is read through the container's getCPtr, so a null iObj reaches the native side as a zero
  /// pointer.
  /// </summary>
  public static ITrunnionAxisErrorCalibrationProxy getTrunnionAxisErrorCalibration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ITrunnionAxisErrorCalibrationProxy_getTrunnionAxisErrorCalibration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy.getCPtr(iObj));
    // A zero pointer means no calibration of this kind is behind iObj and becomes null. A non-zero
    // result is a view with cMemoryOwn false, so disposing it leaves the native object alive.
    ITrunnionAxisErrorCalibrationProxy ret = (cPtr == IntPtr.Zero) ? null : new ITrunnionAxisErrorCalibrationProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
