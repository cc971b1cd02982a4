/*
 * Wraps a native distance accuracy observation as an ITSObservationProxy and reads its slope
 * distance accuracy. The derived pointer kept here serves that call, while the base holds the
 * upcast one. Dispose deletes the native object only when owned.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IDistanceAccuracyObservationProxy : ITSObservationProxy {
  private HandleRef swigCPtr;

  public IDistanceAccuracyObservationProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IDistanceAccuracyObservationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IDistanceAccuracyObservationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IDistanceAccuracyObservationProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IDistanceAccuracyObservationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual double getSlopeDistanceAccuracy() {
    // The double comes straight from native code, and if an error is pending it is discarded and
    // the exception is thrown instead.
    double ret = global::TotalStationTargets.NativeBindings.CSharp_IDistanceAccuracyObservationProxy_getSlopeDistanceAccuracy(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
