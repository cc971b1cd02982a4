/*
 * Wraps a native level tilt reading: a tilt state and two double values named trunnion and
 * sighting. It is a root wrapper with its own ownership flag. Each getter reads from the native
 * object and throws any pending native exception before it returns.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class LevelTiltProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public LevelTiltProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(LevelTiltProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LevelTiltProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_LevelTiltProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual TiltStateProxy getTiltState() {
    // The state arrives as an integer and is cast to the enum without a range check.
    TiltStateProxy ret = (TiltStateProxy)global::TotalStationTargets.NativeBindings.CSharp_LevelTiltProxy_getTiltState(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getTrunnion() {
    // This value and the sighting value are returned as the native side supplies them, with no
    // unit conversion in this wrapper.
    double ret = global::TotalStationTargets.NativeBindings.CSharp_LevelTiltProxy_getTrunnion(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getSighting() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_LevelTiltProxy_getSighting(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
