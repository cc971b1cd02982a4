/*
 * Wraps a native tilt-changed event so managed code can read the tilt it carries and release the
 * native object at most once. The constructor stores the pointer and whether this wrapper owns it.
 * Dispose, run directly or by the finalizer, deletes the native object only when owned and then
 * zeroes the handle, so a second Dispose does nothing.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class TiltChangedEventProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public TiltChangedEventProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef GetHandleRef(TiltChangedEventProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TiltChangedEventProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_TiltChangedEventProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A zero native pointer gives null. Any other pointer is wrapped with ownership false, so
  /// disposing the returned tilt never deletes the native tilt.
  /// </summary>
  public virtual LevelTiltProxy getTilt() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_TiltChangedEventProxy_getTilt(swigCPtr);
    LevelTiltProxy ret = (cPtr == IntPtr.Zero) ? null : new LevelTiltProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
