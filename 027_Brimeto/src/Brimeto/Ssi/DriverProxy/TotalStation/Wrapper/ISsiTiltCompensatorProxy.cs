/*
 * Lets callers read and switch the enabled state of a native tilt compensator through a managed
 * proxy. getSsiTiltCompensator obtains the proxy from a general interface proxy and returns null
 * when native code yields a zero pointer. The getter and setter forward the stored handle and
 * convert any error native code left pending into a thrown exception.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
using System;
using System.Runtime.InteropServices;

public class ISsiTiltCompensatorProxy : global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private System.Runtime.InteropServices.HandleRef ssiTiltCompensatorBaseP;

  internal static System.Runtime.InteropServices.HandleRef GetHandleRef(ISsiTiltCompensatorProxy obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.ssiTiltCompensatorBaseP;
  }

  /// <summary>
  /// cPtr is stored unchanged for this class's own calls, while the base class gets the converted
  /// pointer.
  /// </summary>
  internal ISsiTiltCompensatorProxy(System.IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltCompensatorProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    ssiTiltCompensatorBaseP = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  ~ISsiTiltCompensatorProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (ssiTiltCompensatorBaseP.Handle != System.IntPtr.Zero) {
        // Clearing ownership first keeps the finalizer's later Dispose from issuing a second
        // native delete.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISsiTiltCompensatorProxy(ssiTiltCompensatorBaseP);
        }
        ssiTiltCompensatorBaseP = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    ISsiTiltCompensatorProxy other = obj as ISsiTiltCompensatorProxy;
    if (other == null) {
        return false;
    }
    return ((ISsiTiltCompensatorProxy)obj).ssiTiltCompensatorBaseP.Handle.ToInt64() == ssiTiltCompensatorBaseP.Handle.ToInt64();
  }

  public override int GetHashCode() {
    // The hash comes from the same address Equals compares, so equal proxies hash alike.
    return (int)((System.IntPtr)ssiTiltCompensatorBaseP.Handle).ToInt64();
  }

  public virtual bool getEnabled() {
    bool ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltCompensatorProxy_getEnabled(ssiTiltCompensatorBaseP);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setEnabled(bool enabled) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltCompensatorProxy_setEnabled(ssiTiltCompensatorBaseP, enabled);
    // The native setter returns nothing, so this check is the only way a failure reaches the
    // caller.
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public static ISsiTiltCompensatorProxy getSsiTiltCompensator(global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    System.IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTiltCompensatorProxy_getSsiTiltCompensator(global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    // A non-null result borrows the native interface; disposing it only clears the handle.
    ISsiTiltCompensatorProxy ret = (cPtr == System.IntPtr.Zero) ? null : new ISsiTiltCompensatorProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
