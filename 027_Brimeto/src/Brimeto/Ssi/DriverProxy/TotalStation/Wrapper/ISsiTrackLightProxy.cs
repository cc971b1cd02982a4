/*
 * Controls the track light of a driver object reached through Common.Wrapper.ISsiInterfaceProxy.
 * Callers can list the supported states, ask whether one state is supported, read the current
 * state and set a new one. States travel as int values of TrackLightStateProxy. getSsiTrackLight
 * gives a non-owning view or null, the list call builds an owning vector wrapper, and each call
 * throws any pending native exception.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISsiTrackLightProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  public ISsiTrackLightProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackLightProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISsiTrackLightProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiTrackLightProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISsiTrackLightProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public static ISsiTrackLightProxy getSsiTrackLight(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackLightProxy_getSsiTrackLight(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    ISsiTrackLightProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiTrackLightProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Built with cMemoryOwn true. A zero pointer becomes null.
  /// </summary>
  public virtual TrackLightStateVector listSupportedTrackLightStates() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackLightProxy_listSupportedTrackLightStates(swigCPtr);
    TrackLightStateVector ret = (cPtr == IntPtr.Zero) ? null : new TrackLightStateVector(cPtr, true);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual TrackLightStateProxy getTrackLightState() {
    // The native int is cast directly to TrackLightStateProxy. An unnamed value comes back as its
    // number instead of failing here.
    TrackLightStateProxy ret = (TrackLightStateProxy)global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackLightProxy_getTrackLightState(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The answer comes from the native side. This wrapper caches nothing, so each call asks again.
  /// </summary>
  public virtual bool isTrackLightStateSupported(TrackLightStateProxy trackLightState) {
    bool ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackLightProxy_isTrackLightStateSupported(swigCPtr, (int)trackLightState);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// No check against isTrackLightStateSupported happens here, so a caller that wants to avoid
  /// sending an unsupported state must ask first. Any exception the native side leaves pending is
  /// thrown after the call.
  /// </summary>
  public virtual void setTrackLightState(TrackLightStateProxy trackLightState) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackLightProxy_setTrackLightState(swigCPtr, (int)trackLightState);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
