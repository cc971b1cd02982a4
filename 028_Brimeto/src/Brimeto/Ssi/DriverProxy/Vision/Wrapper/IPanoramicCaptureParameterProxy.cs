/*
 * Wraps a native panoramic capture parameter as a subclass of ICaptureParameterProxy. The base
 * receives the upcast pointer and this class keeps its own. Dispose deletes the object through the
 * panoramic delete call and then runs the base Dispose.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using global::System;
using global::System.Runtime.InteropServices;
using global::CaptureParameters;

public class IPanoramicCaptureParameterProxy : ICaptureParameterProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// Each layer holds the pointer of its own type: the base gets the converted pointer and this
  /// class keeps cPtr.
  /// </summary>
  internal IPanoramicCaptureParameterProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.IPanoramicCaptureParameterProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPointer(IPanoramicCaptureParameterProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPanoramicCaptureParameterProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // swigCMemOwn is inherited and is cleared here before base.Dispose runs, so the base sees
        // it already false.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_IPanoramicCaptureParameterProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IPanoramicCaptureParameterProxy) {
      // Only another panoramic proxy can be equal, and it is compared by its derived pointer.
      equal = (((IPanoramicCaptureParameterProxy)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }
}

}
