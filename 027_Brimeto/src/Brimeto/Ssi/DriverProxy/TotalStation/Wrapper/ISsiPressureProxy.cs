/*
 * Exposes a native pressure interface to managed code through one getter and a static lookup. The
 * getter passes the held native pointer to NativeBindings, then throws any exception the native
 * side recorded. Lifetime handling matches the other interface wrappers: Dispose frees the native
 * object only when the wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class ISsiPressureProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiPressureProxy(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_ISsiPressureProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetNativeHandle(ISsiPressureProxy obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiPressureProxy() {
    Dispose();
  }

  /// <summary>
  /// Zeroing the handle under the lock makes later Dispose calls, including the finalizer's, skip
  /// the native delete.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_ISsiPressureProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool ret;
    if (this == obj)
      ret = true;
    else if (obj == null || !(obj is ISsiPressureProxy))
      ret = false;
    else
      ret = (((ISsiPressureProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
    return ret;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// The double comes straight from the native call; no unit conversion is applied here.
  /// </summary>
  public virtual double getPressure() {
    double ret = NativeBindings.CSharp_ISsiPressureProxy_getPressure(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ISsiPressureProxy getSsiPressure(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    global::System.IntPtr cPtr = NativeBindings.CSharp_ISsiPressureProxy_getSsiPressure(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    // A zero pointer yields null. Otherwise the wrapper is created as a non-owner, so Dispose
    // leaves the native object alive.
    ISsiPressureProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ISsiPressureProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
