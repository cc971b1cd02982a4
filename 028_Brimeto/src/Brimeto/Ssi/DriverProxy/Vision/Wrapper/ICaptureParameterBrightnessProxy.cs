/*
 * Reads and writes a native brightness setting and reports its minimum and maximum. Each call goes
 * straight to a native entry point with the stored handle. Afterwards it checks the native
 * exception helper and throws the retrieved exception when an error is pending. Disposal deletes
 * the native object only if this wrapper owns it.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICaptureParameterBrightnessProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ICaptureParameterBrightnessProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICaptureParameterBrightnessProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICaptureParameterBrightnessProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock serialises concurrent Dispose calls. Because the handle is zeroed afterwards, later
    // calls skip the delete and only suppress finalization again.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICaptureParameterBrightnessProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual int getBrightness() {
    int ret = global::CaptureParameters.NativeMethods.ICaptureParameterBrightnessProxy_getBrightness(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual void setBrightness(int brightness) {
    // No managed range check against getMinBrightness or getMaxBrightness happens here. The value
    // goes to native code as given, and any error it reports is thrown on the next line.
    global::CaptureParameters.NativeMethods.ICaptureParameterBrightnessProxy_setBrightness(swigCPtr, brightness);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual int getMinBrightness() {
    int ret = global::CaptureParameters.NativeMethods.ICaptureParameterBrightnessProxy_getMinBrightness(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual int getMaxBrightness() {
    int ret = global::CaptureParameters.NativeMethods.ICaptureParameterBrightnessProxy_getMaxBrightness(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
