/*
 * Reads and writes a native video quality setting as a double and rethrows any pending native
 * error after each call.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICaptureParameterVideoQualityProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ICaptureParameterVideoQualityProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICaptureParameterVideoQualityProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICaptureParameterVideoQualityProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Deletion happens only for a live, owned handle. The handle is zeroed either way, so
      // repeated Dispose calls do nothing native.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICaptureParameterVideoQualityProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual double getVideoQuality() {
    double ret = global::CaptureParameters.NativeMethods.ICaptureParameterVideoQualityProxy_getVideoQuality(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual void setVideoQuality(double videoQuality) {
    // The double is sent unchanged. No managed range check applies, so NaN and infinities pass
    // through as well.
    global::CaptureParameters.NativeMethods.ICaptureParameterVideoQualityProxy_setVideoQuality(swigCPtr, videoQuality);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }
}

}
