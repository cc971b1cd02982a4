/*
 * Wraps a native scan-state update that holds one scan-state value behind a HandleRef. The public
 * constructor passes the state to ScannerInterop as its integer value and owns the resulting
 * object, and getScanState casts the native integer back. After each native call, a pending native
 * exception is rethrown. Dispose deletes the native object only if owned, then zeroes the handle.
 */
using System;
using System.Runtime.InteropServices;
using App.Scanning;

namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

/**
 @brief Secondary return object of REGISTER_SCAN_STATE_UPDATE_CALLBACK.
 * Will inform application about current scan-state.
 */
public class ScanStateUpdateProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ScanStateUpdateProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(ScanStateUpdateProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScanStateUpdateProxy() {
    Dispose();
  }
 /**
   * @brief Explicit dispose-call destroys the encapsulated state-object native object.
   */ 
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Ownership is cleared before deleting, so the native delete runs at most once for this
        // wrapper.
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ScannerInterop.delete_ScanStateUpdateProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // This runs on every Dispose path, so an explicitly disposed wrapper skips its finalizer.
      GC.SuppressFinalize(this);
    }
  }

public override bool Equals(object obj)
{
	bool equal = false;
	if(obj is ScanStateUpdateProxy)
	{

		if(this.swigCPtr.Handle == ((ScanStateUpdateProxy)obj).swigCPtr.Handle)
			equal = true;
	}
	return equal;
}

 public override int GetHashCode() {
	return (int)((IntPtr)swigCPtr.Handle).ToInt64();
 }

  public ScanStateUpdateProxy(ScanStateProxy scanSate) : this(ScannerInterop.new_ScanStateUpdateProxy((int)scanSate), true) {
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public ScanStateProxy getScanState() {
    int ret = ScannerInterop.ScanStateUpdateProxy_getScanState(swigCPtr);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return (ScanStateProxy)ret;
  }

}
}
