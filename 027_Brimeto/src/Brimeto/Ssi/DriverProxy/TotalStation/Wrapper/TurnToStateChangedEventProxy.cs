/*
 * Wraps a native event object that carries one turn-to state, holding its address and an ownership
 * flag. The public constructor creates and owns the native event; Dispose, also run by the
 * finalizer, deletes it only while owned. The state crosses the boundary as an int, cast from and
 * back to the TurnToStateProxy enum, and any pending native exception is rethrown after each call.
 */
using TotalStationTargets;
using System;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class TurnToStateChangedEventProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal TurnToStateChangedEventProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(TurnToStateChangedEventProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TurnToStateChangedEventProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Flag cleared before deletion, so repeated Dispose calls delete at most once.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_TurnToStateChangedEventProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is TurnToStateChangedEventProxy)
      equal = (((TurnToStateChangedEventProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// The enum is passed as its int value, so TurnToStateProxy's numbers must match the native state
  /// values.
  /// </summary>
  public TurnToStateChangedEventProxy(TurnToStateProxy turntostate) : this(NativeBindings.CSharp_new_TurnToStateChangedEventProxy((int)turntostate), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual TurnToStateProxy getTurnToState() {
    int ret = NativeBindings.CSharp_TurnToStateChangedEventProxy_getTurnToState(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    // The cast has no range check; an int outside the named members still becomes a
    // TurnToStateProxy value.
    return (TurnToStateProxy)ret;
  }

}

}
