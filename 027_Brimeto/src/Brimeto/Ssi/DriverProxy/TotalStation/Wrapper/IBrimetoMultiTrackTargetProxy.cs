/*
 * Wraps a native multi-track target as an ITargetProxy and adds reading, setting and listing of
 * its check-id modes, following the same pattern as the 360 target but with multi-track enum and
 * vector types. Every call uses the derived pointer and checks for a pending native exception
 * before returning.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IBrimetoMultiTrackTargetProxy : ITargetProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base keeps the upcast pointer and swigCPtr keeps the original one, so calls declared here
  /// reach the derived native type.
  /// </summary>
  public IBrimetoMultiTrackTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IBrimetoMultiTrackTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IBrimetoMultiTrackTargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IBrimetoMultiTrackTargetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // swigCMemOwn is the base's own field, so it is already false by the time base.Dispose
        // runs.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IBrimetoMultiTrackTargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual BrimetoMultiTrackCheckIdModeProxy getCheckIdMode() {
    // The native int is cast to BrimetoMultiTrackCheckIdModeProxy without any range check.
    BrimetoMultiTrackCheckIdModeProxy ret = (BrimetoMultiTrackCheckIdModeProxy)global::TotalStationTargets.NativeBindings.CSharp_IBrimetoMultiTrackTargetProxy_getCheckIdMode(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setCheckIdMode(BrimetoMultiTrackCheckIdModeProxy checkIdMode) {
    // The enum goes across as its int value, and any value rejected natively comes back as the
    // pending exception.
    global::TotalStationTargets.NativeBindings.CSharp_IBrimetoMultiTrackTargetProxy_setCheckIdMode(swigCPtr, (int)checkIdMode);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual BrimetoMultiTrackCheckIdModeVector listSupportedCheckIdModes() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_IBrimetoMultiTrackTargetProxy_listSupportedCheckIdModes(swigCPtr);
    // A zero pointer gives null. Otherwise the vector owns its native copy and should be disposed
    // by the caller.
    BrimetoMultiTrackCheckIdModeVector ret = (cPtr == IntPtr.Zero) ? null : new BrimetoMultiTrackCheckIdModeVector(cPtr, true);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
