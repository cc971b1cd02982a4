/*
 * Wraps a native panorama estimate and reads its completed and total image counts and a time
 * estimate. Dispose deletes the native object only when this proxy owns it, then zeroes the
 * handle, so repeated calls do nothing. Each getter throws the per-thread pending native error
 * instead of returning its result.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IPanoramaEstimateProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public IPanoramaEstimateProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IPanoramaEstimateProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPanoramaEstimateProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_IPanoramaEstimateProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual int getImagesCompleted() {
    // Read fresh from native code on each call. Completed and total come from two separate calls,
    // so nothing here keeps them consistent with each other.
    int ret = global::CaptureParameters.NativeMethods.IPanoramaEstimateProxy_getImagesCompleted(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual int getImagesTotal() {
    int ret = global::CaptureParameters.NativeMethods.IPanoramaEstimateProxy_getImagesTotal(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.TimeEstimateProxy getTimeEstimate() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IPanoramaEstimateProxy_getTimeEstimate(swigCPtr);
    // The TimeEstimateProxy is created owned, so the caller disposes it or leaves it to the
    // finalizer to delete the native object. A zero pointer gives null.
    Brimeto.Ssi.DriverProxy.Common.Wrapper.TimeEstimateProxy ret = (cPtr == IntPtr.Zero) ? null : new Brimeto.Ssi.DriverProxy.Common.Wrapper.TimeEstimateProxy(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
