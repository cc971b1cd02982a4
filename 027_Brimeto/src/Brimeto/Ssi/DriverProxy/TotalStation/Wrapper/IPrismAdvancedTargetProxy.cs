/*
 * Advanced prism target wrapper with a working mode that can be read, set and listed, plus a
 * read-only target state. Callers can compare getWorkingMode with listSupportedWorkingModes before
 * calling setWorkingMode. Values pass through native code as ints or vector pointers, and pending
 * native errors are thrown after each call.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IPrismAdvancedTargetProxy : ITargetProxy {
  private HandleRef swigCPtr;

  public IPrismAdvancedTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IPrismAdvancedTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IPrismAdvancedTargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPrismAdvancedTargetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IPrismAdvancedTargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The int from native code is cast directly, so the result can fall outside the declared
  /// WorkingModeProxy members.
  /// </summary>
  public virtual WorkingModeProxy getWorkingMode() {
    WorkingModeProxy ret = (WorkingModeProxy)global::TotalStationTargets.NativeBindings.CSharp_IPrismAdvancedTargetProxy_getWorkingMode(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// If the native side records an error while applying the mode, the native call has already
  /// finished and the error is thrown here.
  /// </summary>
  public virtual void setWorkingMode(WorkingModeProxy value) {
    global::TotalStationTargets.NativeBindings.CSharp_IPrismAdvancedTargetProxy_setWorkingMode(swigCPtr, (int)value);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// This gives a read-only TargetStateProxy, cast from an int with the same lack of validation as
  /// the working mode.
  /// </summary>
  public virtual TargetStateProxy getState() {
    TargetStateProxy ret = (TargetStateProxy)global::TotalStationTargets.NativeBindings.CSharp_IPrismAdvancedTargetProxy_getState(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The pointer is wrapped with ownership true, so the WorkingModeVector is marked as owning its
  /// native storage. Each call yields a separate wrapper.
  /// </summary>
  public virtual WorkingModeVector listSupportedWorkingModes() {
    WorkingModeVector ret = new WorkingModeVector(global::TotalStationTargets.NativeBindings.CSharp_IPrismAdvancedTargetProxy_listSupportedWorkingModes(swigCPtr), true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
