/*
 * Wraps a native active-track 360 target as an ITargetProxy and adds no calls of its own. The base
 * gets the upcast pointer and this class keeps the derived one. Dispose deletes the native object
 * only when this proxy owns it, then lets the base release its handle.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IBrimetoActiveTrack360TargetProxy : ITargetProxy {
  private HandleRef swigCPtr;

  public IBrimetoActiveTrack360TargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IBrimetoActiveTrack360TargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IBrimetoActiveTrack360TargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IBrimetoActiveTrack360TargetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IBrimetoActiveTrack360TargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
