/*
 * Wraps a trunnion axis error, one kind of instrument error, and reads its angle from the native
 * object. The base gets the upcast pointer and the shared ownership flag, and Dispose deletes
 * through this type only when this wrapper owns the object.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ITrunnionAxisErrorProxy : IInstrumentErrorProxy {
  private HandleRef swigCPtr;

  public ITrunnionAxisErrorProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ITrunnionAxisErrorProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ITrunnionAxisErrorProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITrunnionAxisErrorProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ITrunnionAxisErrorProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual double getAngle() {
    // The angle is returned as the native side supplies it; this wrapper does not convert its
    // unit.
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ITrunnionAxisErrorProxy_getAngle(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
