/*
 * Controls a native optical zoom parameter as a numbered step and reports how many steps exist and
 * the magnification of any step. Every call goes straight to native code with the stored handle
 * and rethrows a pending native error afterwards.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICaptureParameterOpticalZoomProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ICaptureParameterOpticalZoomProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICaptureParameterOpticalZoomProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICaptureParameterOpticalZoomProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICaptureParameterOpticalZoomProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual int getZoomStep() {
    int ret = global::CaptureParameters.NativeMethods.ICaptureParameterOpticalZoomProxy_getZoomStep(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual void setZoomStep(int zoomStep) {
    // The step is not range-checked here against getNumberOfSteps; it reaches native code as
    // given.
    global::CaptureParameters.NativeMethods.ICaptureParameterOpticalZoomProxy_setZoomStep(swigCPtr, zoomStep);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual int getNumberOfSteps() {
    int ret = global::CaptureParameters.NativeMethods.ICaptureParameterOpticalZoomProxy_getNumberOfSteps(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual double getMagnification(int zoomStep) {
    // Magnification is looked up for the step argument, not for the current step. For the current
    // magnification, pass getZoomStep().
    double ret = global::CaptureParameters.NativeMethods.ICaptureParameterOpticalZoomProxy_getMagnification(swigCPtr, zoomStep);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
