/*
 * Exposes a native list of tilt states as a read-only enumerable. size and getitem each call into
 * native code and rethrow any exception the native side left pending, and GetEnumerator builds on
 * both. Dispose deletes the native list only when this wrapper owns it and zeroes the handle, so
 * later disposal is skipped.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>A native list of TiltStateProxy values, read from native code on each access.</summary>
public class TiltStateVector : IEnumerable<TiltStateProxy>, IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public TiltStateVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Passing null yields a handle with a zero pointer rather than throwing.
  /// </summary>
  public static HandleRef getCPtr(TiltStateVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TiltStateVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_TiltStateVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual uint size() {
    uint ret = global::TotalStationTargets.NativeBindings.CSharp_TiltStateVector_size(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual TiltStateProxy getitem(int index) {
    TiltStateProxy ret = (TiltStateProxy)global::TotalStationTargets.NativeBindings.CSharp_TiltStateVector_getitem(swigCPtr, index);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public IEnumerator<TiltStateProxy> GetEnumerator() {
    // size() is read again before every item. The int index is compared with the uint count by
    // widening both to long, and an empty list yields nothing.
    for (int i = 0; i < size(); i++)
      yield return getitem(i);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
}

}
