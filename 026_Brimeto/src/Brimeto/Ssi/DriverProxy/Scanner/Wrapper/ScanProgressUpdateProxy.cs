/*
 * Wraps a native scan-progress record, an estimate plus percentage done, behind a HandleRef. The
 * public constructor builds the native object through ScannerInterop and owns it, while the
 * internal one adopts a given pointer with the ownership it is told. After every native call, a
 * pending native exception is retrieved and rethrown. Dispose, called explicitly or from the
 * finalizer, deletes the native object only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using App.Scanning;

namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

/**
  * @brief Secondary return object of REGISTER_SCAN_PROGRESS_UPDATE_CALLBACK.
  * Contains scan estimate and percentage done of current scan campaign.
  */
public class ScanProgressUpdateProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ScanProgressUpdateProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(ScanProgressUpdateProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScanProgressUpdateProxy() {
    Dispose();
  }
 /**
   * @brief Explicit dispose-call destroys the encapsulated progress-object native object.
   */ 
  public virtual void Dispose() {
    lock(this) {
      // A zeroed handle marks an already disposed wrapper, so a repeat call deletes nothing.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ScannerInterop.delete_ScanProgressUpdateProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

public override bool Equals(object obj)
{
	bool equal = false;
	if(obj is ScanProgressUpdateProxy)
	{

		// Equality compares native addresses, so two wrappers of one native object are equal.
		if(this.swigCPtr.Handle == ((ScanProgressUpdateProxy)obj).swigCPtr.Handle)
			equal = true;
	}
	return equal;
}

 public override int GetHashCode() {
	// The hash is the pointer address cut to its low 32 bits, e.g. 0x100000010 gives 16.
	return (int)((IntPtr)swigCPtr.Handle).ToInt64();
 }

  public ScanProgressUpdateProxy(IScanEstimateProxy scanEstimate, double percentageDone) : this(ScannerInterop.new_ScanProgressUpdateProxy(IScanEstimateProxy.GetNativeHandle(scanEstimate), percentageDone), true) {
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public IScanEstimateProxy getEstimate() {
    // Passing false means disposing the returned wrapper never deletes the native estimate.
    IScanEstimateProxy ret = new IScanEstimateProxy(ScannerInterop.ScanProgressUpdateProxy_getEstimate(swigCPtr), false);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public double getPercentageDone() {
    double ret = ScannerInterop.ScanProgressUpdateProxy_getPercentageDone(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

}
}
