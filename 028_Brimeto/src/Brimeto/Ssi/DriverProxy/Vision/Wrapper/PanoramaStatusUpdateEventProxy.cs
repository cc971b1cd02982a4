/*
 * Wraps a native panorama-status update event that carries a panorama estimate. Building one from
 * an IPanoramaEstimateProxy passes that estimate's native pointer to create an owned native event;
 * a null estimate passes a zero pointer. The pointer constructor wraps an existing event with the
 * given ownership. Dispose deletes the native event only when this wrapper owns it, then clears
 * the pointer. Equality and hashing compare native pointers.
 */
using System;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

public class PanoramaStatusUpdateEventProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public PanoramaStatusUpdateEventProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(PanoramaStatusUpdateEventProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PanoramaStatusUpdateEventProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_PanoramaStatusUpdateEventProxy(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is PanoramaStatusUpdateEventProxy)
      equal = (((PanoramaStatusUpdateEventProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equal;
  }
  
  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public PanoramaStatusUpdateEventProxy(IPanoramaEstimateProxy estimate) : this(NativeMethods.new_PanoramaStatusUpdateEventProxy(IPanoramaEstimateProxy.getCPtr(estimate)), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public IPanoramaEstimateProxy getEstimate() {
    // Each call returns a new wrapper that does not own the native estimate. The wrapper is built
    // before the exception check, so a native failure still throws rather than returning it.
    IPanoramaEstimateProxy ret = new IPanoramaEstimateProxy(NativeMethods.PanoramaStatusUpdateEventProxy_getEstimate(swigCPtr), false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

}

}
