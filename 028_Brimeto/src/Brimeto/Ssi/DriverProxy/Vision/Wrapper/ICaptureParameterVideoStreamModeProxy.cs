/*
 * Exposes a native video-stream-mode capture parameter. It lists the supported modes, tests a
 * single mode, and reads or writes the current mode through NativeMethods calls on the held
 * handle. After every native call, a pending native exception is rethrown as a managed one before
 * any result is returned. Disposal clears this class's handle first and then runs the base Dispose
 * inside the same lock.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
  public class ICaptureParameterVideoStreamModeProxy : IVideoCaptureParameterProxy {
    /// <summary>
    /// This class keeps its own copy of the pointer, apart from whatever the base class holds.
    /// </summary>
    private System.Runtime.InteropServices.HandleRef swigCPtr;

    /// <summary>
    /// The base class receives the output of ni for cPtr, not cPtr directly.
    /// </summary>
    public ICaptureParameterVideoStreamModeProxy(nint cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.ni(cPtr), cMemoryOwn) {
      this.swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    public static System.Runtime.InteropServices.HandleRef getCPtr(ICaptureParameterVideoStreamModeProxy obj) {
      return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
    }

    ~ICaptureParameterVideoStreamModeProxy() {
      Dispose();
    }

    public override void Dispose() {
      lock(this) {
        if (this.swigCPtr.Handle != System.IntPtr.Zero) {
          // The ownership flag is cleared before ig is called. This keeps ig from running twice
          // for one handle even if Dispose is reentered or the finalizer runs later.
          if (swigCMemOwn) {
            swigCMemOwn = false;
            global::CaptureParameters.NativeMethods.ig(this.swigCPtr);
          }
          this.swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
        }
        System.GC.SuppressFinalize(this);
        // base.Dispose runs even when this handle was already zero, so the base class always gets
        // its chance to clean up.
        base.Dispose();
      }
    }

    public override bool Equals(object obj) {
      // Two proxies over the same native pointer compare equal. Once disposed, every instance
      // holds zero, so all disposed instances also compare equal to each other.
      return obj is ICaptureParameterVideoStreamModeProxy other && other.swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64();
    }

    public override int GetHashCode() {
      return (int)this.swigCPtr.Handle.ToInt64();
    }

    public virtual VideoStreamModeVector listSupportedVideoStreamModes() {
      // The pointer from ih is wrapped with true passed as the second argument. The vector is
      // created before the exception check runs.
      VideoStreamModeVector ret = new VideoStreamModeVector(global::CaptureParameters.NativeMethods.ih(this.swigCPtr), true);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return ret;
    }

    public virtual bool isSupported(VideoStreamModeProxy videoStreamMode) {
      bool ret = global::CaptureParameters.NativeMethods.ii(this.swigCPtr, (int)videoStreamMode);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return ret;
    }

    public virtual VideoStreamModeProxy getVideoStreamMode() {
      int ret = global::CaptureParameters.NativeMethods.ij(this.swigCPtr);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      // An undefined int value is passed through as a VideoStreamModeProxy without any validation.
      return (VideoStreamModeProxy)ret;
    }

    public virtual void setVideoStreamMode(VideoStreamModeProxy videoStreamMode) {
      global::CaptureParameters.NativeMethods.ik(this.swigCPtr, (int)videoStreamMode);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    }
  } // ICaptureParameterVideoStreamModeProxy
} // Brimeto.Ssi.DriverProxy.Vision.Wrapper
