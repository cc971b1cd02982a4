/*
 * Wraps a native total-station observation behind a managed handle that holds a native pointer and
 * an ownership flag, and only an owning wrapper deletes the native object, in Dispose or the
 * finalizer. Every native call is followed by a check of NativeBindings.PendingException, so an
 * error recorded on the native side is thrown as a managed exception right after that call. The
 * static getters ask the native side for one kind of observation view of a given observation. Each
 * wraps the result as a non-owning proxy, or returns null when the native side hands back a zero
 * pointer.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class ITSObservationProxy : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; Dispose clears it before deleting, so
  /// the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;
  
  internal ITSObservationProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Used to pass a wrapper to native calls; a null wrapper becomes a zero handle instead of
  /// throwing.
  /// </summary>
  internal static HandleRef GetCPtr(ITSObservationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITSObservationProxy() {
    Dispose();
  }

  /// <summary>
  /// Locking the instance serializes concurrent Dispose calls and the finalizer. A second call
  /// finds the handle already zero and only suppresses finalization. A non-owning wrapper just
  /// forgets its pointer and frees nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_ITSObservationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Two wrappers are equal when they hold the same native address, even if they are distinct
  /// managed objects or differ in ownership.
  /// </summary>
  public override bool Equals(object obj) {
    return (obj != null && obj is ITSObservationProxy) ? ((ITSObservationProxy)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64() : false;
  }

  /// <summary>
  /// The cast to int keeps only the low 32 bits of the address in the default unchecked context;
  /// equal addresses still give equal hashes, matching Equals.
  /// </summary>
  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// The native result arrives as an int and is cast to the enum without a range check, so a value
  /// the enum does not name passes through unchanged.
  /// </summary>
  public virtual TSObservationTypeProxy getObservationType() {
    int ret = NativeBindings.ITSObservationProxy_getObservationType(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return (TSObservationTypeProxy)ret;
  }

  public virtual ITSObservationProxy clone() {
    // The clone is wrapped as owning, so disposing it frees the native copy.
    ITSObservationProxy ret = new ITSObservationProxy(NativeBindings.ITSObservationProxy_clone(swigCPtr), true);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// A null iObj sends a zero handle to native code. The returned proxy does not own its native
  /// object, so disposing it frees nothing, and it does not keep that object alive; every static
  /// getter below follows this same pattern.
  /// </summary>
  public static IAngleAccuracyObservationProxy getAngleAccuracyObservation(ITSObservationProxy iObj) {
    IntPtr cPtr = NativeBindings.ITSObservationProxy_getAngleAccuracyObservation(ITSObservationProxy.GetCPtr(iObj));
    IAngleAccuracyObservationProxy ret = (cPtr == IntPtr.Zero) ? null : new IAngleAccuracyObservationProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static IAngleObservationProxy getAngleObservation(ITSObservationProxy iObj) {
    IntPtr cPtr = NativeBindings.ITSObservationProxy_getAngleObservation(ITSObservationProxy.GetCPtr(iObj));
    IAngleObservationProxy ret = (cPtr == IntPtr.Zero) ? null : new IAngleObservationProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static IAnglePrecisionObservationProxy getAnglePrecisionObservation(ITSObservationProxy iObj) {
    IntPtr cPtr = NativeBindings.ITSObservationProxy_getAnglePrecisionObservation(ITSObservationProxy.GetCPtr(iObj));
    IAnglePrecisionObservationProxy ret = (cPtr == IntPtr.Zero) ? null : new IAnglePrecisionObservationProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static IDistanceAccuracyObservationProxy getDistanceAccuracyObservation(ITSObservationProxy iObj) {
    IntPtr cPtr = NativeBindings.ITSObservationProxy_getDistanceAccuracyObservation(ITSObservationProxy.GetCPtr(iObj));
    IDistanceAccuracyObservationProxy ret = (cPtr == IntPtr.Zero) ? null : new IDistanceAccuracyObservationProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static IDistanceObservationProxy getDistanceObservation(ITSObservationProxy iObj) {
    IntPtr cPtr = NativeBindings.ITSObservationProxy_getDistanceObservation(ITSObservationProxy.GetCPtr(iObj));
    IDistanceObservationProxy ret = (cPtr == IntPtr.Zero) ? null : new IDistanceObservationProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static IDistancePrecisionObservationProxy getDistancePrecisionObservation(ITSObservationProxy iObj) {
    IntPtr cPtr = NativeBindings.ITSObservationProxy_getDistancePrecisionObservation(ITSObservationProxy.GetCPtr(iObj));
    IDistancePrecisionObservationProxy ret = (cPtr == IntPtr.Zero) ? null : new IDistancePrecisionObservationProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ITiltObservationProxy getTiltObservation(ITSObservationProxy iObj) {
    IntPtr cPtr = NativeBindings.ITSObservationProxy_getTiltObservation(ITSObservationProxy.GetCPtr(iObj));
    ITiltObservationProxy ret = (cPtr == IntPtr.Zero) ? null : new ITiltObservationProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public static ITimeObservationProxy getTimeObservation(ITSObservationProxy iObj) {
    IntPtr cPtr = NativeBindings.ITSObservationProxy_getTimeObservation(ITSObservationProxy.GetCPtr(iObj));
    ITimeObservationProxy ret = (cPtr == IntPtr.Zero) ? null : new ITimeObservationProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
