/*
 * Represents the automatic exposure mode as an IExposureProxy subtype that adds no operations of
 * its own. It keeps a private handle next to the base class's handle. Dispose releases this handle
 * first and then the base one.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
  public class IExposureAutomaticProxy : IExposureProxy {
    private System.Runtime.InteropServices.HandleRef swigCPtr;

    /// <summary>
    /// The base IExposureProxy is given the output of ml for cPtr and the same cMemoryOwn value.
    /// </summary>
    internal IExposureAutomaticProxy(nint cPtr, bool cMemoryOwn) : base(global::CaptureParameters.NativeMethods.ml(cPtr), cMemoryOwn) {
      swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    internal static System.Runtime.InteropServices.HandleRef GetCPtr(IExposureAutomaticProxy obj) {
      return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
    }

    ~IExposureAutomaticProxy() {
      Dispose();
    }

    public override void Dispose() {
      lock(this) {
        if (swigCPtr.Handle != System.IntPtr.Zero) {
          // swigCMemOwn is the field inherited from IExposureProxy. Clearing it here means the
          // base Dispose that follows skips cz and only zeroes its handle.
          if (swigCMemOwn) {
            swigCMemOwn = false;
            global::CaptureParameters.NativeMethods.db(swigCPtr);
          }
          swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
        }
        System.GC.SuppressFinalize(this);
        base.Dispose();
      }
    }

    public override bool Equals(object obj) {
      return obj is IExposureAutomaticProxy other && other.swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64();
    }

    public override int GetHashCode() {
      return (int)swigCPtr.Handle.ToInt64();
    }
  } // IExposureAutomaticProxy
} // Brimeto.Ssi.DriverProxy.Vision.Wrapper
