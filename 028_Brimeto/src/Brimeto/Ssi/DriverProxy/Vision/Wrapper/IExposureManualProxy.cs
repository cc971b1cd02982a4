/*
 * Represents manual exposure: it reports the allowed range in milliseconds and reads or writes the
 * current exposure time through native calls on its own handle. It shares the ownership flag with
 * IExposureProxy. Because of that, only db or dc style release from this class runs, not the base
 * one.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
  public class IExposureManualProxy : IExposureProxy {
    private System.Runtime.InteropServices.HandleRef swigCPtr;

    /// <summary>
    /// The base is built from the output of mm for cPtr, with ownership passed through to it.
    /// </summary>
    internal IExposureManualProxy(nint cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.mm(cPtr), cMemoryOwn) {
      swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    internal static System.Runtime.InteropServices.HandleRef GetCPtr(IExposureManualProxy obj) {
      return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
    }

    ~IExposureManualProxy() {
      Dispose();
    }

    public override void Dispose() {
      lock(this) {
        if (swigCPtr.Handle != System.IntPtr.Zero) {
          // Since swigCMemOwn is shared with IExposureProxy, turning it off before dc stops the
          // base Dispose from calling cz when it runs next.
          if (swigCMemOwn) {
            swigCMemOwn = false;
            global::CaptureParameters.NativeMethods.dc(swigCPtr);
          }
          swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
        }
        System.GC.SuppressFinalize(this);
        base.Dispose();
      }
    }

    public override bool Equals(object obj) {
      return obj is IExposureManualProxy other && other.swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64();
    }

    public override int GetHashCode() {
      return (int)swigCPtr.Handle.ToInt64();
    }

    /// <summary>
    /// The lower bound is reported by native code; nothing on the managed side enforces it.
    /// </summary>
    public virtual double getMinExposureMilliseconds() {
      double ret = global::CaptureParameters.NativeMethods.dd(swigCPtr);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return ret;
    }

    public virtual double getMaxExposureMilliseconds() {
      double ret = global::CaptureParameters.NativeMethods.de(swigCPtr);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return ret;
    }

    public virtual double getMilliseconds() {
      double ret = global::CaptureParameters.NativeMethods.df(swigCPtr);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
      return ret;
    }

    /// <summary>
    /// The value is passed to native code as is. Any rejection, such as a value outside the
    /// reported minimum and maximum, can only surface through the Pending check that follows.
    /// </summary>
    public virtual void setMilliseconds(double milliseconds) {
      global::CaptureParameters.NativeMethods.dg(swigCPtr, milliseconds);
      if (global::CaptureParameters.NativeMethods.NativeExceptionHelper.Pending) throw global::CaptureParameters.NativeMethods.NativeExceptionHelper.Retrieve();
    }
  } // IExposureManualProxy
} // Brimeto.Ssi.DriverProxy.Vision.Wrapper
