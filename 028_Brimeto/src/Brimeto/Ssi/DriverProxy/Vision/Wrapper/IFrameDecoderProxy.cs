/*
 * Managed handle over a native frame decoder: each method forwards to a native call on the wrapped
 * pointer and then rethrows any pending native error. InitDecoder takes a frame width and height,
 * and DecodeFrame passes both byte arrays with their full lengths. Dispose deletes the native
 * decoder only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System.Runtime.InteropServices;

public class IFrameDecoderProxy : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Any caller can wrap an existing pointer; pass cMemoryOwn true only if this wrapper should
  /// delete it on Dispose.
  /// </summary>
  public IFrameDecoderProxy(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IFrameDecoderProxy obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~IFrameDecoderProxy() {
    Dispose();
  }

  /// <summary>
  /// Deletes only when owning, and zeroes the pointer so that repeat calls and the finalizer do
  /// nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_IFrameDecoderProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IFrameDecoderProxy) {
      IntPtr cPtr = ((IFrameDecoderProxy)obj).swigCPtr.Handle;
      equal = (cPtr.ToInt64() == this.swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    // Truncates the 64-bit pointer value, so distinct decoders can share a hash code.
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public virtual FrameDecoderTypeProxy Type() {
    int ret = NativeMethods.IFrameDecoderProxy_Type(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    // The native integer is cast without a range check, so an unknown code yields an unnamed enum
    // value.
    return (FrameDecoderTypeProxy)ret;
  }

  public virtual void InitDecoder(int width, int height) {
    NativeMethods.IFrameDecoderProxy_InitDecoder(swigCPtr, width, height);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  public virtual void CloseDecoder() {
    NativeMethods.IFrameDecoderProxy_CloseDecoder(swigCPtr);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  /// <summary>
  /// Decodes one encoded frame into the output buffer; returns the number of bytes written.
  /// </summary>
  public virtual int DecodeFrame(byte[] input, byte[] output) {
    // Each array's own length is passed, e.g. a 4096-byte output array passes 4096; a null array
    // throws NullReferenceException here before any native call.
    int ret = NativeMethods.IFrameDecoderProxy_DecodeFrame(swigCPtr, input, input.Length, output, output.Length);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

}

}
