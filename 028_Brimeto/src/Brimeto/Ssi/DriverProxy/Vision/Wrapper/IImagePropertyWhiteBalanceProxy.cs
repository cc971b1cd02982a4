/*
 * Wraps a native white-balance imaging property and reads its type by casting the native int to
 * WhiteBalanceTypeProxy. It has no ownership or disposal logic of its own; the flag and the delete
 * belong to the base IImagingPropertyProxy.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IImagePropertyWhiteBalanceProxy : IImagingPropertyProxy {
  private HandleRef swigCPtr;

  public IImagePropertyWhiteBalanceProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.IImagePropertyWhiteBalanceProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IImagePropertyWhiteBalanceProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public virtual WhiteBalanceTypeProxy getWhiteBalanceType() {
    // The cast has no range check, so an int with no named member comes back as a raw enum value.
    WhiteBalanceTypeProxy ret = (WhiteBalanceTypeProxy)global::CaptureParameters.NativeMethods.IImagePropertyWhiteBalanceProxy_getWhiteBalanceType(swigCPtr);
    if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }
}

}
