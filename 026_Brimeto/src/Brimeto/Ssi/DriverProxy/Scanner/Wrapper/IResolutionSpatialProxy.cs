/*
 * Wraps a native spatial resolution object: an interval in meters plus the lowest and highest
 * resolution the native side reports. Every getter and setter hands the held pointer to
 * ScannerInterop. Afterwards it rethrows any error NativeExceptionState holds for this thread, so
 * native failures surface as managed exceptions right after the call that caused them.
 */
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IResolutionSpatialProxy : IScanResolutionProxy {
  private HandleRef swigCPtr;

  public IResolutionSpatialProxy(IntPtr cPtr, bool cMemoryOwn) : base(ScannerInterop.IResolutionSpatialProxy_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null proxy maps to a zero handle, so passing null on to native code sends a null pointer
  /// instead of throwing here.
  /// </summary>
  public static HandleRef getCPtr(IResolutionSpatialProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IResolutionSpatialProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ScannerInterop.delete_IResolutionSpatialProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual double getIntervalInMeter() {
    double ret = ScannerInterop.IResolutionSpatialProxy_getIntervalInMeter(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  /// <summary>
  /// No check against getResolutionMin or getResolutionMax happens here. The value goes to native
  /// code unchanged, and any rejection arrives only as the pending error.
  /// </summary>
  public virtual void setIntervalInMeter(double intervalInMeter) {
    ScannerInterop.IResolutionSpatialProxy_setIntervalInMeter(swigCPtr, intervalInMeter);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public virtual double getResolutionMin() {
    double ret = ScannerInterop.IResolutionSpatialProxy_getResolutionMin(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual double getResolutionMax() {
    double ret = ScannerInterop.IResolutionSpatialProxy_getResolutionMax(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }
}

}
