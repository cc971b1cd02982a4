using System;
using System.Runtime.InteropServices;
using App.Scanning;

namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

/**
* @brief Secondary return object of REGISTER_SCAN_DATA_UPDATE_CALLBACK.
* Every call of this callback will return a format-extended point-list 
* (I3DPointSCANNER, extends I3DPoint adding color value). Every call however contains
* different amount of points, which are always disjunct compared to previous calls-points
*/
public class ScanDataUpdateProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ScanDataUpdateProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(ScanDataUpdateProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScanDataUpdateProxy() {
    Dispose();
  }
 /**
   * @brief Explicit dispose-call destroys the encapsulated data-object native object.
   */   
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          // Deletes the native object only when this wrapper owns it; the flag is cleared first so
          // the deletion runs at most once.
          ScannerInterop.delete_ScanDataUpdateProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

/// <summary>
/// Equality is identity of the native object: two wrappers around the same pointer are equal.
/// </summary>
public override bool Equals(object obj)
{
	bool equal = false;
	if(obj is ScanDataUpdateProxy)
	{

		if(this.swigCPtr.Handle == ((ScanDataUpdateProxy)obj).swigCPtr.Handle)
			equal = true;
	}
	return equal;
}

 public override int GetHashCode() {
	// Hash of the pointer truncated to 32 bits; equal pointers always give equal hashes.
	return (int)((IntPtr)swigCPtr.Handle).ToInt64();
 }

  /// <summary>
  /// The point set is passed by native handle, and the update object created here is owned by this
  /// wrapper.
  /// </summary>
  public ScanDataUpdateProxy(I3DPointVectorSCANNER pointSet, PointFormatTypeProxy pointFormateType) : this(ScannerInterop.new_ScanDataUpdateProxy(I3DPointVectorSCANNER.GetHandle(pointSet), (int)pointFormateType), true) {
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public I3DPointVectorSCANNER getPointSet() {
    // The returned point vector is marked as owned, so disposing it frees its native memory on its
    // own schedule.
    I3DPointVectorSCANNER ret = new I3DPointVectorSCANNER(ScannerInterop.ScanDataUpdateProxy_getPointSet(swigCPtr), true);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public PointFormatTypeProxy getPointFormatType() {
    int ret = ScannerInterop.ScanDataUpdateProxy_getPointFormatType(swigCPtr);

    // Check the native error state before casting the result to the enum.
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return (PointFormatTypeProxy)ret;
  }

}
}
