/*
 * Reads and writes target-aiming parameters on a driver object reached through
 * Common.Wrapper.ISsiInterfaceProxy. Callers can list the supported parameter types, fetch one
 * parameter object by type, and pass a parameter object back to setTargetAimingParameter.
 * getTargetAiming gives a non-owning view or null, while the list and fetch calls build their
 * results with cMemoryOwn true. Every call throws any exception the native side left pending.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISsiTargetAimingProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  public ISsiTargetAimingProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetAimingProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISsiTargetAimingProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiTargetAimingProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISsiTargetAimingProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// A null iObj goes to native code as a zero handle, and a zero result becomes null.
  /// </summary>
  public static ISsiTargetAimingProxy getTargetAiming(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetAimingProxy_getTargetAiming(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    ISsiTargetAimingProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiTargetAimingProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Built with cMemoryOwn true. A zero pointer becomes null rather than an empty vector.
  /// </summary>
  public virtual TargetAimingParameterTypeVector listSupportedParameterTypes() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetAimingProxy_listSupportedParameterTypes(swigCPtr);
    TargetAimingParameterTypeVector ret = (cPtr == IntPtr.Zero) ? null : new TargetAimingParameterTypeVector(cPtr, true);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Each call wraps the returned pointer in a new owning ITargetAimingParameterProxy.
  /// parameterType is sent as its int value.
  /// </summary>
  public virtual ITargetAimingParameterProxy getTargetAimingParameter(TargetAimingParameterTypeProxy parameterType) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetAimingProxy_getTargetAimingParameter(swigCPtr, (int)parameterType);
    ITargetAimingParameterProxy ret = (cPtr == IntPtr.Zero) ? null : new ITargetAimingParameterProxy(cPtr, true);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Only the parameter's native handle is passed. This method keeps no reference to the wrapper,
  /// so the caller still holds it after the call.
  /// </summary>
  public virtual void setTargetAimingParameter(ITargetAimingParameterProxy parameter) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetAimingProxy_setTargetAimingParameter(swigCPtr, ITargetAimingParameterProxy.getCPtr(parameter));
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
