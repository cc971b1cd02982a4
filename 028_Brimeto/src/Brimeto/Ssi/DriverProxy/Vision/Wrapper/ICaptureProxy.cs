/*
 * Manages a native capture object through a handle. It reports the object's capture type and can
 * produce a copy of it. clone wraps the returned pointer in a new owning ICaptureProxy, so each
 * copy is disposed independently of the original.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
  public class ICaptureProxy : global::System.IDisposable {
    private System.Runtime.InteropServices.HandleRef swigCPtr;
    /// <summary>
    /// When true, Dispose calls fl for the handle. clone sets this to true on the copies it
    /// creates.
    /// </summary>
    protected bool swigCMemOwn;

    public ICaptureProxy(nint cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      this.swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    public static System.Runtime.InteropServices.HandleRef getCPtr(ICaptureProxy obj) {
      return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
    }

    ~ICaptureProxy() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if (this.swigCPtr.Handle != System.IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            global::CaptureParameters.NativeMethods.fl(this.swigCPtr);
          }
          this.swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
        }
        global::System.GC.SuppressFinalize(this);
      }
    }

    public override bool Equals(object obj) {
      return obj is ICaptureProxy other && other.swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64();
    }

    public override int GetHashCode() {
      // Casting to int drops the high 32 bits, so equal handles hash alike but different handles
      // can collide.
      return (int)this.swigCPtr.Handle.ToInt64();
    }

    public virtual CaptureTypeProxy getCaptureType() {
      int ret = global::CaptureParameters.NativeMethods.fm(this.swigCPtr);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return (CaptureTypeProxy)ret;
    }

    public virtual ICaptureProxy clone() {
      nint cPtr = global::CaptureParameters.NativeMethods.fn(this.swigCPtr);
      // A zero pointer from fn produces null rather than a proxy around a null handle.
      ICaptureProxy ret = cPtr == System.IntPtr.Zero ? null : new ICaptureProxy(cPtr, true);
      // The wrapper is created before the exception check, so a pending native error still throws
      // even after a non-null copy was built.
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return ret;
    }
  } // ICaptureProxy
} // Brimeto.Ssi.DriverProxy.Vision.Wrapper
