/*
 * Exposes a native camera object to managed code: camera information, plus imaging properties and
 * camera features looked up by type. Each method passes the stored handle to a native entry point,
 * then rethrows any error the native exception helper reports as pending. Property and feature
 * wrappers returned here never own their native objects. This wrapper deletes its own native
 * object only when it was built as owner.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICameraProxy : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper so the wrapper stays reachable during each native
  /// call; it is reset to zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native object. Dispose clears it before the
  /// delete, so a repeated Dispose or the finalizer cannot delete twice.
  /// </summary>
  protected bool swigCMemOwn;

  public ICameraProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICameraProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICameraProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICameraProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual CameraInformationProxy getCameraInfo() {
    // The native int is cast to the enum unchecked, so an unknown code arrives as an undefined
    // enum value.
    CameraInformationProxy ret = (CameraInformationProxy)global::CaptureParameters.NativeMethods.ICameraProxy_getCameraInfo(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual bool hasProperty(ImagingPropertyTypeProxy type) {
    bool ret = global::CaptureParameters.NativeMethods.ICameraProxy_hasProperty(swigCPtr, (int)type);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual IImagingPropertyProxy getProperty(ImagingPropertyTypeProxy type) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICameraProxy_getProperty(swigCPtr, (int)type);
    // A zero pointer yields null. Otherwise the wrapper is non-owning, so disposing it never
    // deletes the native property.
    IImagingPropertyProxy ret = (cPtr == IntPtr.Zero) ? null : new IImagingPropertyProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual bool hasFeature(CameraFeatureTypeProxy type) {
    bool ret = global::CaptureParameters.NativeMethods.ICameraProxy_hasFeature(swigCPtr, (int)type);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual ICameraFeatureProxy getFeature(CameraFeatureTypeProxy type) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICameraProxy_getFeature(swigCPtr, (int)type);
    // Same borrowing rule as getProperty: zero gives null, and the feature wrapper never deletes
    // the native feature.
    ICameraFeatureProxy ret = (cPtr == IntPtr.Zero) ? null : new ICameraFeatureProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
