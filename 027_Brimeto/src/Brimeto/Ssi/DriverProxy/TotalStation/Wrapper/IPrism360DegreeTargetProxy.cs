/*
 * Adds target lock mode control to a native 360-degree prism target. A caller can list the lock
 * modes the device supports, read the current mode and set a new one. Modes travel as ints, and
 * every native call is followed by a pending-exception check.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IPrism360DegreeTargetProxy : ITargetProxy {
  private HandleRef swigCPtr;

  public IPrism360DegreeTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IPrism360DegreeTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IPrism360DegreeTargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPrism360DegreeTargetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IPrism360DegreeTargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// This is a raw int cast to the enum. An undefined number still yields an enum value, for
  /// example (Prism360DegreeTargetLockModeProxy)5.
  /// </summary>
  public virtual Prism360DegreeTargetLockModeProxy getTargetLockMode() {
    Prism360DegreeTargetLockModeProxy ret = (Prism360DegreeTargetLockModeProxy)global::TotalStationTargets.NativeBindings.CSharp_IPrism360DegreeTargetProxy_getTargetLockMode(swigCPtr);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Nothing here checks the mode against listSupportedTargetLockModes. An error recorded natively
  /// is thrown once the call returns.
  /// </summary>
  public virtual void setTargetLockMode(Prism360DegreeTargetLockModeProxy value) {
    global::TotalStationTargets.NativeBindings.CSharp_IPrism360DegreeTargetProxy_setTargetLockMode(swigCPtr, (int)value);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// The returned pointer is wrapped with ownership true, unlike the non-owning views built with
  /// false elsewhere. The Prism360DegreeTargetLockModeVector is therefore marked as owning its
  /// native storage.
  /// </summary>
  public virtual Prism360DegreeTargetLockModeVector listSupportedTargetLockModes() {
    Prism360DegreeTargetLockModeVector ret = new Prism360DegreeTargetLockModeVector(global::TotalStationTargets.NativeBindings.CSharp_IPrism360DegreeTargetProxy_listSupportedTargetLockModes(swigCPtr), true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
