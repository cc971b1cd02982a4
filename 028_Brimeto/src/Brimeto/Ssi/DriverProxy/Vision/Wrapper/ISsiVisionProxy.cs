/*
 * Wraps the native vision interface, which is reached from a common SSI interface through
 * getSsiVision. Its methods forward to native calls and differ mainly in ownership. The camera
 * list and frame decoders come back as owning proxies that delete the native object on Dispose,
 * while cameras and the vision interface itself are non-owning. After each native call, any
 * pending native exception is retrieved and thrown.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Runtime.InteropServices;
using global::CaptureParameters;

public class ISsiVisionProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the upcast pointer, and this class keeps its own pointer for vision calls.
  /// </summary>
  public ISsiVisionProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.ISsiVisionProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISsiVisionProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiVisionProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // swigCMemOwn comes from the base class and is cleared before base.Dispose, so the base
        // sees it already false.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_ISsiVisionProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is ISsiVisionProxy) {
      equal = (((ISsiVisionProxy)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual CameraInformationVector listAvailableCameras() {
    // Owning: disposing the returned vector deletes the native list.
    CameraInformationVector ret = new CameraInformationVector(NativeMethods.ISsiVisionProxy_listAvailableCameras(swigCPtr), true);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual bool hasCamera(CameraInformationProxy cameraInformation) {
    // The camera identifier crosses to native code as an int.
    bool ret = NativeMethods.ISsiVisionProxy_hasCamera(swigCPtr, (int)cameraInformation);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual ICameraProxy getCamera(CameraInformationProxy cameraId) {
    IntPtr cPtr = NativeMethods.ISsiVisionProxy_getCamera(swigCPtr, (int)cameraId);
    // Non-owning: disposing the camera proxy does not delete the native camera. A zero pointer
    // gives null.
    ICameraProxy ret = (cPtr == IntPtr.Zero) ? null : new ICameraProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  public virtual IFrameDecoderProxy CreateFrameDecoder(FrameDecoderTypeProxy type) {
    IntPtr cPtr = NativeMethods.ISsiVisionProxy_CreateFrameDecoder(swigCPtr, (int)type);
    // Owning: disposing the decoder deletes it on the native side.
    IFrameDecoderProxy ret = (cPtr == IntPtr.Zero) ? null : new IFrameDecoderProxy(cPtr, true);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

  new public static ISsiVisionProxy getSsiVision(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    IntPtr cPtr = NativeMethods.getSsiVision(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    // The result is non-owning, so disposing it leaves the native interface in place. A null iObj
    // is passed as a null pointer.
    ISsiVisionProxy ret = (cPtr == IntPtr.Zero) ? null : new ISsiVisionProxy(cPtr, false);
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    return ret;
  }

}

}
