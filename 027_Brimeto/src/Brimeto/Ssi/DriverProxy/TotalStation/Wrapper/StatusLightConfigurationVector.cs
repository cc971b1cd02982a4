/*
 * Wraps a native vector of status light configurations behind a handle, so managed code can create
 * one, append items, count and read them, and enumerate them with foreach. Every native call
 * passes the handle to the bindings and then checks for a pending native exception, rethrowing it
 * as a managed exception. Items read back are new wrappers created without ownership of their
 * native memory. Dispose, called directly or by the finalizer, deletes the native vector at most
 * once, and only if this wrapper owns it, then zeroes the handle.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>A native list of IStatusLightConfigurationProxy values, read from native code on each access.</summary>
public class StatusLightConfigurationVector : IEnumerable<IStatusLightConfigurationProxy>, IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable while a native call uses the pointer; Dispose sets it
  /// to a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native vector; Dispose clears it before deleting,
  /// so a repeated Dispose never deletes twice.
  /// </summary>
  protected bool swigCMemOwn;

  public StatusLightConfigurationVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Creates a fresh native vector and takes ownership of it, so Dispose will delete it.
  /// </summary>
  public StatusLightConfigurationVector() : this(global::TotalStationTargets.NativeBindings.CSharp_new_StatusLightConfigurationVector(), true) {
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public static HandleRef getCPtr(StatusLightConfigurationVector obj) {
    // A null wrapper maps to a zero handle, so callers can pass null through to native code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StatusLightConfigurationVector() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock serialises concurrent Dispose calls, so the owned check and the delete happen as
    // one step.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_StatusLightConfigurationVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even when the handle was already zero, so the finalizer never reruns after any
      // Dispose.
      GC.SuppressFinalize(this);
    }
  }

  public virtual void Add(IStatusLightConfigurationProxy configuration) {
    global::TotalStationTargets.NativeBindings.CSharp_StatusLightConfigurationVector_Add(swigCPtr, IStatusLightConfigurationProxy.getCPtr(configuration));
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual uint size() {
    uint ret = global::TotalStationTargets.NativeBindings.CSharp_StatusLightConfigurationVector_size(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual IStatusLightConfigurationProxy getitem(int index) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_StatusLightConfigurationVector_getitem(swigCPtr, index);
    // A zero pointer becomes null; otherwise the item wrapper is built with ownership false, so
    // disposing it leaves the vector's memory alone.
    IStatusLightConfigurationProxy ret = (cPtr == IntPtr.Zero) ? null : new IStatusLightConfigurationProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public IEnumerator<IStatusLightConfigurationProxy> GetEnumerator() {
    // size() is re-read on every pass, so a vector of 3 items costs 4 size calls and 3 getitem
    // calls, and items added during enumeration are visited.
    for (int i = 0; i < size(); i++)
      yield return getitem(i);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
}

}
