/*
 * Configures status lights on a driver object reached through Common.Wrapper.ISsiInterfaceProxy. A
 * caller can list the supported light types, create a configuration for one type, read the current
 * configuration as a vector and write a vector back. The list, create and read calls build their
 * results with cMemoryOwn true, while getSsiStatusLight returns a non-owning view. Every call
 * throws any exception the native side left pending.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISsiStatusLightProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  public ISsiStatusLightProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiStatusLightProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISsiStatusLightProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiStatusLightProxy() {
    Dispose();
  }

  /// <summary>
  /// Deletes through this type while ownership is still set, then calls the base Dispose after
  /// clearing it, so the base side only drops its pointer.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISsiStatusLightProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public static ISsiStatusLightProxy getSsiStatusLight(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiStatusLightProxy_getSsiStatusLight(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    ISsiStatusLightProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiStatusLightProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Built with cMemoryOwn true, unlike the non-owning views from the static getters. A zero
  /// pointer yields null.
  /// </summary>
  public virtual StatusLightTypeVector listSupportedStatusLightTypes() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiStatusLightProxy_listSupportedStatusLightTypes(swigCPtr);
    StatusLightTypeVector ret = (cPtr == IntPtr.Zero) ? null : new StatusLightTypeVector(cPtr, true);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Each call yields a new wrapper constructed with cMemoryOwn true. lightType crosses the
  /// boundary as its int value.
  /// </summary>
  public virtual IStatusLightConfigurationProxy createStatusLightConfiguration(StatusLightTypeProxy lightType) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiStatusLightProxy_createStatusLightConfiguration(swigCPtr, (int)lightType);
    IStatusLightConfigurationProxy ret = (cPtr == IntPtr.Zero) ? null : new IStatusLightConfigurationProxy(cPtr, true);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Returns a freshly wrapped vector built with cMemoryOwn true. A zero pointer becomes null.
  /// </summary>
  public virtual StatusLightConfigurationVector getStatusLightConfiguration() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiStatusLightProxy_getStatusLightConfiguration(swigCPtr);
    StatusLightConfigurationVector ret = (cPtr == IntPtr.Zero) ? null : new StatusLightConfigurationVector(cPtr, true);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Only the vector's handle from StatusLightConfigurationVector.getCPtr is passed. This method
  /// keeps no reference to the wrapper after the call.
  /// </summary>
  public virtual void setStatusLightConfiguration(StatusLightConfigurationVector configuration) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiStatusLightProxy_setStatusLightConfiguration(swigCPtr, StatusLightConfigurationVector.getCPtr(configuration));
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
