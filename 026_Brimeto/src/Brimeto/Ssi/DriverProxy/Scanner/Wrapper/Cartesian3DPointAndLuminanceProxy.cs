/*
 * Wraps a native point-with-luminance object for managed code, layered on the point wrapper base.
 * The base is given the pointer from the upcast call, while this class keeps the raw pointer.
 * Dispose releases the native object once when owned and then chains to the base, and equality and
 * hashing go by native address.
 */
using System; using System.IO; using System.Collections; using System.Runtime.InteropServices; using App.Scanning;
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper{
public class Cartesian3DPointAndLuminanceProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.Cartesian3DPointProxy {
	HandleRef swigCPtr;
	
	internal Cartesian3DPointAndLuminanceProxy(IntPtr cPtr, bool cMemoryOwn) : base(ScannerInterop.Cartesian3DPointAndLuminanceProxy_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
		swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef GetHandle(Cartesian3DPointAndLuminanceProxy obj) {
	  return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	~Cartesian3DPointAndLuminanceProxy() {
	Dispose();
	}
	public override void Dispose() {
	  lock(this) {
	    if(swigCPtr.Handle != IntPtr.Zero) {
	      if (swigCMemOwn) {
	        // The flag is cleared before deleting, so a later Dispose, such as from the finalizer,
	        // cannot delete the native object again.
	        swigCMemOwn = false;
	        ScannerInterop.delete_Cartesian3DPointAndLuminanceProxy(swigCPtr);
	      }
	      swigCPtr = new HandleRef(null, IntPtr.Zero);
	    }
	    GC.SuppressFinalize(this);
	    base.Dispose();
	  }
	}

	public override bool Equals(object obj)
	{
	   Cartesian3DPointAndLuminanceProxy p =
	    obj as Cartesian3DPointAndLuminanceProxy;

	  if (p == null) 
	    return false;
	
	  // Two wrappers over the same address are equal, and disposed wrappers both hold zero, so
	  // they also compare equal.
	  return (p.swigCPtr.Handle == this.swigCPtr.Handle);  
	}

	public override int GetHashCode()
	{
	  return (int)swigCPtr.Handle.ToInt64();
	}

  public Cartesian3DPointAndLuminanceProxy(double x, double y, double z, byte luminance) : this(ScannerInterop.new_Cartesian3DPointAndLuminanceProxy__SWIG_0(x, y, z, luminance), true) {
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

}

}
