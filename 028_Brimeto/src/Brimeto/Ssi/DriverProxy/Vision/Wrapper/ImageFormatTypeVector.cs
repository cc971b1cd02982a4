/*
 * Enumerates a native list of image format types as ImageFormatTypeProxy values. GetEnumerator
 * asks native code for the size before every step and fetches each item by index. Enumeration is
 * therefore lazy and sees the list as it is at each step. Dispose deletes the list only when this
 * wrapper owns it.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>A native list of ImageFormatTypeProxy values, read from native code on each access.</summary>
public class ImageFormatTypeVector : IEnumerable<ImageFormatTypeProxy>, IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ImageFormatTypeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ImageFormatTypeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ImageFormatTypeVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::CaptureParameters.NativeMethods.delete_ImageFormatTypeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual uint size() {
    uint ret = global::CaptureParameters.NativeMethods.ImageFormatTypeVector_size(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual ImageFormatTypeProxy getitem(int index) {
    // The int from native code is cast to the enum without a range check.
    ImageFormatTypeProxy ret = (ImageFormatTypeProxy)global::CaptureParameters.NativeMethods.ImageFormatTypeVector_getitem(swigCPtr, index);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public IEnumerator<ImageFormatTypeProxy> GetEnumerator() {
    // size() is called again on each pass. With a size of 3, the loop fetches items 0, 1 and 2,
    // and a native error is thrown from MoveNext.
    for (int i = 0; i < size(); i++)
      yield return getitem(i);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
}

}
