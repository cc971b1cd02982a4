/*
 * Gets and sets a native maximum frame-rate parameter, tests whether a given rate is supported and
 * lists the supported rates. Frame rates cross the boundary as ints cast to and from
 * FrameRateProxy. Every call rethrows a pending native error after it returns.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICaptureParameterFrameRateMaximumProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ICaptureParameterFrameRateMaximumProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICaptureParameterFrameRateMaximumProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICaptureParameterFrameRateMaximumProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICaptureParameterFrameRateMaximumProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual FrameRateProxy getFrameRateMaximum() {
    // Unchecked enum cast: a code with no FrameRateProxy member still returns, as an undefined
    // value.
    FrameRateProxy ret = (FrameRateProxy)global::CaptureParameters.NativeMethods.ICaptureParameterFrameRateMaximumProxy_getFrameRateMaximum(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual void setFrameRateMaximum(FrameRateProxy frameRate) {
    // isSupported is not consulted here; the rate is sent to native code as given.
    global::CaptureParameters.NativeMethods.ICaptureParameterFrameRateMaximumProxy_setFrameRateMaximum(swigCPtr, (int)frameRate);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual bool isSupported(FrameRateProxy frameRate) {
    bool ret = global::CaptureParameters.NativeMethods.ICaptureParameterFrameRateMaximumProxy_isSupported(swigCPtr, (int)frameRate);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual FrameRateVector listSupportedFrameRates() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICaptureParameterFrameRateMaximumProxy_listSupportedFrameRates(swigCPtr);
    // Owned vector: disposing it deletes the native list, and a zero pointer returns null.
    FrameRateVector ret = (cPtr == IntPtr.Zero) ? null : new FrameRateVector(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
