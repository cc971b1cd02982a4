/*
 * Wraps a native optical collimation error as a subtype of ICollimationErrorProxy. The base class
 * gets the upcast pointer, while this class keeps the original pointer for its own calls. Dispose
 * deletes through the derived native delete before base.Dispose runs, and
 * getOpticalCollimationError yields a non-owning wrapper taken from an instrument error.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class IOpticalCollimationErrorProxy : ICollimationErrorProxy {
  private HandleRef swigCPtr;

  internal IOpticalCollimationErrorProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IOpticalCollimationErrorProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(IOpticalCollimationErrorProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IOpticalCollimationErrorProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // swigCMemOwn is the inherited flag; it is cleared before base.Dispose() runs, so the base
      // sees the object as already released.
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        NativeBindings.CSharp_delete_IOpticalCollimationErrorProxy(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Equality means the same native object: two wrappers around one pointer compare equal, and
  /// GetHashCode hashes that same handle, so equal wrappers hash alike.
  /// </summary>
  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IOpticalCollimationErrorProxy && ((IOpticalCollimationErrorProxy)obj) != null)
      equal = (((IOpticalCollimationErrorProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public static IOpticalCollimationErrorProxy getOpticalCollimationError(IInstrumentErrorProxy iObj) {
    IntPtr cPtr = NativeBindings.CSharp_IOpticalCollimationErrorProxy_getOpticalCollimationError(IInstrumentErrorProxy.getCPtr(iObj));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    // The pending-exception check runs before wrapping; a zero pointer gives null, and otherwise
    // the caller gets a wrapper that does not own the object.
    return (cPtr == IntPtr.Zero) ? null : new IOpticalCollimationErrorProxy(cPtr, false);
  }

}

}
