/*
 * Wraps a native tracking-observations event that can carry an observation container and an
 * invalid-observations exception. Both getters return non-owning wrappers, so disposing them never
 * deletes native data. Disposing this event deletes its native object only when owned, after which
 * the handle is zero.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class TrackingObservationsEventProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public TrackingObservationsEventProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef GetHandleRef(TrackingObservationsEventProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TrackingObservationsEventProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_TrackingObservationsEventProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A zero pointer gives null. If a native error is pending, it is thrown after the wrapper is
  /// made; that wrapper is non-owning, so its finalizer deletes nothing.
  /// </summary>
  public virtual InvalidTrackingObservationsExceptionProxy getException() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_TrackingObservationsEventProxy_getException(swigCPtr);
    InvalidTrackingObservationsExceptionProxy ret = (cPtr == IntPtr.Zero) ? null : new InvalidTrackingObservationsExceptionProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Uses the same conversion as getException: zero gives null, and any other pointer becomes a
  /// container wrapper that does not own its native memory.
  /// </summary>
  public virtual TSObservationContainerProxy getObservationContainer() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_TrackingObservationsEventProxy_getObservationContainer(swigCPtr);
    TSObservationContainerProxy ret = (cPtr == IntPtr.Zero) ? null : new TSObservationContainerProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Calls a separate native entry, but on the managed side it still rethrows any pending native
  /// error, so this getter can also throw.
  /// </summary>
  public virtual TSObservationContainerProxy getObservationContainerNoThrow() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_TrackingObservationsEventProxy_getObservationContainerNoThrow(swigCPtr);
    TSObservationContainerProxy ret = (cPtr == IntPtr.Zero) ? null : new TSObservationContainerProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
