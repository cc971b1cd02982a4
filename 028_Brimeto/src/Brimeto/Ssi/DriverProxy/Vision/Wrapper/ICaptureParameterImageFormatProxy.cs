/*
 * Manages the image format capture parameter: the current and default format, setting a format,
 * creating a format of a given type, checking type support and listing supported types. Formats
 * travel as IImageFormatProxy wrappers, and types travel as ints cast from ImageFormatTypeProxy.
 * Getter results are borrowed views. createImageFormat and the type list hand ownership to the
 * caller.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICaptureParameterImageFormatProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ICaptureParameterImageFormatProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICaptureParameterImageFormatProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICaptureParameterImageFormatProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICaptureParameterImageFormatProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IImageFormatProxy getImageFormat() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICaptureParameterImageFormatProxy_getImageFormat(swigCPtr);
    // Borrowed wrapper, created non-owning, so its Dispose never deletes the native format; zero
    // gives null.
    IImageFormatProxy ret = (cPtr == IntPtr.Zero) ? null : new IImageFormatProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual void setImageFormat(IImageFormatProxy imageFormat) {
    // getCPtr turns a null format into a zero pointer. The passed wrapper's ownership flag is left
    // unchanged.
    global::CaptureParameters.NativeMethods.ICaptureParameterImageFormatProxy_setImageFormat(swigCPtr, IImageFormatProxy.getCPtr(imageFormat));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual IImageFormatProxy getDefaultImageFormat() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICaptureParameterImageFormatProxy_getDefaultImageFormat(swigCPtr);
    // The default format is borrowed like getImageFormat's result.
    IImageFormatProxy ret = (cPtr == IntPtr.Zero) ? null : new IImageFormatProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual IImageFormatProxy createImageFormat(ImageFormatTypeProxy imageFormatType) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICaptureParameterImageFormatProxy_createImageFormat(swigCPtr, (int)imageFormatType);
    // Owning wrapper: disposing it deletes the native format. If the pending-error check below
    // throws, this wrapper is not returned, and its finalizer deletes the native format.
    IImageFormatProxy ret = (cPtr == IntPtr.Zero) ? null : new IImageFormatProxy(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual bool isSupported(ImageFormatTypeProxy imageFormatType) {
    // Lets callers check a type before createImageFormat or setImageFormat; no method here calls
    // it on their behalf.
    bool ret = global::CaptureParameters.NativeMethods.ICaptureParameterImageFormatProxy_isSupported(swigCPtr, (int)imageFormatType);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual ImageFormatTypeVector listSupportedImageFormatTypes() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICaptureParameterImageFormatProxy_listSupportedImageFormatTypes(swigCPtr);
    // Owned vector: disposing it deletes the native list.
    ImageFormatTypeVector ret = (cPtr == IntPtr.Zero) ? null : new ImageFormatTypeVector(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
