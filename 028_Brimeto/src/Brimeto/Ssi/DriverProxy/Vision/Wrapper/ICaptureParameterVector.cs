/*
 * Holds a native collection of capture parameters that callers build up with Add. The
 * parameterless constructor creates a new native vector owned by this wrapper, so Dispose deletes
 * it.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICaptureParameterVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ICaptureParameterVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The chained constructor creates and wraps the native vector before the pending-error check
  /// runs. If that check throws, the owning wrapper's finalizer still deletes the vector.
  /// </summary>
  public ICaptureParameterVector() : this(global::CaptureParameters.NativeMethods.new_ICaptureParameterVector(), true) {
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public static HandleRef getCPtr(ICaptureParameterVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICaptureParameterVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICaptureParameterVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void Add(ICaptureParameterProxy captureParameter) {
    // The element's pointer is obtained through ICaptureParameterProxy.getCPtr2 and handed to the
    // native Add. The element wrapper's ownership flag is not changed here.
    global::CaptureParameters.NativeMethods.ICaptureParameterVector_Add(swigCPtr, ICaptureParameterProxy.getCPtr2(captureParameter));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }
}

}
