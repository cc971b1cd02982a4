/*
 * Manages the frame capture parameter of a native object. It reads the current and default frame,
 * sets a frame, creates a new frame of a given type and lists every frame type. Frames come back
 * as IFrameProxy wrappers. Those from the getters are borrowed, while created frames and the type
 * list are owned by the caller and deleted when disposed.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICaptureParameterFrameProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ICaptureParameterFrameProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICaptureParameterFrameProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICaptureParameterFrameProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICaptureParameterFrameProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy getFrame() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICaptureParameterFrameProxy_getFrame(swigCPtr);
    // Non-owning wrapper: disposing it leaves the native frame alone, and a zero pointer returns
    // null.
    Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy ret = (cPtr == IntPtr.Zero) ? null : new Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual void setFrame(Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy frame) {
    // getCPtr sends a null frame as a zero pointer. The managed code does not change the frame
    // wrapper's ownership flag.
    global::CaptureParameters.NativeMethods.ICaptureParameterFrameProxy_setFrame(swigCPtr, Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy.getCPtr(frame));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy getDefaultFrame() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICaptureParameterFrameProxy_getDefaultFrame(swigCPtr);
    // The default frame is borrowed the same way as getFrame's result and is never deleted through
    // this wrapper.
    Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy ret = (cPtr == IntPtr.Zero) ? null : new Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy(cPtr, false);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy createFrame(Brimeto.Ssi.DriverProxy.Common.Wrapper.FrameTypeProxy frameType) {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICaptureParameterFrameProxy_createFrame(swigCPtr, (int)frameType);
    // Owning wrapper: the caller should dispose it, which deletes the native frame. If an error is
    // pending, the wrapper built here is dropped unreturned, and its finalizer performs the
    // delete.
    Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy ret = (cPtr == IntPtr.Zero) ? null : new Brimeto.Ssi.DriverProxy.Common.Wrapper.IFrameProxy(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual FrameTypeVector listAllFrameTypes() {
    IntPtr cPtr = global::CaptureParameters.NativeMethods.ICaptureParameterFrameProxy_listAllFrameTypes(swigCPtr);
    // The vector is owned too, so disposing it deletes the native list.
    FrameTypeVector ret = (cPtr == IntPtr.Zero) ? null : new FrameTypeVector(cPtr, true);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
