/*
 * Presents a native image capture as a managed ICaptureProxy subclass that reports format, size,
 * time stamp and encoded stream, and looks up imaging properties. The constructor passes an upcast
 * pointer to the base and keeps the original pointer for its own calls. As a result, base and
 * derived methods reach the same native object through different pointers. getIImageCapture
 * converts a generic capture to this type, and clone produces a copy the caller owns.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IImageCaptureProxy : ICaptureProxy {
  /// <summary>
  /// Derived-type pointer used by this class's own calls, kept apart from the upcast pointer given
  /// to the base.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The upcast is computed before the base constructor runs. The ownership flag swigCMemOwn is the
  /// inherited one and receives cMemoryOwn through the base constructor.
  /// </summary>
  public IImageCaptureProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImageCaptureProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImageCaptureProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IImageCaptureProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // Deletes through the derived entry point and clears the inherited flag first, so
        // base.Dispose, called last, sees it already cleared.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_IImageCaptureProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public static IImageCaptureProxy getIImageCapture(ICaptureProxy iObj) {
    // A null iObj is sent as a zero pointer, and a zero result becomes null. The returned wrapper
    // does not own the native object and holds no reference to iObj.
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImageCaptureProxy_getIImageCapture(ICaptureProxy.getCPtr(iObj));
    IImageCaptureProxy ret = (cPtr == IntPtr.Zero) ? null : new IImageCaptureProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual IImageCaptureProxy clone() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImageCaptureProxy_clone(swigCPtr);
    // Owning wrapper: the caller must dispose it to delete the cloned native object.
    IImageCaptureProxy ret = (cPtr == IntPtr.Zero) ? null : new IImageCaptureProxy(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual ImageFormatTypeProxy getFormat() {
    // Unchecked cast: an unknown format code comes back as an undefined ImageFormatTypeProxy
    // value.
    ImageFormatTypeProxy ret = (ImageFormatTypeProxy)global::CaptureParameters.NativeMethods.IImageCaptureProxy_getFormat(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual uint getWidth() {
    uint ret = global::CaptureParameters.NativeMethods.IImageCaptureProxy_getWidth(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual uint getHeight() {
    uint ret = global::CaptureParameters.NativeMethods.IImageCaptureProxy_getHeight(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual double getTimeStamp() {
    double ret = global::CaptureParameters.NativeMethods.IImageCaptureProxy_getTimeStamp(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual int getStreamLength() {
    int ret = global::CaptureParameters.NativeMethods.IImageCaptureProxy_getStreamLength(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual int getStream(byte[] data) {
    // No managed check ties data.Length to getStreamLength. The array goes to native code as
    // given, and its int result is returned unchanged.
    int ret = global::CaptureParameters.NativeMethods.IImageCaptureProxy_getStream(swigCPtr, data);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual bool hasProperty(ImagingPropertyTypeProxy type) {
    bool ret = global::CaptureParameters.NativeMethods.IImageCaptureProxy_hasProperty(swigCPtr, (int)type);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual IImagingPropertyProxy getProperty(ImagingPropertyTypeProxy type) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImageCaptureProxy_getProperty(swigCPtr, (int)type);
    // Non-owning property wrapper; zero gives null.
    IImagingPropertyProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagingPropertyProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
