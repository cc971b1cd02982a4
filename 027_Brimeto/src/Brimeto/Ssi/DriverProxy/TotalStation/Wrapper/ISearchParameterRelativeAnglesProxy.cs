/*
 * Exposes a native relative-angles search parameter: getters and setters for the horizontal and
 * vertical angles, plus the minimum and maximum the native side reports for each. The wrapper
 * keeps two views of one native object. Its own swigCPtr holds the pointer for the derived type,
 * and the upcast pointer goes to ISearchParameterProxy, so the same instance also works with the
 * base-type getters. Every accessor calls a native binding on swigCPtr and then throws any
 * exception the native side left pending.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISearchParameterRelativeAnglesProxy : ISearchParameterProxy {
  /// <summary>
  /// Pointer to the object as this derived type. It hides the base field of the same name, which
  /// holds the upcast pointer instead.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The native upcast binding converts cPtr before it reaches the base constructor, while the raw
  /// cPtr is kept here. Only the base receives the ownership flag.
  /// </summary>
  public ISearchParameterRelativeAnglesProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterRelativeAnglesProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISearchParameterRelativeAnglesProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISearchParameterRelativeAnglesProxy() {
    Dispose();
  }

  /// <summary>
  /// Clearing swigCMemOwn before the derived delete means the base Dispose, called last, sees a
  /// non-owning wrapper and only zeroes its own handle. The native object is therefore deleted
  /// exactly once.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISearchParameterRelativeAnglesProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The value passes through unchanged as a double. No unit conversion or range check happens on
  /// this side.
  /// </summary>
  public virtual double getHorizontalAngle() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterRelativeAnglesProxy_getHorizontalAngle(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Nothing here clamps the value to getHorizontalAngleMinimum or getHorizontalAngleMaximum. Any
  /// exception the native side leaves pending is thrown after the call.
  /// </summary>
  public virtual void setHorizontalAngle(double horizontalAngle) {
    global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterRelativeAnglesProxy_setHorizontalAngle(swigCPtr, horizontalAngle);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual double getHorizontalAngleMinimum() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterRelativeAnglesProxy_getHorizontalAngleMinimum(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getHorizontalAngleMaximum() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterRelativeAnglesProxy_getHorizontalAngleMaximum(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getVerticalAngle() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterRelativeAnglesProxy_getVerticalAngle(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Like setHorizontalAngle, this method does no range check against the reported minimum and
  /// maximum before handing the value to native code.
  /// </summary>
  public virtual void setVerticalAngle(double verticalAngle) {
    global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterRelativeAnglesProxy_setVerticalAngle(swigCPtr, verticalAngle);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual double getVerticalAngleMinimum() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterRelativeAnglesProxy_getVerticalAngleMinimum(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getVerticalAngleMaximum() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterRelativeAnglesProxy_getVerticalAngleMaximum(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
