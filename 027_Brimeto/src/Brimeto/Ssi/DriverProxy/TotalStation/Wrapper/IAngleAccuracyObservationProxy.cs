/*
 * Wraps a native angle-accuracy observation for managed callers. The constructor keeps the raw
 * pointer and passes the upcast pointer to the ITSObservationProxy base. Dispose frees the native
 * object only if this wrapper owns it. Each getter calls native code, then rethrows any exception
 * the native side left pending.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class IAngleAccuracyObservationProxy : ITSObservationProxy {
  private HandleRef swigCPtr;

  internal IAngleAccuracyObservationProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IAngleAccuracyObservationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(IAngleAccuracyObservationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAngleAccuracyObservationProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is cleared before the native delete, so a second Dispose, or the
        // finalizer after an explicit Dispose, never deletes twice.
        if(swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IAngleAccuracyObservationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IAngleAccuracyObservationProxy) {
      equal = (((IAngleAccuracyObservationProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    // The cast keeps the low 32 bits of the handle in an unchecked context, so distinct pointers
    // can share a hash.
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public virtual double getHorizontalAngleAccuracy() {
    double ret = NativeBindings.CSharp_IAngleAccuracyObservationProxy_getHorizontalAngleAccuracy(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getVerticalAngleAccuracy() {
    double ret = NativeBindings.CSharp_IAngleAccuracyObservationProxy_getVerticalAngleAccuracy(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
