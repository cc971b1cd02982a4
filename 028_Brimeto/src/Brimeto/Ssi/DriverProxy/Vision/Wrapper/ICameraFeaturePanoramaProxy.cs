/*
 * Wraps the native panorama feature of a camera. It can start, stop and estimate a panorama from
 * capture parameters, read the panorama state, and register listeners for images, state and
 * status. Every call passes swigCPtr to a native method and then throws the error the native side
 * left pending, if any. The wrapper shares one native object with the camera feature base it was
 * built on, and Dispose tears down this layer before the base.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICameraFeaturePanoramaProxy : ICameraFeatureProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// When built by ICameraFeatureProxy.getCameraFeaturePanorama, cMemoryOwn is false, so neither
  /// layer deletes the native object on Dispose.
  /// </summary>
  public ICameraFeaturePanoramaProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.ICameraFeaturePanoramaProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICameraFeaturePanoramaProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICameraFeaturePanoramaProxy() {
    Dispose();
  }

  public override void Dispose() {
    // The lock keeps an explicit Dispose and the finalizer from both reaching the delete. Once
    // swigCPtr is zero, later calls only suppress finalization and forward to the base.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICameraFeaturePanoramaProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // The base clears its own handle, and because swigCMemOwn is false by now, the base does not
      // delete a second time.
      base.Dispose();
    }
  }

  /// <summary>
  /// getCPtr passes a null vector to native code as a zero handle.
  /// </summary>
  public virtual void startPanorama(ICaptureParameterVector captureParameters) {
    global::CaptureParameters.NativeMethods.ICameraFeaturePanoramaProxy_startPanorama(swigCPtr, ICaptureParameterVector.getCPtr(captureParameters));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual void stopPanorama() {
    global::CaptureParameters.NativeMethods.ICameraFeaturePanoramaProxy_stopPanorama(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  /// <summary>
  /// A zero pointer from native code comes back as null. Otherwise the estimate wrapper owns its
  /// native object and frees it when disposed.
  /// </summary>
  public virtual IPanoramaEstimateProxy estimatePanorama(ICaptureParameterVector captureParameters) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICameraFeaturePanoramaProxy_estimatePanorama(swigCPtr, ICaptureParameterVector.getCPtr(captureParameters));
    IPanoramaEstimateProxy ret = (cPtr == IntPtr.Zero) ? null : new IPanoramaEstimateProxy(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual PanoramaStateProxy getPanoramaState() {
    // The native number is cast straight to the enum, and the cast does not check that it names a
    // defined PanoramaStateProxy member.
    PanoramaStateProxy ret = (PanoramaStateProxy)global::CaptureParameters.NativeMethods.ICameraFeaturePanoramaProxy_getPanoramaState(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only the listener's native pointer is handed over, and this wrapper keeps no reference to the
  /// managed listener object.
  /// </summary>
  public virtual void addPanoramaImageListener(IPanoramaImageListenerProxy listener) {
    global::CaptureParameters.NativeMethods.ICameraFeaturePanoramaProxy_addPanoramaImageListener(swigCPtr, IPanoramaImageListenerProxy.getCPtr(listener));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual void removePanoramaImageListener(IPanoramaImageListenerProxy listener) {
    global::CaptureParameters.NativeMethods.ICameraFeaturePanoramaProxy_removePanoramaImageListener(swigCPtr, IPanoramaImageListenerProxy.getCPtr(listener));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  /// <summary>
  /// State, status and image listeners are registered separately, and each add call has its own
  /// matching remove call.
  /// </summary>
  public virtual void addPanoramaStateListener(IPanoramaStateListenerProxy listener) {
    global::CaptureParameters.NativeMethods.ICameraFeaturePanoramaProxy_addPanoramaStateListener(swigCPtr, IPanoramaStateListenerProxy.getCPtr(listener));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual void removePanoramaStateListener(IPanoramaStateListenerProxy listener) {
    global::CaptureParameters.NativeMethods.ICameraFeaturePanoramaProxy_removePanoramaStateListener(swigCPtr, IPanoramaStateListenerProxy.getCPtr(listener));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual void addPanoramaStatusListener(IPanoramaStatusListenerProxy listener) {
    global::CaptureParameters.NativeMethods.ICameraFeaturePanoramaProxy_addPanoramaStatusListener(swigCPtr, IPanoramaStatusListenerProxy.getCPtr(listener));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual void removePanoramaStatusListener(IPanoramaStatusListenerProxy listener) {
    global::CaptureParameters.NativeMethods.ICameraFeaturePanoramaProxy_removePanoramaStatusListener(swigCPtr, IPanoramaStatusListenerProxy.getCPtr(listener));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }
}

}
