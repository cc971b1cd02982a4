/*
 * Wraps a native image capture parameter as a subtype of ICaptureParameterProxy. It keeps its own
 * pointer and gives the base an upcast pointer.
 */
using System;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System.Runtime.InteropServices;

public class IImageCaptureParameterProxy : ICaptureParameterProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted to its own type while this class keeps the original,
  /// so each level calls native code with the matching pointer.
  /// </summary>
  internal IImageCaptureParameterProxy(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.IImageCaptureParameterProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IImageCaptureParameterProxy obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~IImageCaptureParameterProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        // swigCMemOwn is the base's flag, and it is already false when base.Dispose runs after
        // this delete.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_IImageCaptureParameterProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      // Runs on every call, after this level's pointer has been cleared.
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IImageCaptureParameterProxy) {
      IntPtr cPtr = ((IImageCaptureParameterProxy)obj).swigCPtr.Handle;
      equal = (cPtr.ToInt64() == this.swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

}

}
