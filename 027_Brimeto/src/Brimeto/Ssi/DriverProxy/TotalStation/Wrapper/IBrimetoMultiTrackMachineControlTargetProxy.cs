/*
 * Wraps a native multi-track machine-control target as an ITargetProxy with no calls of its own.
 * The class only manages two pointers: the upcast one held by the base and the derived one kept
 * here, which Dispose frees when owned.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IBrimetoMultiTrackMachineControlTargetProxy : ITargetProxy {
  private HandleRef swigCPtr;

  public IBrimetoMultiTrackMachineControlTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IBrimetoMultiTrackMachineControlTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IBrimetoMultiTrackMachineControlTargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IBrimetoMultiTrackMachineControlTargetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IBrimetoMultiTrackMachineControlTargetProxy(swigCPtr);
        }
        // After this, getCPtr hands out a zero pointer and a repeated Dispose skips the delete.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
