/*
 * Wraps a native video capture parameter as a subclass of ICaptureParameterProxy. The base holds
 * the upcast pointer and this class holds its own. Equality and hashing use this class's pointer.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using global::System;
using global::System.Runtime.InteropServices;
using global::CaptureParameters;

public class IVideoCaptureParameterProxy : ICaptureParameterProxy {
  private HandleRef swigCPtr;

  internal IVideoCaptureParameterProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.IVideoCaptureParameterProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPointer(IVideoCaptureParameterProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IVideoCaptureParameterProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The inherited flag is cleared before base.Dispose, so the base sees it already false.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_IVideoCaptureParameterProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IVideoCaptureParameterProxy) {
      equal = (((IVideoCaptureParameterProxy)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    // Uses the same truncating cast as the other proxies, so every disposed proxy hashes to 0.
    return (int)swigCPtr.Handle.ToInt64();
  }
}

}
