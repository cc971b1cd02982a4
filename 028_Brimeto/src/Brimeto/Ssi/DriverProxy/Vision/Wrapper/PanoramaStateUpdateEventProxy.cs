/*
 * Wraps a native panorama-state update event that carries one PanoramaStateProxy value. The
 * constructor that takes a state creates an owned native event and passes the enum as its int
 * value. The pointer constructor wraps an existing event with the given ownership. getState reads
 * the value back from native code and casts it to the enum, rethrowing any pending native
 * exception. Equality and hashing compare the native pointer.
 */
using System;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

public class PanoramaStateUpdateEventProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public PanoramaStateUpdateEventProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(PanoramaStateUpdateEventProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PanoramaStateUpdateEventProxy() {
    Dispose();
  }

  /// <summary>
  /// Only an owning wrapper deletes the native event. The handle is zeroed in every case, so later
  /// calls pass a null pointer.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_PanoramaStateUpdateEventProxy(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is PanoramaStateUpdateEventProxy)
      equal = (((PanoramaStateUpdateEventProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equal;
  }
  
  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public PanoramaStateUpdateEventProxy(PanoramaStateProxy panoramaState) : this(NativeMethods.new_PanoramaStateUpdateEventProxy((int)panoramaState), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public PanoramaStateProxy getState() {
    int ret = NativeMethods.PanoramaStateUpdateEventProxy_getState(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    // The int is cast without a range check, so a value outside the enum's members gives an
    // unnamed enum value.
    return (PanoramaStateProxy)ret;
  }
}

}
