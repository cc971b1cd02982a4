/*
 * Wraps a native tilt interface. Callers register listeners for tilt-state, tilt-value and
 * streaming-state changes, query which tilt states are supported, read the current tilt, and start
 * or stop streaming of tilt values. Each method passes this proxy's handle and its arguments to a
 * NativeBindings entry point, then throws any exception native code left pending. getSsiTilt
 * obtains an instance from another interface proxy; it returns null for a zero native pointer, and
 * its result does not own the native object.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
using System;
using System.Runtime.InteropServices;

public class ISsiTiltProxy : global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  /// <summary>
  /// Unconverted native pointer used by every tilt call below; it becomes zero after Dispose.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef ssiTiltBaseP;

  internal static System.Runtime.InteropServices.HandleRef GetHandleRef(ISsiTiltProxy obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.ssiTiltBaseP;
  }

  /// <summary>
  /// The base class is built from the pointer as converted by CSharp_ISsiTiltProxy_SWIGUpcast, and
  /// this class keeps the raw pointer for its own bindings.
  /// </summary>
  internal ISsiTiltProxy(System.IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    ssiTiltBaseP = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  ~ISsiTiltProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (ssiTiltBaseP.Handle != System.IntPtr.Zero) {
        // Only an owning proxy deletes; the flag is cleared first so a repeat Dispose skips the
        // delete.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISsiTiltProxy(ssiTiltBaseP);
        }
        ssiTiltBaseP = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    ISsiTiltProxy other = obj as ISsiTiltProxy;
    if (other == null) {
        return false;
    }
    // Compares native addresses, so separate proxies over one native tilt interface are equal.
    return ((ISsiTiltProxy)obj).ssiTiltBaseP.Handle.ToInt64() == ssiTiltBaseP.Handle.ToInt64();
  }

  public override int GetHashCode() {
    return (int)((System.IntPtr)ssiTiltBaseP.Handle).ToInt64();
  }

  public virtual void addTiltStateChangedListener(ITiltStateChangedListenerProxy listener) {
    // The listener goes to native code by handle; a null listener arrives as a zero handle.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_addTiltStateChangedListener(ssiTiltBaseP, ITiltStateChangedListenerProxy.GetHandleRef(listener));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void removeTiltStateChangedListener(ITiltStateChangedListenerProxy listener) {
    // Passes the listener's handle in the same form as the matching add call.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_removeTiltStateChangedListener(ssiTiltBaseP, ITiltStateChangedListenerProxy.GetHandleRef(listener));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void addTiltChangedListener(ITiltChangedListenerProxy listener) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_addTiltChangedListener(ssiTiltBaseP, ITiltChangedListenerProxy.GetHandleRef(listener));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void removeTiltChangedListener(ITiltChangedListenerProxy listener) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_removeTiltChangedListener(ssiTiltBaseP, ITiltChangedListenerProxy.GetHandleRef(listener));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void addStreamingStateChangedListener(global::Brimeto.Ssi.DriverProxy.Common.Wrapper.IStreamingStateChangedListenerProxy listener) {
    // Streaming listeners belong to the common wrapper namespace and are converted with that
    // class's getCPtr instead of GetHandleRef.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_addStreamingStateChangedListener(ssiTiltBaseP, global::Brimeto.Ssi.DriverProxy.Common.Wrapper.IStreamingStateChangedListenerProxy.getCPtr(listener));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void removeStreamingStateChangedListener(global::Brimeto.Ssi.DriverProxy.Common.Wrapper.IStreamingStateChangedListenerProxy listener) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_removeStreamingStateChangedListener(ssiTiltBaseP, global::Brimeto.Ssi.DriverProxy.Common.Wrapper.IStreamingStateChangedListenerProxy.getCPtr(listener));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual global::Brimeto.Ssi.DriverProxy.Common.Wrapper.StreamingStateProxy getStreamingState() {
    int ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_getStreamingState(ssiTiltBaseP);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    // The native int is cast straight to the enum, so a value with no matching member is returned
    // unchanged.
    return (global::Brimeto.Ssi.DriverProxy.Common.Wrapper.StreamingStateProxy)ret;
  }

  public virtual TiltStateVector listSupportedTiltStates() {
    // true: the returned vector owns its native memory.
    TiltStateVector ret = new TiltStateVector(global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_listSupportedTiltStates(ssiTiltBaseP), true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual bool isTiltStateSupported(TiltStateProxy tiltState) {
    // The enum travels to native code as its int value.
    bool ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_isTiltStateSupported(ssiTiltBaseP, (int)tiltState);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual LevelTiltProxy getTilt() {
    // false: native code keeps ownership of the returned tilt, and disposing the proxy does not
    // delete it.
    LevelTiltProxy ret = new LevelTiltProxy(global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_getTilt(ssiTiltBaseP), false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void startStreamingTiltValues() {
    // This class does not track whether streaming is running; that state is read back from native
    // code through getStreamingState.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_startStreamingTiltValues(ssiTiltBaseP);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void stopStreamingTiltValues() {
    // Returns nothing, so a failure to stop surfaces only as the pending exception thrown below.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_stopStreamingTiltValues(ssiTiltBaseP);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public static ISsiTiltProxy getSsiTilt(global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    System.IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltProxy_getSsiTilt(global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    // A zero pointer gives null; otherwise the proxy borrows the interface and never deletes it.
    ISsiTiltProxy ret = (cPtr == System.IntPtr.Zero) ? null : new ISsiTiltProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
