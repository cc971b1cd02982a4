/*
 * Acts as the base for exposure-mode proxies and reports which exposure type the native object
 * holds. It owns the ownership flag that its subclasses share. When a subclass clears that flag in
 * its own Dispose before calling this one, cz is skipped here.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
  public class IExposureProxy : global::System.IDisposable {
    private System.Runtime.InteropServices.HandleRef swigCPtr;
    /// <summary>
    /// This is the single ownership flag for the whole hierarchy. The base constructor sets it, and
    /// a subclass Dispose may clear it before this class's Dispose runs.
    /// </summary>
    protected bool swigCMemOwn;

    internal IExposureProxy(nint cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    internal static System.Runtime.InteropServices.HandleRef GetCPtr(IExposureProxy obj) {
      return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
    }

    ~IExposureProxy() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if (swigCPtr.Handle != System.IntPtr.Zero) {
          // This is only true here when no subclass Dispose has already cleared it, for example
          // when a plain IExposureProxy owns the handle.
          if (swigCMemOwn) {
            swigCMemOwn = false;
            global::CaptureParameters.NativeMethods.cz(swigCPtr);
          }
          swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
        }
        global::System.GC.SuppressFinalize(this);
      }
    }

    public override bool Equals(object obj) {
      return obj is IExposureProxy other && other.swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64();
    }

    public override int GetHashCode() {
      return (int)swigCPtr.Handle.ToInt64();
    }

    public virtual ExposureTypeProxy getExposureType() {
      // The int from da is cast to ExposureTypeProxy after the exception check, with no validation
      // of its range.
      int ret = global::CaptureParameters.NativeMethods.da(swigCPtr);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return (ExposureTypeProxy)ret;
    }
  } // IExposureProxy
} // Brimeto.Ssi.DriverProxy.Vision.Wrapper
