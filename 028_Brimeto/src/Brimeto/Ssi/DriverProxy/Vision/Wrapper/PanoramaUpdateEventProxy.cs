/*
 * Wraps a native panorama-update event, built from a capture proxy and an image index, behind a
 * handle and an ownership flag. Dispose, called directly or by the finalizer, deletes the native
 * object only when this wrapper owns it, then zeroes the handle so repeat calls do nothing. After
 * each native call, any pending native error is rethrown as a managed exception. Equality and
 * hashing compare the native pointer, not the managed instance.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;
using CaptureParameters;

public class PanoramaUpdateEventProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public PanoramaUpdateEventProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(PanoramaUpdateEventProxy obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer rather than the
    // call failing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PanoramaUpdateEventProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_PanoramaUpdateEventProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is PanoramaUpdateEventProxy) {
      IntPtr cPtr = ((PanoramaUpdateEventProxy)obj).swigCPtr.Handle;
      equal = (swigCPtr.Handle.ToInt64() == cPtr.ToInt64());
    }else {
      return false;
    }
    return equal;
  }

  public override int GetHashCode() {
	IntPtr ptr = swigCPtr.Handle;
    // The 64-bit pointer value is truncated to int, so distinct pointers can share a hash code,
    // while equal pointers always hash alike.
    return(int) ptr.ToInt64();
  }

  public PanoramaUpdateEventProxy(ICaptureProxy capture, int index) : this(NativeMethods.new_PanoramaUpdateEventProxy(ICaptureProxy.getCPtr(capture), index), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public int getImageIndex() {
    int ret = NativeMethods.PanoramaUpdateEventProxy_getImageIndex(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public ICaptureProxy getCapture() {
    // The returned capture is created with ownership false, so disposing it never deletes the
    // native capture this event refers to.
    ICaptureProxy ret = new ICaptureProxy(NativeMethods.PanoramaUpdateEventProxy_getCapture(swigCPtr), false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
