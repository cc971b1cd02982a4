/*
 * Search parameter holding a horizontal angle, with the native object reporting the allowed
 * minimum and maximum. Callers can read both bounds, pick a value between them and pass it to
 * setHorizontalAngle. Every call checks for a pending native exception.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISearchParameterHorizontalAngleProxy : ISearchParameterProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base stores the upcast pointer for the shared search-parameter calls, and this class keeps
  /// the original for the angle calls.
  /// </summary>
  public ISearchParameterHorizontalAngleProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterHorizontalAngleProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISearchParameterHorizontalAngleProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISearchParameterHorizontalAngleProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISearchParameterHorizontalAngleProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual double getHorizontalAngle() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterHorizontalAngleProxy_getHorizontalAngle(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The wrapper does not clamp to the reported bounds. With a range of 0 to 10, a call with 12 is
  /// passed on as 12, and any refusal shows up as a thrown pending exception.
  /// </summary>
  public virtual void setHorizontalAngle(double horizontalAngle) {
    global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterHorizontalAngleProxy_setHorizontalAngle(swigCPtr, horizontalAngle);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// The bound is fetched from native code on each call and not cached.
  /// </summary>
  public virtual double getHorizontalAngleMinimum() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterHorizontalAngleProxy_getHorizontalAngleMinimum(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Like the minimum, the maximum is read fresh, so the two bounds come from separate native
  /// calls.
  /// </summary>
  public virtual double getHorizontalAngleMaximum() {
    double ret = global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterHorizontalAngleProxy_getHorizontalAngleMaximum(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
