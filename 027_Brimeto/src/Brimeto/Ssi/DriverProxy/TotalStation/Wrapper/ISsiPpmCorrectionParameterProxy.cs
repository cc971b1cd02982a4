/*
 * Exposes a native PPM correction parameter interface to managed code, with read-only access to a
 * carrier wavelength and a refractive index. Each getter passes the held native pointer to
 * NativeBindings and rethrows any exception left pending by the call. Instances come from
 * getSsiPpmCorrectionParameter, which looks the interface up on a general interface object.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class ISsiPpmCorrectionParameterProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class gets the upcast base-interface pointer, and this class keeps the original for
  /// its own calls.
  /// </summary>
  internal ISsiPpmCorrectionParameterProxy(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_ISsiPpmCorrectionParameterProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetNativeHandle(ISsiPpmCorrectionParameterProxy obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiPpmCorrectionParameterProxy() {
    Dispose();
  }

  /// <summary>
  /// Only an owning wrapper deletes the native object; a non-owning one only zeroes its handle.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_ISsiPpmCorrectionParameterProxy(swigCPtr);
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
    else if (obj == null || !(obj is ISsiPpmCorrectionParameterProxy))
      ret = false;
    else
      ret = (((ISsiPpmCorrectionParameterProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
    return ret;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// The value is returned as produced by the native call, with no conversion or validation on the
  /// managed side.
  /// </summary>
  public virtual double getCarrierWaveLength() {
    double ret = NativeBindings.CSharp_ISsiPpmCorrectionParameterProxy_getCarrierWaveLength(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getRefractiveIndex() {
    double ret = NativeBindings.CSharp_ISsiPpmCorrectionParameterProxy_getRefractiveIndex(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ISsiPpmCorrectionParameterProxy getSsiPpmCorrectionParameter(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    global::System.IntPtr cPtr = NativeBindings.CSharp_ISsiPpmCorrectionParameterProxy_getSsiPpmCorrectionParameter(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    // A zero result becomes null, so an object without this interface yields null instead of a
    // wrapper. Wrappers made here do not own the native object.
    ISsiPpmCorrectionParameterProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ISsiPpmCorrectionParameterProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
