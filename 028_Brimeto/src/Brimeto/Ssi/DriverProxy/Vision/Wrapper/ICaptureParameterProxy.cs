/*
 * Wraps a native capture-parameter object held as an IntPtr, and lets callers read its type and
 * reach typed views of it through NativeMethods. After every native call the code checks
 * NativeExceptionHelper.Pending and rethrows the exception that Retrieve returns. The static
 * getters turn a base proxy into a specific proxy over whatever pointer the native side returns,
 * and they never take ownership of that pointer. Dispose, or the finalizer, deletes the native
 * object only when this wrapper was created as its owner.
 */
using System;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

public class ICaptureParameterProxy : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper, so the wrapper stays reachable while a native call
  /// uses it. Dispose resets it to a zero handle, and native calls made after that receive zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must call the native delete. Dispose clears it before deleting, so
  /// a second Dispose or the finalizer cannot delete the same object twice.
  /// </summary>
  protected bool swigCMemOwn;

  internal ICaptureParameterProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Maps null to a zero handle, so the static getters can pass a null argument on to native code
  /// instead of throwing.
  /// </summary>
  internal static HandleRef getCPtr2(ICaptureParameterProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Goes through the same path as an explicit Dispose, so an owned native object is still deleted
  /// if Dispose is never called.
  /// </summary>
  ~ICaptureParameterProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    // Locking on this makes the ownership check and the handle reset one step with respect to any
    // other thread that calls Dispose on the same wrapper.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_ICaptureParameterProxy(swigCPtr);
        }
        // The handle is zeroed whether or not the object was owned, so a non-owning wrapper also
        // stops pointing at the native object.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Two proxies are equal when they wrap the same native address, not when they are the same
  /// managed object. Any two disposed proxies compare equal, because both hold zero.
  /// </summary>
  public override bool Equals(object obj) {
    bool equality = false;
    if (obj is ICaptureParameterProxy)
      equality = (((ICaptureParameterProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equality;
  }

  public override int GetHashCode() {
    // The 64-bit address is cast down to int, which keeps its low 32 bits. An address of
    // 0x100000010 hashes to 16, and a disposed proxy hashes to 0.
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// The native result is cast to CaptureParameterTypeProxy without a range check, so a value with
  /// no matching member comes back as an unnamed enum value.
  /// </summary>
  public virtual CaptureParameterTypeProxy getType() {
    int ret = NativeMethods.ICaptureParameterProxy_getType(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return (CaptureParameterTypeProxy)ret;
  }

  /// <summary>
  /// Returns null when the native call yields a zero pointer. Otherwise the proxy is created with
  /// cMemoryOwn false, so disposing it never deletes the native object.
  /// </summary>
  public static ICaptureParameterBrightnessProxy getCaptureParameterBrightness(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterBrightness(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterBrightnessProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterBrightnessProxy(cPtr, false);
    // The pending-error check runs after the wrapper is built. If it throws, the wrapper is
    // dropped, and because it does not own the pointer its finalizer deletes nothing.
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  /// <summary>
  /// Follows the same pattern as getCaptureParameterBrightness; only the native entry point and the
  /// proxy type differ, and the same holds for every getter below.
  /// </summary>
  public static ICaptureParameterFrameProxy getCaptureParameterFrame(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterFrame(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterFrameProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterFrameProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICaptureParameterFrameRateMaximumProxy getCaptureParameterFrameRateMaximum(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterFrameRateMaximum(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterFrameRateMaximumProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterFrameRateMaximumProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICaptureParameterVideoStreamModeProxy getCaptureParameterVideoStreamMode(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterVideoStreamMode(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterVideoStreamModeProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterVideoStreamModeProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICaptureParameterPanoramaOverlapProxy getCaptureParameterPanoramaOverlap(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterPanoramaOverlap(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterPanoramaOverlapProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterPanoramaOverlapProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICaptureParameterImageFormatProxy getCaptureParameterImageFormat(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterImageFormat(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterImageFormatProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterImageFormatProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICaptureParameterImageResolutionProxy getCaptureParameterImageResolution(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterImageResolution(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterImageResolutionProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterImageResolutionProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICaptureParameterOpticalZoomProxy getCaptureParameterOpticalZoom(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterOpticalZoom(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterOpticalZoomProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterOpticalZoomProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICaptureParameterSharpnessProxy getCaptureParameterSharpness(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterSharpness(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterSharpnessProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterSharpnessProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICaptureParameterVideoQualityProxy getCaptureParameterVideoQuality(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterVideoQuality(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterVideoQualityProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterVideoQualityProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICaptureParameterVideoDigitalZoomProxy getCaptureParameterVideoDigitalZoom(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterVideoDigitalZoom(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterVideoDigitalZoomProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterVideoDigitalZoomProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICaptureParameterVideoResolutionProxy getCaptureParameterVideoResolution(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterVideoResolution(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterVideoResolutionProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterVideoResolutionProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public static ICaptureParameterWhiteBalanceProxy getCaptureParameterWhiteBalance(ICaptureParameterProxy iObj) {
    IntPtr cPtr = NativeMethods.ICaptureParameterProxy_getCaptureParameterWhiteBalance(ICaptureParameterProxy.getCPtr2(iObj));
    ICaptureParameterWhiteBalanceProxy ret = (cPtr == IntPtr.Zero) ? null : new ICaptureParameterWhiteBalanceProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }


  /// <summary>
  /// Instance shortcut that passes this to the static getter. Image resolution is the only static
  /// getter here with such an overload.
  /// </summary>
  public ICaptureParameterImageResolutionProxy getCaptureParameterImageResolution() {
    return getCaptureParameterImageResolution(this);
  }
}

}
