/*
 * Base wrapper for a native measurement parameter: it holds the native address, an ownership flag
 * that subclasses also read and clear, and the type query. Its static getters turn a general
 * parameter into a specific kind by asking native code for a cast; a zero result means the
 * parameter is not of that kind and yields null. Every native call is followed by a check of
 * NativeBindings.PendingException so native errors surface as C# exceptions.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class IMeasurementParameterProxy : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object; it is cleared before deletion so the delete
  /// runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal IMeasurementParameterProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(IMeasurementParameterProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IMeasurementParameterProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // A wrapper that is already disposed or was built on a zero address skips deletion but still
      // suppresses finalization.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IMeasurementParameterProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Equality is by native address, so two wrappers around the same native object are equal, and
  /// any two disposed wrappers, both zeroed, are equal as well.
  /// </summary>
  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IMeasurementParameterProxy) {
      equal = (((IMeasurementParameterProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    }
    return equal;
  }

  public override int GetHashCode() {
    // Hashes the native address cast to int, which keeps equal wrappers on equal hash codes.
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual MeasurementParameterTypeProxy getMeasurementParameterType() {
    int ret = NativeBindings.CSharp_IMeasurementParameterProxy_getMeasurementParameterType(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return (MeasurementParameterTypeProxy)ret;
  }

  public static IMeasurementParameterDistancePrecisionProxy getMeasurementParameterDistancePrecision(IMeasurementParameterProxy iObj) {
    IntPtr cPtr = NativeBindings.CSharp_IMeasurementParameterProxy_getMeasurementParameterDistancePrecision(IMeasurementParameterProxy.GetCPtr(iObj));
    // The wrapper is made with ownership false, so disposing it never deletes the native object,
    // which is still reached through iObj's address; a null iObj sends a zero address.
    IMeasurementParameterDistancePrecisionProxy ret = (cPtr == IntPtr.Zero) ? null : new IMeasurementParameterDistancePrecisionProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static IMeasurementParameterModeProxy getMeasurementParameterMode(IMeasurementParameterProxy iObj) {
    IntPtr cPtr = NativeBindings.CSharp_IMeasurementParameterProxy_getMeasurementParameterMode(IMeasurementParameterProxy.GetCPtr(iObj));
    IMeasurementParameterModeProxy ret = (cPtr == IntPtr.Zero) ? null : new IMeasurementParameterModeProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static IMeasurementParameterPointListProxy getMeasurementParameterPointList(IMeasurementParameterProxy iObj) {
    IntPtr cPtr = NativeBindings.CSharp_IMeasurementParameterProxy_getMeasurementParameterPointList(IMeasurementParameterProxy.GetCPtr(iObj));
    IMeasurementParameterPointListProxy ret = (cPtr == IntPtr.Zero) ? null : new IMeasurementParameterPointListProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static IMeasurementParameterEdmTimeoutProxy getMeasurementParameterEdmTimeout(IMeasurementParameterProxy iObj) {
    IntPtr cPtr = NativeBindings.CSharp_IMeasurementParameterProxy_getMeasurementParameterEdmTimeout(IMeasurementParameterProxy.GetCPtr(iObj));
    IMeasurementParameterEdmTimeoutProxy ret = (cPtr == IntPtr.Zero) ? null : new IMeasurementParameterEdmTimeoutProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
