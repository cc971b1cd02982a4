/*
 * Wraps a native image format through a handle and an ownership flag, and exposes its format type,
 * an owned copy and a checked cast to the JPEG form. Dispose runs from an explicit call or from
 * the finalizer. It deletes the native object only when this proxy owns it, then zeroes the
 * handle, so a second call does nothing. After every native call the per-thread pending error is
 * checked and thrown instead of the result.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IImageFormatProxy : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this proxy must delete the native object. It is protected so a derived proxy can
  /// clear it before doing its own delete.
  /// </summary>
  protected bool swigCMemOwn;

  public IImageFormatProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImageFormatProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IImageFormatProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_IImageFormatProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual ImageFormatTypeProxy getFormatType() {
    ImageFormatTypeProxy ret = (ImageFormatTypeProxy)global::CaptureParameters.NativeMethods.IImageFormatProxy_getFormatType(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual IImageFormatProxy clone() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImageFormatProxy_clone(swigCPtr);
    // The copy is created owned, so disposing or finalizing it deletes the native copy. A zero
    // pointer gives null.
    IImageFormatProxy ret = (cPtr == IntPtr.Zero) ? null : new IImageFormatProxy(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static IImageFormatJpegProxy getIImageFormatJpeg(IImageFormatProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImageFormatProxy_getIImageFormatJpeg(getCPtr(iObj));
    // Created with false, so disposing the JPEG proxy never deletes the native format it was cast
    // from. A zero result gives null.
    IImageFormatJpegProxy ret = (cPtr == IntPtr.Zero) ? null : new IImageFormatJpegProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
