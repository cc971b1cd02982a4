/*
 * Wraps a native vertical-angle calibration requirement and derives from the common requirement
 * wrapper, so it can be passed wherever the general type is expected. It holds its own native
 * pointer beside the upcast one given to the base. The minimum and maximum angle come from native
 * calls. A static converter yields null when native code returns a zero pointer.
 */
using System;
using TotalStationTargets;
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class ICalibrationRequirementVerticalAngleProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationRequirementProxy {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// Two pointers refer to one native object: the upcast one goes to the base, and cPtr stays here.
  /// </summary>
  internal ICalibrationRequirementVerticalAngleProxy(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.ICalibrationRequirementVerticalAngleProxy_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef GetHandleRef(ICalibrationRequirementVerticalAngleProxy obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICalibrationRequirementVerticalAngleProxy() {
    Dispose();
  }

  /// <summary>
  /// An owned instance is deleted once, because the flag is cleared and the handle zeroed, so a
  /// later call or the finalizer skips the delete before reaching base.Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_ICalibrationRequirementVerticalAngleProxy(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Equality and the hash use only this type's pointer, so two wrappers over the same native
  /// object are equal; after Dispose that handle is zero.
  /// </summary>
  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is ICalibrationRequirementVerticalAngleProxy) {
      equal = (((ICalibrationRequirementVerticalAngleProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public virtual double getVerticalAngleMin() {
    double ret = NativeBindings.ICalibrationRequirementVerticalAngleProxy_getVerticalAngleMin(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getVerticalAngleMax() {
    double ret = NativeBindings.ICalibrationRequirementVerticalAngleProxy_getVerticalAngleMax(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ICalibrationRequirementVerticalAngleProxy getCalibrationRequirementVerticalAngle(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationRequirementProxy iObj) {
    global::System.IntPtr cPtr = NativeBindings.ICalibrationRequirementVerticalAngleProxy_getCalibrationRequirementVerticalAngle(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationRequirementProxy.getCPtr(iObj));
    // The wrapper is non-owning, and a zero pointer gives null.
    ICalibrationRequirementVerticalAngleProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ICalibrationRequirementVerticalAngleProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}
}
