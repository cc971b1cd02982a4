/*
 * Holds a native vector of spherical 3D points with no element access of its own; the wrapper
 * deletes the native vector on Dispose or finalization when it owns it.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class Spherical3DPointVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public Spherical3DPointVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef GetCPtr(Spherical3DPointVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Spherical3DPointVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Ownership was cleared just before this call, so neither a repeated Dispose nor the
          // finalizer deletes the vector again.
          global::TotalStationTargets.NativeBindings.CSharp_delete_Spherical3DPointVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

}
