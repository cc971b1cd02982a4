/*
 * Wraps a native angle observation whose one query returns the spherical angles as another proxy.
 * Construction, handle lookup, equality and disposal follow the shared wrapper pattern: the base
 * gets the upcast pointer, the native object is deleted only when owned, and equality and hashing
 * use the raw handle.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class IAngleObservationProxy : ITSObservationProxy {
  private HandleRef swigCPtr;

  internal IAngleObservationProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IAngleObservationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(IAngleObservationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAngleObservationProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IAngleObservationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IAngleObservationProxy) {
      // Two wrappers over the same native address compare equal. After both are disposed their
      // handles are zero, so they also compare equal.
      equal = (((IAngleObservationProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy getAngles() {
    // Ownership is passed as false, so disposing the returned angles never deletes the native
    // object. The wrapper is built before the pending-exception check.
    Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy ret = new Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy(NativeBindings.CSharp_IAngleObservationProxy_getAngles(swigCPtr), false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
