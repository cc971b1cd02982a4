/*
 * Reports the collimation error of a native green high-power laser as horizontal and vertical
 * angles, on top of ICollimationErrorProxy. Each reader calls into the native object through
 * swigCPtr and turns any error recorded on the native side into a managed exception.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IGreenHighPowerLaserCollimationErrorProxy : ICollimationErrorProxy {
  private HandleRef swigCPtr;

  public IGreenHighPowerLaserCollimationErrorProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IGreenHighPowerLaserCollimationErrorProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IGreenHighPowerLaserCollimationErrorProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IGreenHighPowerLaserCollimationErrorProxy() {
    Dispose();
  }

  /// <summary>
  /// swigCMemOwn is cleared before the delete, so it is already false when base.Dispose runs. A
  /// repeated Dispose finds the handle zero and skips the native delete.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IGreenHighPowerLaserCollimationErrorProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The value is read first and the pending-exception check follows, so a native failure throws
  /// instead of returning whatever double came back.
  /// </summary>
  public virtual double getHorizontalAngle() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_IGreenHighPowerLaserCollimationErrorProxy_getHorizontalAngle(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getVerticalAngle() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_IGreenHighPowerLaserCollimationErrorProxy_getVerticalAngle(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
