/*
 * Wraps a native angle-precision observation, exposing horizontal and vertical precision as
 * doubles read straight from native code. The raw pointer stays here while the ITSObservationProxy
 * base holds the upcast one. Dispose clears this level before calling base.Dispose under the same
 * lock.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class IAnglePrecisionObservationProxy : ITSObservationProxy {
  private HandleRef swigCPtr;

  internal IAnglePrecisionObservationProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IAnglePrecisionObservationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(IAnglePrecisionObservationProxy obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAnglePrecisionObservationProxy() {
    Dispose();
  }

  public override void Dispose() {
    // Locking on the instance serializes concurrent Dispose calls on this wrapper.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IAnglePrecisionObservationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IAnglePrecisionObservationProxy) {
      equal = (((IAnglePrecisionObservationProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public virtual double getHorizontalAnglePrecision() {
    double ret = NativeBindings.CSharp_IAnglePrecisionObservationProxy_getHorizontalAnglePrecision(swigCPtr);
    // When the native call records an error, its return value is dropped and the pending exception
    // is thrown instead.
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getVerticalAnglePrecision() {
    double ret = NativeBindings.CSharp_IAnglePrecisionObservationProxy_getVerticalAnglePrecision(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
