/*
 * Wraps the native video feature of a camera. It can start, change and stop video streaming from
 * capture parameters, read the streaming state, and register listeners for streaming state changes
 * and video updates. The communicator is set through its own call. Each call forwards swigCPtr to
 * native code and then throws any error the native side left pending. Like the other feature
 * wrappers, it shares one native object with the camera feature base and releases its own layer
 * before the base.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ICameraFeatureVideoProxy : ICameraFeatureProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// swigCPtr keeps the video-typed pointer, the base gets the upcast one, and both use the same
  /// ownership flag.
  /// </summary>
  public ICameraFeatureVideoProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.ICameraFeatureVideoProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ICameraFeatureVideoProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICameraFeatureVideoProxy() {
    Dispose();
  }

  public override void Dispose() {
    // The ownership flag is cleared before the delete and the handle is zeroed after it, so a
    // repeated Dispose from the finalizer or the base deletes nothing more.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ICameraFeatureVideoProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual void startVideo(ICaptureParameterVector captureParameters) {
    global::CaptureParameters.NativeMethods.ICameraFeatureVideoProxy_startVideo(swigCPtr, ICaptureParameterVector.getCPtr(captureParameters));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  /// <summary>
  /// Passes a new parameter vector for the running stream, and managed code does not check which
  /// parameters the native side accepts here.
  /// </summary>
  public virtual void changeVideo(ICaptureParameterVector captureParameters) {
    global::CaptureParameters.NativeMethods.ICameraFeatureVideoProxy_changeVideo(swigCPtr, ICaptureParameterVector.getCPtr(captureParameters));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual void stopVideo() {
    global::CaptureParameters.NativeMethods.ICameraFeatureVideoProxy_stopVideo(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.StreamingStateProxy getVideoStreamingState() {
    // The native number is cast to the shared StreamingStateProxy enum without checking that it
    // names a defined member.
    Brimeto.Ssi.DriverProxy.Common.Wrapper.StreamingStateProxy ret = (Brimeto.Ssi.DriverProxy.Common.Wrapper.StreamingStateProxy)global::CaptureParameters.NativeMethods.ICameraFeatureVideoProxy_getVideoStreamingState(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual void addStreamingStateChangedListener(Brimeto.Ssi.DriverProxy.Common.Wrapper.IStreamingStateChangedListenerProxy listener) {
    // The state-changed listener type comes from the common wrapper namespace, while the update
    // listener is vision-specific. Each add has a matching remove.
    global::CaptureParameters.NativeMethods.ICameraFeatureVideoProxy_addStreamingStateChangedListener(swigCPtr, Brimeto.Ssi.DriverProxy.Common.Wrapper.IStreamingStateChangedListenerProxy.getCPtr(listener));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual void removeStreamingStateChangedListener(Brimeto.Ssi.DriverProxy.Common.Wrapper.IStreamingStateChangedListenerProxy listener) {
    global::CaptureParameters.NativeMethods.ICameraFeatureVideoProxy_removeStreamingStateChangedListener(swigCPtr, Brimeto.Ssi.DriverProxy.Common.Wrapper.IStreamingStateChangedListenerProxy.getCPtr(listener));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual void addVideoStreamingUpdateListener(IVideoStreamingUpdateListenerProxy listener) {
    // Only the listener's native pointer is passed, and this wrapper keeps no reference to the
    // managed listener.
    global::CaptureParameters.NativeMethods.ICameraFeatureVideoProxy_addVideoStreamingUpdateListener(swigCPtr, IVideoStreamingUpdateListenerProxy.getCPtr(listener));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual void removeVideoStreamingUpdateListener(IVideoStreamingUpdateListenerProxy listener) {
    global::CaptureParameters.NativeMethods.ICameraFeatureVideoProxy_removeVideoStreamingUpdateListener(swigCPtr, IVideoStreamingUpdateListenerProxy.getCPtr(listener));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }

  /// <summary>The link the driver streams the video over.</summary>
  public virtual void setCommunicator(Brimeto.Ssi.DriverProxy.Wrapper.ICommunicatorProxy communicator) {
    // A null communicator reaches native code as a zero handle.
    global::CaptureParameters.NativeMethods.ICameraFeatureVideoProxy_setCommunicator(swigCPtr, Brimeto.Ssi.DriverProxy.Wrapper.ICommunicatorProxy.getCPtr(communicator));
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
  }
}

}
