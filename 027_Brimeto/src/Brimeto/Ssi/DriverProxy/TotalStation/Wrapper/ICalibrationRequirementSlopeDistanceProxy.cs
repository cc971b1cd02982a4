/*
 * Exposes a slope-distance calibration requirement as a subclass of the common requirement
 * wrapper. It keeps its own pointer to the native object, while the base holds an upcast pointer
 * to the same object. The getters read the minimum and maximum from native code. The static
 * converter turns a general requirement into this type and returns null when the native side
 * yields a zero pointer.
 */
using System;
using TotalStationTargets;
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class ICalibrationRequirementSlopeDistanceProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationRequirementProxy {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// The base is built from the native upcast of cPtr, while swigCPtr keeps the original pointer
  /// for the calls specific to this type.
  /// </summary>
  internal ICalibrationRequirementSlopeDistanceProxy(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.ICalibrationRequirementSlopeDistanceProxy_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef GetHandleRef(ICalibrationRequirementSlopeDistanceProxy obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICalibrationRequirementSlopeDistanceProxy() {
    Dispose();
  }

  /// <summary>
  /// Deletes through this type's native destructor and clears swigCMemOwn first, then calls
  /// base.Dispose under the same lock.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_ICalibrationRequirementSlopeDistanceProxy(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is ICalibrationRequirementSlopeDistanceProxy) {
      equal = (((ICalibrationRequirementSlopeDistanceProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// Any exception raised natively is rethrown after the value is read, so ret is discarded in that
  /// case.
  /// </summary>
  public virtual double getSlopeDistanceMin() {
    double ret = NativeBindings.ICalibrationRequirementSlopeDistanceProxy_getSlopeDistanceMin(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getSlopeDistanceMax() {
    double ret = NativeBindings.ICalibrationRequirementSlopeDistanceProxy_getSlopeDistanceMax(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ICalibrationRequirementSlopeDistanceProxy getCalibrationRequirementSlopeDistance(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationRequirementProxy iObj) {
    global::System.IntPtr cPtr = NativeBindings.ICalibrationRequirementSlopeDistanceProxy_getCalibrationRequirementSlopeDistance(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationRequirementProxy.getCPtr(iObj));
    // The result is created with cMemoryOwn false, so its Dispose skips this type's native delete.
    ICalibrationRequirementSlopeDistanceProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ICalibrationRequirementSlopeDistanceProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}
}
