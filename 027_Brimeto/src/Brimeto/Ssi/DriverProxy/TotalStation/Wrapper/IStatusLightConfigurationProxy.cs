/*
 * Wraps a native status light configuration: its light type, a brightness and a light state that
 * can both be read and set, and the list of states it supports. This is a root wrapper with no
 * base proxy, so it holds the only ownership flag and its Dispose deletes the native object itself
 * when owned. Each accessor passes the stored pointer to the native bindings and throws any
 * exception the native side left pending after the call.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IStatusLightConfigurationProxy : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object. It is protected so that a derived wrapper can
  /// read it and clear it.
  /// </summary>
  protected bool swigCMemOwn;

  public IStatusLightConfigurationProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IStatusLightConfigurationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IStatusLightConfigurationProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete, so a repeated Dispose, or a finalizer run
          // after an explicit Dispose, never deletes twice.
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IStatusLightConfigurationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // This runs on every path, so once the wrapper is disposed explicitly, the finalizer does
      // not run it again.
      GC.SuppressFinalize(this);
    }
  }

  public virtual StatusLightTypeProxy getLightType() {
    // The light type and the light state both arrive as integers cast to the managed enums, with
    // no range check.
    StatusLightTypeProxy ret = (StatusLightTypeProxy)global::TotalStationTargets.NativeBindings.CSharp_IStatusLightConfigurationProxy_getLightType(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual int getBrightness() {
    int ret = global::TotalStationTargets.NativeBindings.CSharp_IStatusLightConfigurationProxy_getBrightness(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setBrightness(int brightness) {
    // The brightness is passed through unchanged; this wrapper makes no range check.
    global::TotalStationTargets.NativeBindings.CSharp_IStatusLightConfigurationProxy_setBrightness(swigCPtr, brightness);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual StatusLightStateProxy getLightState() {
    StatusLightStateProxy ret = (StatusLightStateProxy)global::TotalStationTargets.NativeBindings.CSharp_IStatusLightConfigurationProxy_getLightState(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setLightState(StatusLightStateProxy lightState) {
    // The state crosses as its integer value; listSupportedStatusLightStates reports which states
    // the light lists as supported.
    global::TotalStationTargets.NativeBindings.CSharp_IStatusLightConfigurationProxy_setLightState(swigCPtr, (int)lightState);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual StatusLightStateVector listSupportedStatusLightStates() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IStatusLightConfigurationProxy_listSupportedStatusLightStates(swigCPtr);
    // A zero pointer gives null; otherwise the caller owns the vector and its native list.
    StatusLightStateVector ret = (cPtr == IntPtr.Zero) ? null : new StatusLightStateVector(cPtr, true);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
