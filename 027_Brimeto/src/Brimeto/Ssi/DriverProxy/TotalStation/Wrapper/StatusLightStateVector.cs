/*
 * Wraps a read-only native vector of status light states: it is only ever built from a pointer
 * supplied by other code, and it can be counted, indexed and enumerated. Handle, ownership and
 * Dispose follow the same single-delete rules as the configuration vector, and each native call is
 * followed by a pending-exception check.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>A native list of StatusLightStateProxy values, read from native code on each access.</summary>
public class StatusLightStateVector : IEnumerable<StatusLightStateProxy>, IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native vector; cleared before the delete so it runs once.
  /// </summary>
  protected bool swigCMemOwn;

  public StatusLightStateVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(StatusLightStateVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StatusLightStateVector() {
    Dispose();
  }

  public virtual void Dispose() {
    // Serialises concurrent Dispose calls around the owned check and the delete.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_StatusLightStateVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual uint size() {
    uint ret = global::TotalStationTargets.NativeBindings.CSharp_StatusLightStateVector_size(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual StatusLightStateProxy getitem(int index) {
    // The native result is cast straight to StatusLightStateProxy, so unlike the configuration
    // vector there is no null check and no ownership flag.
    StatusLightStateProxy ret = (StatusLightStateProxy)global::TotalStationTargets.NativeBindings.CSharp_StatusLightStateVector_getitem(swigCPtr, index);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public IEnumerator<StatusLightStateProxy> GetEnumerator() {
    // The count is fetched again on each pass, costing one extra size call per item.
    for (int i = 0; i < size(); i++)
      yield return getitem(i);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
}

}
