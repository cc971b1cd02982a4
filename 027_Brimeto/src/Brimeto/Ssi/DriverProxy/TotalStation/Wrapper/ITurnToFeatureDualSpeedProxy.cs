/*
 * Wraps a native dual-speed turn-to feature and adds separate vertical and horizontal angle speeds
 * plus a maximum-speed getter to the base turn-to proxy. This class keeps its own native pointer
 * while the base keeps the upcast one. Both levels share the base's ownership flag, so Dispose
 * deletes through the derived pointer and then lets the base clear its handle.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class ITurnToFeatureDualSpeedProxy : ITurnToFeatureProxy {
  private HandleRef swigCPtr;
  
  /// <summary>
  /// The base receives the pointer converted by the native upcast, which need not equal cPtr, so
  /// this class stores the unconverted pointer for its own calls.
  /// </summary>
  internal ITurnToFeatureDualSpeedProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.ITurnToFeatureDualSpeedProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(ITurnToFeatureDualSpeedProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITurnToFeatureDualSpeedProxy() {
    Dispose();
  }

  /// <summary>
  /// Trace for an owning wrapper: the flag is cleared and the derived native object is deleted.
  /// base.Dispose then sees the flag as false and only zeroes its own pointer, so nothing is
  /// deleted twice.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_ITurnToFeatureDualSpeedProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    // Compares the derived-level pointers, so only wrappers of the same native dual-speed object
    // are equal.
    return (obj != null && obj is ITurnToFeatureDualSpeedProxy) ? ((ITurnToFeatureDualSpeedProxy)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64() : false;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual double getVerticalAngleSpeed() {
    double ret = NativeBindings.ITurnToFeatureDualSpeedProxy_getVerticalAngleSpeed(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setVerticalAngleSpeed(double verticalAngleSpeed) {
    NativeBindings.ITurnToFeatureDualSpeedProxy_setVerticalAngleSpeed(swigCPtr, verticalAngleSpeed);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual double getHorizontalAngleSpeed() {
    double ret = NativeBindings.ITurnToFeatureDualSpeedProxy_getHorizontalAngleSpeed(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setHorizontalAngleSpeed(double horizontalAngleSpeed) {
    NativeBindings.ITurnToFeatureDualSpeedProxy_setHorizontalAngleSpeed(swigCPtr, horizontalAngleSpeed);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual double getMaximumSpeed() {
    double ret = NativeBindings.ITurnToFeatureDualSpeedProxy_getMaximumSpeed(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
