/*
 * Wraps a native point that carries luminance plus red, green and blue values. It extends the
 * luminance wrapper the same way that class extends the point base: the parent gets the pointer
 * from this type's upcast call, and this class keeps the raw one. Dispose frees the native object
 * once when owned, then chains upward through each base.
 */
using System; using System.IO; using System.Collections; using System.Runtime.InteropServices; using App.Scanning;
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper{
public class Cartesian3DPointLuminanceRgbProxy : Cartesian3DPointAndLuminanceProxy {
	HandleRef swigCPtr;
	
	internal Cartesian3DPointLuminanceRgbProxy(IntPtr cPtr, bool cMemoryOwn) : base(ScannerInterop.Cartesian3DPointLuminanceRgbProxy_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
		swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef GetHandle(Cartesian3DPointLuminanceRgbProxy obj) {
	  return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	~Cartesian3DPointLuminanceRgbProxy() {
	Dispose();
	}
	public override void Dispose() {
	  lock(this) {
	    if(swigCPtr.Handle != IntPtr.Zero) {
	      if (swigCMemOwn) {
	        swigCMemOwn = false;
	        ScannerInterop.delete_Cartesian3DPointLuminanceRgbProxy(swigCPtr);
	      }
	      swigCPtr = new HandleRef(null, IntPtr.Zero);
	    }
	    GC.SuppressFinalize(this);
	    // Runs after this level's handle is cleared, so each parent then releases its own handle
	    // in turn.
	    base.Dispose();
	  }
	}

	public override bool Equals(object obj)
	{
	   Cartesian3DPointLuminanceRgbProxy p =
	    obj as Cartesian3DPointLuminanceRgbProxy;

	  if (p == null) 
	    return false;
	
	  return (p.swigCPtr.Handle == this.swigCPtr.Handle);  
	}

	public override int GetHashCode()
	{
	  // Truncates the address to int, which matches Equals, so equal wrappers share a hash.
	  return (int)swigCPtr.Handle.ToInt64();
	}

  public Cartesian3DPointLuminanceRgbProxy(double x, double y, double z, byte luminance, byte red, byte green, byte blue) : this(ScannerInterop.new_Cartesian3DPointLuminanceRgbProxy__SWIG_0(x, y, z, luminance, red, green, blue), true) {
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  /// <summary>
  /// Takes the colour from a colour model wrapper, passing that wrapper's native pointer instead of
  /// three separate channel bytes.
  /// </summary>
  public Cartesian3DPointLuminanceRgbProxy(double x, double y, double z, byte luminance, Brimeto.Ssi.DriverProxy.Common.Wrapper.IRGBColorModelProxy rgbColorModel) : this(ScannerInterop.new_Cartesian3DPointLuminanceRgbProxy__SWIG_1(x, y, z, luminance, Brimeto.Ssi.DriverProxy.Common.Wrapper.IRGBColorModelProxy.getCPtr(rgbColorModel)), true) {
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

}

}
