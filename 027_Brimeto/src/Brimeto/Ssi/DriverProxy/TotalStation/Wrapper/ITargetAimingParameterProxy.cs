/*
 * Wraps a native target-aiming parameter handle and deletes the native object on dispose only when
 * this wrapper owns it. Each call passes the stored handle to NativeBindings and then rethrows any
 * exception left pending there. The static getters narrow a parameter to a specific kind and
 * return null when the native conversion yields a zero pointer. The wrappers they return do not
 * own their memory, so disposing them leaves the native object alive.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class ITargetAimingParameterProxy : IDisposable {
  internal ITargetAimingParameterProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native calls receive a null pointer rather than
  /// throwing in managed code.
  /// </summary>
  internal static HandleRef getCPtr(ITargetAimingParameterProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITargetAimingParameterProxy() {
    Dispose();
  }

  /// <summary>
  /// Clearing swigCMemOwn before the delete and zeroing the handle afterwards mean that a later
  /// call, whether explicit or from the finalizer, deletes nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        NativeBindings.delete_ITargetAimingParameterProxy(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is ITargetAimingParameterProxy)
      equal = (((ITargetAimingParameterProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equal;
  }

  /// <summary>
  /// Wrappers with equal handles hash alike, which matches Equals, and a disposed wrapper hashes as
  /// 0.
  /// </summary>
  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual TargetAimingParameterTypeProxy getTargetAimingParameterType() {
    int ret = NativeBindings.ITargetAimingParameterProxy_getTargetAimingParameterType(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    // The native int is cast straight to the enum, and the value is not checked against its
    // defined members.
    return (TargetAimingParameterTypeProxy)ret;
  }

  public static ITargetAimingParameterLostTargetFollowTimeProxy getTargetAimingParameterLostTargetFollowTime(ITargetAimingParameterProxy iObj) {
    IntPtr cPtr = NativeBindings.ITargetAimingParameterProxy2ITargetAimingParameterLostTargetFollowTimeProxy(ITargetAimingParameterProxy.getCPtr(iObj));
    ITargetAimingParameterLostTargetFollowTimeProxy ret = (cPtr == IntPtr.Zero) ? null : new ITargetAimingParameterLostTargetFollowTimeProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ITargetAimingParameterKnobSpeedProxy getTargetAimingParameterKnobSpeed(ITargetAimingParameterProxy iObj) {
    IntPtr cPtr = NativeBindings.ITargetAimingParameterProxy2ITargetAimingParameterKnobSpeedProxy(ITargetAimingParameterProxy.getCPtr(iObj));
    ITargetAimingParameterKnobSpeedProxy ret = (cPtr == IntPtr.Zero) ? null : new ITargetAimingParameterKnobSpeedProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  protected bool swigCMemOwn;
  private HandleRef swigCPtr;

}
}
