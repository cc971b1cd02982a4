/*
 * Wraps a native speed-based resolution object with two settings, a frequency and a vertical
 * speed. Each can be read and set, and each has a minimum and maximum reported by the native side.
 * All calls go through ScannerInterop with the held pointer and then rethrow any error
 * NativeExceptionState has parked on the current thread. The native object is deleted on Dispose
 * or finalization only if this wrapper was created as its owner.
 */
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IResolutionSpeedProxy : IScanResolutionProxy {
  private HandleRef swigCPtr;

  public IResolutionSpeedProxy(IntPtr cPtr, bool cMemoryOwn) : base(ScannerInterop.IResolutionSpeedProxy_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IResolutionSpeedProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, since Dispose suppresses finalization; it funnels
  /// into the same release path.
  /// </summary>
  ~IResolutionSpeedProxy() {
    Dispose();
  }

  public override void Dispose() {
    // The lock keeps an explicit Dispose and the finalizer, or two threads, from both seeing a
    // non-zero handle and deleting the native object twice.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ScannerInterop.delete_IResolutionSpeedProxy(swigCPtr);
        }
        // The handle is zeroed even for an object this wrapper does not own, so later Dispose
        // calls skip the native step entirely.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual double getFrequency() {
    double ret = ScannerInterop.IResolutionSpeedProxy_getFrequency(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual void setFrequency(double frequency) {
    ScannerInterop.IResolutionSpeedProxy_setFrequency(swigCPtr, frequency);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public virtual double getFrequencyMin() {
    double ret = ScannerInterop.IResolutionSpeedProxy_getFrequencyMin(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual double getFrequencyMax() {
    double ret = ScannerInterop.IResolutionSpeedProxy_getFrequencyMax(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual double getVerticalSpeed() {
    double ret = ScannerInterop.IResolutionSpeedProxy_getVerticalSpeed(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like setFrequency, the value is not compared with the min and max getters before it reaches
  /// native code.
  /// </summary>
  public virtual void setVerticalSpeed(double verticalSpeed) {
    ScannerInterop.IResolutionSpeedProxy_setVerticalSpeed(swigCPtr, verticalSpeed);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public virtual double getVerticalSpeedMin() {
    double ret = ScannerInterop.IResolutionSpeedProxy_getVerticalSpeedMin(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual double getVerticalSpeedMax() {
    double ret = ScannerInterop.IResolutionSpeedProxy_getVerticalSpeedMax(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }
}

}
