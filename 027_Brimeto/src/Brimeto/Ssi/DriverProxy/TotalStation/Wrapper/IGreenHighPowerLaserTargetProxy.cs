/*
 * Controls a native green high-power laser target through ITargetProxy: it reads and changes the
 * laser mode and distance and reads the current state. Enum values cross the native boundary as
 * plain ints. Every call checks for a pending native exception right after the native call
 * returns, so failures surface as managed exceptions.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IGreenHighPowerLaserTargetProxy : ITargetProxy {
  private HandleRef swigCPtr;

  public IGreenHighPowerLaserTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IGreenHighPowerLaserTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IGreenHighPowerLaserTargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IGreenHighPowerLaserTargetProxy() {
    Dispose();
  }

  /// <summary>
  /// swigCPtr is reset to a zero handle even when this wrapper never owned the object. Later calls
  /// through this wrapper then pass a zero pointer.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IGreenHighPowerLaserTargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The int from native code is cast without validation. A value such as 7 with no matching
  /// GreenHighPowerLaserModeProxy member still comes back as (GreenHighPowerLaserModeProxy)7.
  /// </summary>
  public virtual GreenHighPowerLaserModeProxy getLaserMode() {
    GreenHighPowerLaserModeProxy ret = (GreenHighPowerLaserModeProxy)global::TotalStationTargets.NativeBindings.CSharp_IGreenHighPowerLaserTargetProxy_getLaserMode(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The enum is sent as an int. An error recorded natively while the mode is applied is thrown
  /// here once the call returns.
  /// </summary>
  public virtual void setLaserMode(GreenHighPowerLaserModeProxy value) {
    global::TotalStationTargets.NativeBindings.CSharp_IGreenHighPowerLaserTargetProxy_setLaserMode(swigCPtr, (int)value);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual double getDistance() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_IGreenHighPowerLaserTargetProxy_getDistance(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The distance is passed through unchecked. Any error recorded natively during the call is
  /// thrown after it returns.
  /// </summary>
  public virtual void setDistance(double value) {
    global::TotalStationTargets.NativeBindings.CSharp_IGreenHighPowerLaserTargetProxy_setDistance(swigCPtr, value);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// There is no matching setter, so the state is read-only. Like the laser mode, it is a raw int
  /// cast to GreenHighPowerLaserStateProxy.
  /// </summary>
  public virtual GreenHighPowerLaserStateProxy getState() {
    GreenHighPowerLaserStateProxy ret = (GreenHighPowerLaserStateProxy)global::TotalStationTargets.NativeBindings.CSharp_IGreenHighPowerLaserTargetProxy_getState(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
