/*
 * Wraps a native high-power-laser target and adds a single read, the laser offset, to the
 * direct-reflex target wrapper it extends. Ownership, disposal, equality and hashing follow the
 * same native-pointer rules as that base.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class IDirectReflexHighPowerLaserTargetProxy : Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.IDirectReflexTargetProxy {
  private HandleRef swigCPtr;

  internal IDirectReflexHighPowerLaserTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IDirectReflexHighPowerLaserTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(IDirectReflexHighPowerLaserTargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IDirectReflexHighPowerLaserTargetProxy() {
    // A finalizer reaching here runs the same Dispose, so an owning wrapper that was never
    // disposed still deletes its native object once collected.
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IDirectReflexHighPowerLaserTargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(System.Object obj) {
    if (obj == null) return false;
    if (!(obj is IDirectReflexHighPowerLaserTargetProxy)) return false;
    return (swigCPtr.Handle.ToInt64() == ((IDirectReflexHighPowerLaserTargetProxy)obj).swigCPtr.Handle.ToInt64());
  }

  public override int GetHashCode() {
    return unchecked((int)swigCPtr.Handle.ToInt64());
  }

  public virtual double getLaserOffset() {
    double ret = NativeBindings.CSharp_IDirectReflexHighPowerLaserTargetProxy_getLaserOffset(swigCPtr);
    // The check comes after the native call, so a native failure surfaces as a managed exception
    // and ret is discarded.
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
