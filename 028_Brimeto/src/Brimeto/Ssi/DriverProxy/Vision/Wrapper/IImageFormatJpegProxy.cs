/*
 * Lets managed code read and set the quality of a native JPEG image format. The constructor passes
 * the upcast pointer to IImageFormatProxy and keeps the original pointer for the JPEG calls. Both
 * levels share the base's ownership flag, so only one native delete ever runs.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IImageFormatJpegProxy : IImageFormatProxy {
  /// <summary>
  /// Pointer used for the JPEG-specific calls. The base class holds a separately converted pointer
  /// to the same native object.
  /// </summary>
  private HandleRef swigCPtr;

  public IImageFormatJpegProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImageFormatJpegProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImageFormatJpegProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IImageFormatJpegProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Clearing the shared flag before the delete makes base.Dispose skip its own delete, so
          // the native object is freed exactly once.
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_IImageFormatJpegProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual double getQuality() {
    double ret = global::CaptureParameters.NativeMethods.IImageFormatJpegProxy_getQuality(swigCPtr);
    // A pending native error is thrown in place of the value just read.
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual void setQuality(double quality) {
    global::CaptureParameters.NativeMethods.IImageFormatJpegProxy_setQuality(swigCPtr, quality);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }
}

}
