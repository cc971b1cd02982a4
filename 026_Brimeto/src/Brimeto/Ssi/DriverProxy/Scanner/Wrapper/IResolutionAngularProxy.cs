/*
 * Wraps a native angular scan resolution object on top of the scan resolution base, which receives
 * the pointer from this type's upcast call while this class keeps the raw pointer. The getters
 * return the interval and the minimum and maximum resolution as spherical-angle wrappers. The
 * setter passes a wrapper's native pointer down. Each call checks the pending native error state
 * afterward and rethrows it.
 */
using System; using System.IO; using System.Collections; using System.Runtime.InteropServices; using App.Scanning;
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper{
public class IResolutionAngularProxy : IScanResolutionProxy {
  private HandleRef swigCPtr;

  internal IResolutionAngularProxy(IntPtr cPtr, bool cMemoryOwn) : base(ScannerInterop.IResolutionAngularProxy_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandle(IResolutionAngularProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IResolutionAngularProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // The flag is cleared before deleting, so a repeated Dispose frees the native object at
        // most once.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ScannerInterop.delete_IResolutionAngularProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

	public override bool Equals(object obj)
	{
	   IResolutionAngularProxy p =  obj as IResolutionAngularProxy;

	  if (p == null) 
	    return false;
	
	  return (p.swigCPtr.Handle == this.swigCPtr.Handle);  
	}

	public override int GetHashCode()
	{
	  return (int)swigCPtr.Handle.ToInt64();
	}

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy getIntervalInRadian() {
    // The returned wrapper is created with ownership true, so disposing it frees the native angles
    // it holds, and each call yields a new wrapper.
    Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy ret = new Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy(ScannerInterop.IResolutionAngularProxy_getIntervalInRadian(swigCPtr), true);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  public virtual void setIntervalInRadian(Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy intervalInRadian) {
    // The argument stays a separate managed wrapper; only its native pointer crosses the boundary.
    ScannerInterop.IResolutionAngularProxy_setIntervalInRadian(swigCPtr, Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy.getCPtr(intervalInRadian));
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy getResolutionMin() {
    Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy ret = new Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy(ScannerInterop.IResolutionAngularProxy_getResolutionMin(swigCPtr), true);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

  /// <summary>
  /// Follows the same pattern as getResolutionMin, returning a new owned wrapper on each call.
  /// </summary>
  public virtual Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy getResolutionMax() {
    Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy ret = new Brimeto.Ssi.DriverProxy.Common.Wrapper.SphericalAnglesProxy(ScannerInterop.IResolutionAngularProxy_getResolutionMax(swigCPtr), true);
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    return ret;
  }

}

}
