/*
 * Exposes a temperature reading from a native interface through a managed proxy. getSsiTemperature
 * looks the interface up from another interface proxy and returns null when native code gives back
 * a zero pointer. getTemperature then forwards the stored handle and rethrows any exception native
 * code left pending.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
using System;
using System.Runtime.InteropServices;

public class ISsiTemperatureProxy : global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private System.Runtime.InteropServices.HandleRef ssiTemperatureBaseP;

  internal static System.Runtime.InteropServices.HandleRef GetHandleRef(ISsiTemperatureProxy obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.ssiTemperatureBaseP;
  }

  internal ISsiTemperatureProxy(System.IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiTemperatureProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    // HandleRef ties this proxy to the pointer, so the wrapper stays reachable for the length of
    // each native call that uses it.
    ssiTemperatureBaseP = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  ~ISsiTemperatureProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (ssiTemperatureBaseP.Handle != System.IntPtr.Zero) {
        // Only an owning proxy deletes the native object; a borrowed one just drops its handle.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISsiTemperatureProxy(ssiTemperatureBaseP);
        }
        ssiTemperatureBaseP = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    ISsiTemperatureProxy other = obj as ISsiTemperatureProxy;
    if (other == null) {
        return false;
    }
    return ((ISsiTemperatureProxy)obj).ssiTemperatureBaseP.Handle.ToInt64() == ssiTemperatureBaseP.Handle.ToInt64();
  }

  public override int GetHashCode() {
    return (int)((System.IntPtr)ssiTemperatureBaseP.Handle).ToInt64();
  }

  public virtual double getTemperature() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiTemperatureProxy_getTemperature(ssiTemperatureBaseP);
    // The value is read before the pending check, so it is thrown away if native code reported an
    // error.
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ISsiTemperatureProxy getSsiTemperature(global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    System.IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTemperatureProxy_getSsiTemperature(global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    // Passing false leaves the native interface's lifetime with the object it was obtained from.
    ISsiTemperatureProxy ret = (cPtr == System.IntPtr.Zero) ? null : new ISsiTemperatureProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
