/*
 * Wraps a native tracking interface so managed code can read the tracking state, list the
 * supported tracking modes, check whether a target is supported, start and stop tracking, and
 * register listeners for observations and state changes. A caller gets the proxy from a general
 * interface proxy through the static getSsiTracking, which returns a view that does not own the
 * native object. Every instance method passes this class's own native pointer to the native
 * bindings and then throws any exception the native side left pending. Dispose deletes the native
 * object only when this wrapper owns it, and then runs the base class cleanup.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Keeps a pointer of its own next to the one the base class holds, because the base receives the
/// upcast pointer while the tracking calls need the pointer of this exact type.
/// </summary>
public class ISsiTrackingProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The native bindings convert cPtr to the base interface's address before the base stores it.
  /// cMemoryOwn goes to the base, where the ownership flag lives. HandleRef keeps this wrapper from
  /// being collected while a native call that uses the pointer is running.
  /// </summary>
  public ISsiTrackingProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle, so the native side receives a null pointer instead of
  /// this method throwing.
  /// </summary>
  public static HandleRef getCPtr(ISsiTrackingProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiTrackingProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // swigCMemOwn is declared in the base, not here. Clearing it before the delete means
          // neither a second Dispose nor the base cleanup finds ownership still set.
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISsiTrackingProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // The base cleanup runs last, after ownership has already been cleared at this level.
      base.Dispose();
    }
  }

  /// <summary>
  /// A zero pointer from the native side becomes null. Otherwise the result is built with
  /// cMemoryOwn false, so disposing it never deletes the native interface it points to.
  /// </summary>
  public static ISsiTrackingProxy getSsiTracking(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_getSsiTracking(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    ISsiTrackingProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiTrackingProxy(cPtr, false);
    // Native errors are recorded during the call and thrown here as managed exceptions, after the
    // result wrapper has already been built.
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual TrackingStateProxy getTrackingState() {
    // The state arrives as an integer and is cast to the enum without a range check.
    TrackingStateProxy ret = (TrackingStateProxy)global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_getTrackingState(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual TrackingModeVector listSupportedTrackingModes() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_listSupportedTrackingModes(swigCPtr);
    // The caller owns the returned vector, and disposing or finalizing it deletes the native list.
    TrackingModeVector ret = (cPtr == IntPtr.Zero) ? null : new TrackingModeVector(cPtr, true);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual bool isTargetSupported(ITargetProxy target) {
    bool ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_isTargetSupported__SWIG_0(swigCPtr, ITargetProxy.GetHandleRef(target));
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual bool isTargetSupported(ITargetProxy target, TrackingModeProxy trackingMode) {
    bool ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_isTargetSupported__SWIG_1(swigCPtr, ITargetProxy.GetHandleRef(target), (int)trackingMode);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void startTracking() {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_startTracking__SWIG_0(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void startTracking(TrackingModeProxy trackingMode) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_startTracking__SWIG_1(swigCPtr, (int)trackingMode);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void stopTracking() {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_stopTracking(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// Only the listener's handle is passed; this proxy keeps no reference to the listener object
  /// after the call.
  /// </summary>
  public virtual void addTrackingObservationsListener(ITrackingObservationsListenerProxy listener) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_addTrackingObservationsListener(swigCPtr, ITrackingObservationsListenerProxy.GetHandleRef(listener));
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void removeTrackingObservationsListener(ITrackingObservationsListenerProxy listener) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_removeTrackingObservationsListener(swigCPtr, ITrackingObservationsListenerProxy.GetHandleRef(listener));
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void addTrackingStateChangedListener(ITrackingStateChangedListenerProxy listener) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_addTrackingStateChangedListener(swigCPtr, ITrackingStateChangedListenerProxy.GetHandleRef(listener));
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void removeTrackingStateChangedListener(ITrackingStateChangedListenerProxy listener) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTrackingProxy_removeTrackingStateChangedListener(swigCPtr, ITrackingStateChangedListenerProxy.GetHandleRef(listener));
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
