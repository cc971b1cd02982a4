/*
 * Gives managed access to a native white-balance capture parameter: the supported types, a support
 * test for one type, and get and set of the current type. Unlike the video parameter proxies, this
 * class has no base class and manages its own ownership flag. Every accessor calls NativeMethods
 * with swigCPtr and then converts a pending native exception into a thrown one.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
  public class ICaptureParameterWhiteBalanceProxy : global::System.IDisposable {
    private System.Runtime.InteropServices.HandleRef swigCPtr;
    /// <summary>
    /// Copied from cMemoryOwn. When true, Dispose calls jw once for this handle. Because the field
    /// is protected, subclasses can read and clear it.
    /// </summary>
    protected bool swigCMemOwn;

    public ICaptureParameterWhiteBalanceProxy(nint cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      this.swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    public static System.Runtime.InteropServices.HandleRef getCPtr(ICaptureParameterWhiteBalanceProxy obj) {
      return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
    }

    ~ICaptureParameterWhiteBalanceProxy() {
      Dispose();
    }

    public virtual void Dispose() {
      // Locking on the instance serializes an explicit Dispose with any other Dispose call on the
      // same object.
      lock(this) {
        if (this.swigCPtr.Handle != System.IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            global::CaptureParameters.NativeMethods.jw(this.swigCPtr);
          }
          this.swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
        }
        // This runs whether or not a handle was present, so the finalizer is suppressed even on a
        // repeated Dispose.
        global::System.GC.SuppressFinalize(this);
      }
    }

    public override bool Equals(object obj) {
      return obj is ICaptureParameterWhiteBalanceProxy other && other.swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64();
    }

    public override int GetHashCode() {
      // Truncated to int, so distinct handles such as 0x10 and 0x100000010 share hash 16. Equal
      // handles still give equal hashes.
      return (int)this.swigCPtr.Handle.ToInt64();
    }

    public virtual WhiteBalanceTypeVector listSupportedWhiteBalanceTypes() {
      WhiteBalanceTypeVector ret = new WhiteBalanceTypeVector(global::CaptureParameters.NativeMethods.jx(this.swigCPtr), true);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return ret;
    }

    public virtual bool isSupported(WhiteBalanceTypeProxy whiteBalanceType) {
      // The enum is passed as its underlying int. The bool from jy is only trusted once the
      // exception check passes.
      bool ret = global::CaptureParameters.NativeMethods.jy(this.swigCPtr, (int)whiteBalanceType);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return ret;
    }

    public virtual WhiteBalanceTypeProxy getWhiteBalanceType() {
      int ret = global::CaptureParameters.NativeMethods.jz(this.swigCPtr);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      // The raw int from jz is cast without checking that WhiteBalanceTypeProxy defines that
      // value.
      return (WhiteBalanceTypeProxy)ret;
    }

    public virtual void setWhiteBalanceType(WhiteBalanceTypeProxy whiteBalanceType) {
      global::CaptureParameters.NativeMethods.ka(this.swigCPtr, (int)whiteBalanceType);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    }
  } // ICaptureParameterWhiteBalanceProxy
} // Brimeto.Ssi.DriverProxy.Vision.Wrapper
