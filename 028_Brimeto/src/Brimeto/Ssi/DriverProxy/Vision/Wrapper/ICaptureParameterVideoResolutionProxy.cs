/*
 * Wraps a native video-resolution capture parameter in a managed object that keeps the native
 * pointer in swigCPtr. Each query or setter passes that handle, and any enum as an int, to a
 * NativeMethods call. It then checks NativeExceptionHelper.Pending and throws whatever Retrieve
 * returns. Dispose, whether called directly or from the finalizer, acts once per handle and then
 * always calls the base Dispose.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
  public class ICaptureParameterVideoResolutionProxy : IVideoCaptureParameterProxy {
    /// <summary>
    /// The native pointer for this view of the object. It becomes zero after Dispose, so any later
    /// call passes a zero handle to native code.
    /// </summary>
    private System.Runtime.InteropServices.HandleRef swigCPtr;

    /// <summary>
    /// The base class is built from the value that no returns for cPtr, while this class keeps cPtr
    /// itself. cMemoryOwn is handed only to the base.
    /// </summary>
    public ICaptureParameterVideoResolutionProxy(nint cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.no(cPtr), cMemoryOwn) {
      this.swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    public static System.Runtime.InteropServices.HandleRef getCPtr(ICaptureParameterVideoResolutionProxy obj) {
      // A null proxy yields a zero handle instead of throwing.
      return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
    }

    ~ICaptureParameterVideoResolutionProxy() {
      Dispose();
    }

    public override void Dispose() {
      lock(this) {
        if (this.swigCPtr.Handle != System.IntPtr.Zero) {
          // swigCMemOwn is not declared here, so it comes from the base class. It is cleared
          // before jr runs, so a second Dispose, or the finalizer after an explicit Dispose, skips
          // that call.
          if (swigCMemOwn) {
            swigCMemOwn = false;
            global::CaptureParameters.NativeMethods.jr(this.swigCPtr);
          }
          this.swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
        }
        System.GC.SuppressFinalize(this);
        base.Dispose();
      }
    }

    public override bool Equals(object obj) {
      return obj is ICaptureParameterVideoResolutionProxy other && other.swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64();
    }

    public override int GetHashCode() {
      // In the default unchecked context only the low 32 bits are kept. For example, handle
      // 0x100000010 hashes to 16, the same as 0x10.
      return (int)this.swigCPtr.Handle.ToInt64();
    }

    public virtual ResolutionVector listSupportedResolutions() {
      ResolutionVector ret = new ResolutionVector(global::CaptureParameters.NativeMethods.js(this.swigCPtr), true);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return ret;
    }

    public virtual bool isSupported(ResolutionProxy videoResolution) {
      bool ret = global::CaptureParameters.NativeMethods.jt(this.swigCPtr, (int)videoResolution);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return ret;
    }

    public virtual ResolutionProxy getResolution() {
      int ret = global::CaptureParameters.NativeMethods.ju(this.swigCPtr);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      // There is no range check, so an int that ResolutionProxy does not define is returned
      // unchanged.
      return (ResolutionProxy)ret;
    }

    public virtual void setResolution(ResolutionProxy resolution) {
      global::CaptureParameters.NativeMethods.jv(this.swigCPtr, (int)resolution);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    }
  } // ICaptureParameterVideoResolutionProxy
} // Brimeto.Ssi.DriverProxy.Vision.Wrapper
