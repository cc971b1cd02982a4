/*
 * Wraps a native distance precision observation as an ITSObservationProxy and reads its slope
 * distance precision. The base keeps the upcast pointer, and Dispose deletes the derived native
 * object only when this proxy owns it.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IDistancePrecisionObservationProxy : ITSObservationProxy {
  private HandleRef swigCPtr;

  public IDistancePrecisionObservationProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IDistancePrecisionObservationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IDistancePrecisionObservationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IDistancePrecisionObservationProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IDistancePrecisionObservationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual double getSlopeDistancePrecision() {
    // The value is read through swigCPtr, so the call needs a proxy that has not been disposed,
    // since Dispose zeroes the handle.
    double ret = global::TotalStationTargets.NativeBindings.CSharp_IDistancePrecisionObservationProxy_getSlopeDistancePrecision(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
