/*
 * Wraps a native tilt-state-changed event and reports the tilt state it carries. The constructor
 * records whether the wrapper owns the pointer. Dispose, called directly or from the finalizer,
 * deletes the native event only if owned and then zeroes the handle, so repeated calls do nothing.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class TiltStateChangedEventProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public TiltStateChangedEventProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef GetHandleRef(TiltStateChangedEventProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TiltStateChangedEventProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_TiltStateChangedEventProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual TiltStateProxy getTiltState() {
    // The native result is cast to TiltStateProxy without a check. If the call left a native error
    // pending, that error is rethrown before the value is returned.
    TiltStateProxy ret = (TiltStateProxy)global::TotalStationTargets.NativeBindings.CSharp_TiltStateChangedEventProxy_getTiltState(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
