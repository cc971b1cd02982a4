/*
 * Wraps a native multi-track passive target as an ITargetProxy with no calls of its own.
 * Construction splits the pointer between base and derived views, and Dispose frees the derived
 * object only when owned.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IBrimetoMultiTrackPassiveTargetProxy : ITargetProxy {
  private HandleRef swigCPtr;

  public IBrimetoMultiTrackPassiveTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IBrimetoMultiTrackPassiveTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IBrimetoMultiTrackPassiveTargetProxy obj) {
    // A null proxy is passed to native code as a zero pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IBrimetoMultiTrackPassiveTargetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IBrimetoMultiTrackPassiveTargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
