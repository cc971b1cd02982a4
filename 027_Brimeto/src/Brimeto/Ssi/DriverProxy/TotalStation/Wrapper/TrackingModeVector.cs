/*
 * Exposes a native list of tracking modes as a read-only enumerable. size and getitem call into
 * native code on each use and rethrow a pending native error. GetEnumerator walks the indices
 * through both, and Dispose releases the native list only when this wrapper owns it.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>A native list of TrackingModeProxy values, read from native code on each access.</summary>
public class TrackingModeVector : IEnumerable<TrackingModeProxy>, IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public TrackingModeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null vector gives a zero-pointer handle, so native calls receive a null pointer instead of
  /// raising a managed exception here.
  /// </summary>
  public static HandleRef getCPtr(TrackingModeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TrackingModeVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_TrackingModeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual uint size() {
    uint ret = global::TotalStationTargets.NativeBindings.CSharp_TrackingModeVector_size(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The index goes to native code unchecked. The result is cast to TrackingModeProxy and returned
  /// only if no native error is pending.
  /// </summary>
  public virtual TrackingModeProxy getitem(int index) {
    TrackingModeProxy ret = (TrackingModeProxy)global::TotalStationTargets.NativeBindings.CSharp_TrackingModeVector_getitem(swigCPtr, index);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public IEnumerator<TrackingModeProxy> GetEnumerator() {
    // Because size() is called on each step, items are read lazily from the native list. Comparing
    // int with uint widens both to long, so an empty list ends at once.
    for (int i = 0; i < size(); i++)
      yield return getitem(i);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
}

}
