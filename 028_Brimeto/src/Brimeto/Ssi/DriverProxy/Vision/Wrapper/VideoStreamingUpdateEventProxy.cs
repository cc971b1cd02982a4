/*
 * Wraps a native streaming-update event object behind an opaque pointer. It either adopts an
 * existing pointer or creates a new, owned native object from an image-capture wrapper. Dispose
 * frees the native object only when this wrapper owns it, and equality is decided by native
 * address.
 */
using System;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

public class VideoStreamingUpdateEventProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public VideoStreamingUpdateEventProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(VideoStreamingUpdateEventProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~VideoStreamingUpdateEventProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_VideoStreamingUpdateEventProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is VideoStreamingUpdateEventProxy) {
      // Two wrappers are equal when they hold the same native address, even if only one of them
      // owns it.
      equal = (((VideoStreamingUpdateEventProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
    }
    return equal;
  }
  
  public override int GetHashCode() {
    // Truncates the address to an int. Equal addresses still give equal hashes, which keeps this
    // consistent with Equals.
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public VideoStreamingUpdateEventProxy(IImageCaptureProxy imageCapture) : this(NativeMethods.new_VideoStreamingUpdateEventProxy(IImageCaptureProxy.getCPtr(imageCapture)), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public IImageCaptureProxy getImageCapture() {
    // Passing false for ownership means disposing the returned wrapper never deletes the capture
    // object the native event refers to.
    IImageCaptureProxy ret = new IImageCaptureProxy(NativeMethods.VideoStreamingUpdateEventProxy_getImageCapture(swigCPtr), false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

}

}
