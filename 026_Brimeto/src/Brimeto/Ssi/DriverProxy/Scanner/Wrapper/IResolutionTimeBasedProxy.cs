/*
 * Wraps a native time-based resolution object holding an integer time limit and its
 * native-reported minimum and maximum. Each method calls the matching ScannerInterop entry point
 * with the held pointer. It then rethrows whatever error NativeExceptionState holds for the
 * current thread.
 */
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IResolutionTimeBasedProxy : IScanResolutionProxy {
  private HandleRef swigCPtr;

  public IResolutionTimeBasedProxy(IntPtr cPtr, bool cMemoryOwn) : base(ScannerInterop.IResolutionTimeBasedProxy_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IResolutionTimeBasedProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IResolutionTimeBasedProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ScannerInterop.delete_IResolutionTimeBasedProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Suppressing finalization after an explicit Dispose stops the finalizer from running
      // Dispose again later. base.Dispose then runs under the same lock.
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual int getTimeLimit() {
    int ret = ScannerInterop.IResolutionTimeBasedProxy_getTimeLimit(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  /// <summary>
  /// The int goes to native code as is; no range check against getTimeLimitMin or getTimeLimitMax
  /// is done here.
  /// </summary>
  public virtual void setTimeLimit(int timeLimit) {
    ScannerInterop.IResolutionTimeBasedProxy_setTimeLimit(swigCPtr, timeLimit);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public virtual int getTimeLimitMin() {
    int ret = ScannerInterop.IResolutionTimeBasedProxy_getTimeLimitMin(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual int getTimeLimitMax() {
    int ret = ScannerInterop.IResolutionTimeBasedProxy_getTimeLimitMax(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }
}

}
