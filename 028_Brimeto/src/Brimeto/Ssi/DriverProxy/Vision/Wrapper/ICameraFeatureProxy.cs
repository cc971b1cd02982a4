/*
 * Base wrapper for a native camera feature. It holds the native pointer and an ownership flag,
 * answers which capture parameter types the feature supports, and creates capture parameters. Its
 * static getters ask native code for the image, video or panorama view of a feature and wrap the
 * result without ownership. The derived image, video and panorama wrappers build on it and chain
 * their Dispose into this one.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICameraFeatureProxy : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object on Dispose. Derived wrappers clear it
  /// before their own delete, so this base never deletes again.
  /// </summary>
  protected bool swigCMemOwn;

  public ICameraFeatureProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native calls receive a null pointer instead of the
  /// call failing in managed code.
  /// </summary>
  public static HandleRef getCPtr(ICameraFeatureProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICameraFeatureProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    // Only the first call with an owning, live handle deletes. After the handle is zeroed, every
    // later call, such as the finalizer, only suppresses finalization.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICameraFeatureProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static ICameraFeatureImageProxy getCameraFeatureImage(ICameraFeatureProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICameraFeatureProxy_getCameraFeatureImage(ICameraFeatureProxy.getCPtr(iObj));
    // Ownership is false, so the returned wrapper never deletes the native object, which stays
    // with the feature it came from. A zero pointer gives null.
    ICameraFeatureImageProxy ret = (cPtr == IntPtr.Zero) ? null : new ICameraFeatureImageProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICameraFeatureVideoProxy getCameraFeatureVideo(ICameraFeatureProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICameraFeatureProxy_getCameraFeatureVideo(ICameraFeatureProxy.getCPtr(iObj));
    ICameraFeatureVideoProxy ret = (cPtr == IntPtr.Zero) ? null : new ICameraFeatureVideoProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICameraFeaturePanoramaProxy getCameraFeaturePanorama(ICameraFeatureProxy iObj) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICameraFeatureProxy_getCameraFeaturePanorama(ICameraFeatureProxy.getCPtr(iObj));
    ICameraFeaturePanoramaProxy ret = (cPtr == IntPtr.Zero) ? null : new ICameraFeaturePanoramaProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual bool isSupported(CaptureParameterTypeProxy captureParameterType) {
    // The enum is passed as its underlying int.
    bool ret = global::CaptureParameters.NativeMethods.ICameraFeatureProxy_isSupported(swigCPtr, (int)captureParameterType);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual ICaptureParameterProxy createCaptureParameter(CaptureParameterTypeProxy captureParameterType) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICameraFeatureProxy_createCaptureParameter(swigCPtr, (int)captureParameterType);
    // Unlike the static getters, the new parameter is owned by its wrapper, which frees it when
    // disposed.
    ICaptureParameterProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterProxy(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual CaptureParameterTypeVector listSupportedCaptureParameterTypes() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICameraFeatureProxy_listSupportedCaptureParameterTypes(swigCPtr);
    CaptureParameterTypeVector ret = (cPtr == IntPtr.Zero) ? null : new CaptureParameterTypeVector(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
