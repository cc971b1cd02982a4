/*
 * Wraps a native scan estimate and exposes its time estimate and point counts as read-only
 * queries. Each getter calls the native object through the stored pointer, then rethrows any error
 * the native side recorded. Instances created by IScanParameterProxy.estimateScan own their native
 * object, so disposing them deletes it.
 */
using System;
using System.Runtime.InteropServices;
using App.Scanning;

namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

public class IScanEstimateProxy : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose calls delete_IScanEstimateProxy; it is reset first, so repeated
  /// Dispose calls, including the one from the finalizer, delete only once.
  /// </summary>
  protected bool swigCMemOwn;

  internal IScanEstimateProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetNativeHandle(IScanEstimateProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IScanEstimateProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ScannerInterop.delete_IScanEstimateProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equals = false;
    if (obj != null && obj is IScanEstimateProxy)
      equals = (((IScanEstimateProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equals;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.TimeEstimateProxy getTimeEstimate() {
    // The time estimate is wrapped with ownership false, so its wrapper's Dispose does not delete
    // the native object.
    Brimeto.Ssi.DriverProxy.Common.Wrapper.TimeEstimateProxy ret = new Brimeto.Ssi.DriverProxy.Common.Wrapper.TimeEstimateProxy(ScannerInterop.IScanEstimateProxy_getTimeEstimate(swigCPtr), false);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual int getPointsNumberRemaining() {
    int ret = ScannerInterop.IScanEstimateProxy_getPointsNumberRemaining(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  /// <summary>
  /// The scanned, remaining and predicted counts are separate native calls, each with its own
  /// pending-error check.
  /// </summary>
  public virtual int getPointsNumberScanned() {
    int ret = ScannerInterop.IScanEstimateProxy_getPointsNumberScanned(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual int getPointsNumberPredicted() {
    int ret = ScannerInterop.IScanEstimateProxy_getPointsNumberPredicted(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }
}
}
