/*
 * Wraps a native direct-reflex target on top of the general target wrapper and adds a laser
 * pointer switch that can be set and read back. Each call goes to native code with this level's
 * pointer and rethrows any pending native exception. Dispose deletes the native object only when
 * this wrapper owns it, then hands off to the base.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class IDirectReflexTargetProxy : Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy {
  private HandleRef swigCPtr;

  internal IDirectReflexTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IDirectReflexTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(IDirectReflexTargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IDirectReflexTargetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // A zero handle means Dispose has already run at this level, so repeated calls skip the
      // native delete and only rerun the base chain.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IDirectReflexTargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(System.Object obj) {
    if (obj == null) return false;
    if (!(obj is IDirectReflexTargetProxy)) return false;
    return (swigCPtr.Handle.ToInt64() == ((IDirectReflexTargetProxy)obj).swigCPtr.Handle.ToInt64());
  }

  public override int GetHashCode() {
    return unchecked((int)swigCPtr.Handle.ToInt64());
  }

  public virtual void setLaserPointerActive(bool activeState) {
    // The flag is passed straight through. getLaserPointerActive reads it back from native state,
    // not from a managed copy.
    NativeBindings.CSharp_IDirectReflexTargetProxy_setLaserPointerActive(swigCPtr, activeState);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual bool getLaserPointerActive() {
    bool ret = NativeBindings.CSharp_IDirectReflexTargetProxy_getLaserPointerActive(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
