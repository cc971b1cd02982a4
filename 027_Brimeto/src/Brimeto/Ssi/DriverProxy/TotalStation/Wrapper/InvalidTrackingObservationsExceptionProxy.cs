/*
 * Wraps a native tracking-observation exception as a subtype of SsiExceptionProxy. It carries four
 * flags, a message and an error code. The constructors create an owned native object, either from
 * those values or by copying another wrapper's object. Each flag getter reads the native object
 * and rethrows any exception the native side left pending. The base receives the upcast pointer,
 * and Dispose releases the derived object before running base.Dispose.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class InvalidTrackingObservationsExceptionProxy : global::Brimeto.Ssi.DriverProxy.Common.Wrapper.SsiExceptionProxy {
  /// <summary>
  /// Pointer to the derived native object; the base class keeps the upcast pointer to the same
  /// object.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The upcast pointer goes to the base constructor, which also stores the ownership flag this
  /// class checks in Dispose.
  /// </summary>
  internal InvalidTrackingObservationsExceptionProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_InvalidTrackingObservationsExceptionProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(InvalidTrackingObservationsExceptionProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~InvalidTrackingObservationsExceptionProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // swigCMemOwn is the inherited flag; it is cleared before base.Dispose() runs, so the base
      // sees the object as already released.
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        NativeBindings.CSharp_delete_InvalidTrackingObservationsExceptionProxy(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Equality is identity of the native object, matching GetHashCode, which hashes the same handle.
  /// </summary>
  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is InvalidTrackingObservationsExceptionProxy && ((InvalidTrackingObservationsExceptionProxy)obj) != null)
      equal = (((InvalidTrackingObservationsExceptionProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// Creates a native exception from the four flags, msg and errorCode, owned by this wrapper; if
  /// the native side reports an error, the constructor throws it.
  /// </summary>
  public InvalidTrackingObservationsExceptionProxy(bool isTiltOutOfRange, bool isWrongTargetDistance, bool isTargetLostOnMeasurement, bool multipleReflectiveObjectsDetected, string msg, int errorCode) : this(NativeBindings.CSharp_new_InvalidTrackingObservationsExceptionProxy__SWIG_0(isTiltOutOfRange, isWrongTargetDistance, isTargetLostOnMeasurement, multipleReflectiveObjectsDetected, msg, errorCode), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// Each flag getter asks the native object for its current value instead of caching it in the
  /// wrapper.
  /// </summary>
  public bool isTiltOutOfRange() {
    bool ret = NativeBindings.CSharp_InvalidTrackingObservationsExceptionProxy_isTiltOutOfRange(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public bool isWrongTargetDistance() {
    bool ret = NativeBindings.CSharp_InvalidTrackingObservationsExceptionProxy_isWrongTargetDistance(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public bool isTargetLostOnMeasurement() {
    bool ret = NativeBindings.CSharp_InvalidTrackingObservationsExceptionProxy_isTargetLostOnMeasurement(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public bool multipleReflectiveObjectsDetected() {
    bool ret = NativeBindings.CSharp_InvalidTrackingObservationsExceptionProxy_multipleReflectiveObjectsDetected(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Copies the native object behind copyMe into a new owned native object; a null copyMe passes a
  /// zero handle through GetCPtr.
  /// </summary>
  public InvalidTrackingObservationsExceptionProxy(InvalidTrackingObservationsExceptionProxy copyMe) : this(NativeBindings.CSharp_new_InvalidTrackingObservationsExceptionProxy__SWIG_1(InvalidTrackingObservationsExceptionProxy.GetCPtr(copyMe)), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

}

}
