/*
 * Wraps a native measurement parameter holding an EDM timeout as an int, exposing a setter, a
 * getter and the minimum and maximum limits reported natively. Every method passes this class's
 * handle to NativeBindings, then throws any exception left pending by the native call. Dispose
 * frees the native object only while this instance owns it, clears the handle and hands on to the
 * base Dispose.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class IMeasurementParameterEdmTimeoutProxy : IMeasurementParameterProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the upcast pointer while this class keeps the original, so the two levels
  /// may hold different addresses for one native object.
  /// </summary>
  internal IMeasurementParameterEdmTimeoutProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IMeasurementParameterEdmTimeoutProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandle(IMeasurementParameterEdmTimeoutProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IMeasurementParameterEdmTimeoutProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IMeasurementParameterEdmTimeoutProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Two wrappers are equal when their handles hold the same native address, whatever managed
  /// instance holds them; GetHashCode casts that address to int, which in an unchecked context
  /// keeps only its low 32 bits.
  /// </summary>
  public override bool Equals(object obj) {
  bool returnValue = false;
  if (obj is IMeasurementParameterEdmTimeoutProxy)
    returnValue = ((IMeasurementParameterEdmTimeoutProxy)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64();
  return returnValue;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual void setEdmTimeout(int edmTimeout) {
    NativeBindings.CSharp_IMeasurementParameterEdmTimeoutProxy_setEdmTimeout(swigCPtr, edmTimeout);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual int getEdmTimeout() {
    int ret = NativeBindings.CSharp_IMeasurementParameterEdmTimeoutProxy_getEdmTimeout(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual int getEdmTimeoutMinLimit() {
    int ret = NativeBindings.CSharp_IMeasurementParameterEdmTimeoutProxy_getEdmTimeoutMinLimit(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual int getEdmTimeoutMaxLimit() {
    int ret = NativeBindings.CSharp_IMeasurementParameterEdmTimeoutProxy_getEdmTimeoutMaxLimit(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}
}
