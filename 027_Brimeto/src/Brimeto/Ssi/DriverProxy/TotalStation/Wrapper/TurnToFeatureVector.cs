/*
 * Holds a native turn-to-feature list only to manage its lifetime and offers no access to items.
 * Dispose deletes the native list once, when owned, zeroes the handle so a repeated Dispose does
 * nothing, and suppresses the finalizer.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class TurnToFeatureVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public TurnToFeatureVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef GetHandleRef(TurnToFeatureVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TurnToFeatureVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_TurnToFeatureVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

}
