/*
 * Wraps a native imaging property and turns it into one of its typed forms. Each static getter
 * passes the property's handle, or a zero handle for null, to a native cast entry. A non-zero
 * result is wrapped in a borrowing proxy and zero becomes null, so callers test for null to learn
 * the property's kind. getImagingPropertyType reads the kind directly. Dispose deletes the native
 * object only when owned and then zeroes the handle, and the per-thread pending native error is
 * thrown after every call.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IImagingPropertyProxy : IDisposable {
  /// <summary>
  /// Handle to the native object. HandleRef keeps this proxy reachable during each native call, so
  /// the finalizer cannot delete the object mid-call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Shared with the derived property proxies, which declare no flag of their own. Dispose clears
  /// it before deleting, so the delete happens at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// cMemoryOwn decides whether Dispose will delete the native object. The typed getters below pass
  /// false, so the proxies they return never delete it.
  /// </summary>
  public IImagingPropertyProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns a zero handle for null, so the static getters can pass any argument straight to native
  /// code.
  /// </summary>
  public static HandleRef getCPtr(IImagingPropertyProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs the same Dispose, so an owned native object that was never disposed
  /// explicitly is deleted on the finalizer thread.
  /// </summary>
  ~IImagingPropertyProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    // Locking on the instance keeps an explicit Dispose, a finalizer run and another thread from
    // interleaving the delete and the handle reset.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_IImagingPropertyProxy(swigCPtr);
        }
        // With the handle zeroed, later Dispose calls skip the whole block, so Dispose may run any
        // number of times.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs on every path, so the finalizer does not run again after an explicit Dispose.
      GC.SuppressFinalize(this);
    }
  }

  public virtual ImagingPropertyTypeProxy getImagingPropertyType() {
    // The native int is cast to ImagingPropertyTypeProxy without a range check, so a value with no
    // named member passes through as a raw enum value.
    ImagingPropertyTypeProxy ret = (ImagingPropertyTypeProxy)global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getImagingPropertyType(swigCPtr);
    // The check comes after the call, so a native failure surfaces as the stored exception and the
    // value just read is dropped.
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICameraImagePropertyCameraIdProxy getCameraImagePropertyCameraId(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getCameraImagePropertyCameraId(getCPtr(iObj));
    // false: the typed proxy borrows the native object, so disposing it deletes nothing.
    ICameraImagePropertyCameraIdProxy ret = (cPtr == IntPtr.Zero) ? null : new ICameraImagePropertyCameraIdProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICameraImagePropertyOrientationProxy getCameraImagePropertyOrientation(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getCameraImagePropertyOrientation(getCPtr(iObj));
    ICameraImagePropertyOrientationProxy ret = (cPtr == IntPtr.Zero) ? null : new ICameraImagePropertyOrientationProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static IImagePropertyFlipProxy getImagePropertyFlip(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getImagePropertyFlip(getCPtr(iObj));
    IImagePropertyFlipProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagePropertyFlipProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static IImagePropertyDigitalZoomStepProxy getImagePropertyDigitalZoomStep(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getImagePropertyDigitalZoomStep(getCPtr(iObj));
    IImagePropertyDigitalZoomStepProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagePropertyDigitalZoomStepProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static IImagePropertyOpticalZoomStepProxy getImagePropertyOpticalZoomStep(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getImagePropertyOpticalZoomStep(getCPtr(iObj));
    IImagePropertyOpticalZoomStepProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagePropertyOpticalZoomStepProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static IImagePropertyWhiteBalanceProxy getImagePropertyWhiteBalance(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getImagePropertyWhiteBalance(getCPtr(iObj));
    // Same pattern for white balance. A non-zero pointer means the property is of that kind, and
    // the wrapper's constructor upcasts it once more for the base handle.
    IImagePropertyWhiteBalanceProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagePropertyWhiteBalanceProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static IImagePropertyCameraSpecsProxy getImagePropertyCameraSpecs(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getImagePropertyCameraSpecs(getCPtr(iObj));
    IImagePropertyCameraSpecsProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagePropertyCameraSpecsProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static IImagePropertyIntrinsicProxy getImagePropertyIntrinsic(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getImagePropertyIntrinsic(getCPtr(iObj));
    IImagePropertyIntrinsicProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagePropertyIntrinsicProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static IImagePropertyIntrinsicImageProxy getImagePropertyIntrinsicImage(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getImagePropertyIntrinsicImage(getCPtr(iObj));
    IImagePropertyIntrinsicImageProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagePropertyIntrinsicImageProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static IImagePropertyIntrinsicDistortionProxy getImagePropertyIntrinsicDistortion(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getImagePropertyIntrinsicDistortion(getCPtr(iObj));
    IImagePropertyIntrinsicDistortionProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagePropertyIntrinsicDistortionProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static IImagePropertyExtrinsicCameraRelativeToTelescopeProxy getImagePropertyExtrinsicCameraRelativeToTelescope(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getImagePropertyExtrinsicCameraRelativeToTelescope(getCPtr(iObj));
    // The resulting proxy keeps two pointers: its own, and the upcast one held by the base. Both
    // are borrowed from the same native object.
    IImagePropertyExtrinsicCameraRelativeToTelescopeProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagePropertyExtrinsicCameraRelativeToTelescopeProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy getImagePropertyExtrinsicTelescopeRelativeToInstrument(IImagingPropertyProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.IImagingPropertyProxy_getImagePropertyExtrinsicTelescopeRelativeToInstrument(getCPtr(iObj));
    IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagePropertyExtrinsicTelescopeRelativeToInstrumentProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
