/*
 * Gets and sets a native image resolution parameter, checks whether a resolution is supported and
 * lists supported resolutions. Resolutions cross as ints cast to and from ResolutionProxy. Each
 * native call is followed by a check that rethrows any pending native error.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICaptureParameterImageResolutionProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ICaptureParameterImageResolutionProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICaptureParameterImageResolutionProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICaptureParameterImageResolutionProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Only a live handle is deleted and zeroed; GC.SuppressFinalize still runs on repeat calls.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICaptureParameterImageResolutionProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual ResolutionProxy getResolution() {
    // The cast is unchecked, so an int with no ResolutionProxy member comes back as an undefined
    // enum value.
    ResolutionProxy ret = (ResolutionProxy)global::CaptureParameters.NativeMethods.ICaptureParameterImageResolutionProxy_getResolution(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual void setResolution(ResolutionProxy resolution) {
    // No support check is made before sending; callers who want one can use isSupported.
    global::CaptureParameters.NativeMethods.ICaptureParameterImageResolutionProxy_setResolution(swigCPtr, (int)resolution);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual bool isSupported(ResolutionProxy resolution) {
    bool ret = global::CaptureParameters.NativeMethods.ICaptureParameterImageResolutionProxy_isSupported(swigCPtr, (int)resolution);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual ResolutionVector listSupportedResolutions() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICaptureParameterImageResolutionProxy_listSupportedResolutions(swigCPtr);
    // Owned vector: disposing it deletes the native list; zero yields null.
    ResolutionVector ret = (cPtr == IntPtr.Zero) ? null : new ResolutionVector(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
