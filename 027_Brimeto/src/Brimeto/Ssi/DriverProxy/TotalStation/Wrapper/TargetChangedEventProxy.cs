/*
 * Wraps a native target-changed event that carries an ITargetProxy. The public constructor builds
 * the native object from a target's handle and owns it, deleting it once on Dispose or
 * finalization. Equality and hashing are based on the native address rather than the .NET
 * reference.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper{

public class TargetChangedEventProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer. cMemoryOwn controls whether Dispose deletes the native
  /// object.
  /// </summary>
  internal TargetChangedEventProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(TargetChangedEventProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TargetChangedEventProxy() {
    Dispose();
  }

  /// <summary>
  /// Drops ownership before the native delete and zeroes the handle afterwards, so repeated Dispose
  /// calls do nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_TargetChangedEventProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Two separately created wrappers compare equal when they refer to the same native object.
  /// </summary>
  public override bool Equals(object obj)
  {
      if (obj == null || !(obj is TargetChangedEventProxy))
          return false;
      return this.swigCPtr.Handle.ToInt64() == ((TargetChangedEventProxy) obj).swigCPtr.Handle.ToInt64();
  }

  public override int GetHashCode()
  {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// Sends the target's handle to the native constructor, and this wrapper takes ownership of the
  /// created event.
  /// </summary>
  public TargetChangedEventProxy(ITargetProxy target) : this(NativeBindings.CSharp_new_TargetChangedEventProxy(ITargetProxy.GetHandleRef(target)), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public ITargetProxy getTarget() {
    // The returned ITargetProxy is built with ownership false, so disposing it does not delete the
    // native target.
    ITargetProxy ret = new ITargetProxy(NativeBindings.CSharp_TargetChangedEventProxy_getTarget(swigCPtr), false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}
}
