/*
 * Wraps a native collimation-error object so managed code can read its horizontal and vertical
 * angles. Each read is a native call followed by a check that rethrows any error the native side
 * left pending. The constructor gives the base type an upcast pointer and keeps the original
 * pointer for this type's own calls. getICollimationError builds a non-owning wrapper from a
 * base-typed error.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class ICollimationErrorProxy : IInstrumentErrorProxy {
  private HandleRef swigCPtr;

  internal ICollimationErrorProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_ICollimationErrorProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(ICollimationErrorProxy obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer instead of the
    // call failing in managed code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICollimationErrorProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The ownership flag is inherited, so clearing it here means base.Dispose, which runs
          // next under the same lock, finds it already false.
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_ICollimationErrorProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(System.Object obj) {
    if (obj == null) return false;
    if (!(obj is ICollimationErrorProxy)) return false;
    return (swigCPtr.Handle.ToInt64() == ((ICollimationErrorProxy)obj).swigCPtr.Handle.ToInt64());
  }

  public override int GetHashCode() {
    return unchecked((int)swigCPtr.Handle.ToInt64());
  }

  public virtual double getHorizontalAngle() {
    double ret = NativeBindings.CSharp_ICollimationErrorProxy_getHorizontalAngle(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getVerticalAngle() {
    double ret = NativeBindings.CSharp_ICollimationErrorProxy_getVerticalAngle(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ICollimationErrorProxy getICollimationError(IInstrumentErrorProxy iObj) {
    IntPtr cPtr = NativeBindings.CSharp_ICollimationErrorProxy_getICollimationError(IInstrumentErrorProxy.getCPtr(iObj));
    // A zero pointer yields null. Otherwise the wrapper does not own the object, so disposing it
    // never deletes what iObj refers to.
    ICollimationErrorProxy ret = (cPtr == IntPtr.Zero) ? null : new ICollimationErrorProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
