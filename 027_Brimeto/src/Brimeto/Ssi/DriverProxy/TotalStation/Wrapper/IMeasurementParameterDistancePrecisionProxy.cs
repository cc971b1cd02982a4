/*
 * Wraps a native measurement parameter that holds a distance standard deviation as a double, with
 * a setter, a getter and getters for the minimum and maximum limits the native side reports. Each
 * method forwards this class's handle to NativeBindings and then rethrows any exception the native
 * side left pending, so native errors surface as managed exceptions after the call returns.
 * Dispose deletes the native object only while this instance owns it, zeroes the handle and then
 * calls the base Dispose.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class IMeasurementParameterDistancePrecisionProxy : IMeasurementParameterProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class is given the pointer returned by the upcast call, while this class stores the
  /// original pointer, so each level addresses the native object through its own handle.
  /// </summary>
  internal IMeasurementParameterDistancePrecisionProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IMeasurementParameterDistancePrecisionProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandle(IMeasurementParameterDistancePrecisionProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IMeasurementParameterDistancePrecisionProxy() {
    Dispose();
  }

  /// <summary>
  /// Clearing swigCMemOwn before the delete and zeroing the handle make a repeated call skip the
  /// native delete, and GC.SuppressFinalize stops the finalizer from running Dispose again after an
  /// explicit call.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IMeasurementParameterDistancePrecisionProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
  bool returnValue = false;
  if (obj is IMeasurementParameterDistancePrecisionProxy)
    returnValue = ((IMeasurementParameterDistancePrecisionProxy)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64();
  return returnValue;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual void setStandardDeviation(double standardDeviation) {
    NativeBindings.CSharp_IMeasurementParameterDistancePrecisionProxy_setStandardDeviation(swigCPtr, standardDeviation);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual double getStandardDeviation() {
    double ret = NativeBindings.CSharp_IMeasurementParameterDistancePrecisionProxy_getStandardDeviation(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getStandardDeviationMinLimit() {
    double ret = NativeBindings.CSharp_IMeasurementParameterDistancePrecisionProxy_getStandardDeviationMinLimit(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getStandardDeviationMaxLimit() {
    double ret = NativeBindings.CSharp_IMeasurementParameterDistancePrecisionProxy_getStandardDeviationMaxLimit(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}
}
