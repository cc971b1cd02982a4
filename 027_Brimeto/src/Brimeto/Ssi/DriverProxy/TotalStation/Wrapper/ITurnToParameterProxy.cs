/*
 * Wraps a native turn-to parameter, reports which type of parameter it is, and converts it to the
 * vertical angle parameter. A caller reads getTurnToParameterType and then calls
 * getTurnToParameterVerticalAngle, which asks the native side for that specific form and returns
 * null when the native side yields a zero pointer.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ITurnToParameterProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ITurnToParameterProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Named GetHandleRef here rather than getCPtr, but it behaves the same way: a null wrapper
  /// yields a zero handle.
  /// </summary>
  public static HandleRef GetHandleRef(ITurnToParameterProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITurnToParameterProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ITurnToParameterProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static ITurnToParameterVerticalAngleProxy getTurnToParameterVerticalAngle(ITurnToParameterProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ITurnToParameterProxy_getTurnToParameterVerticalAngle(ITurnToParameterProxy.GetHandleRef(iObj));
    // The vertical angle view is built with cMemoryOwn false, so disposing it does not delete the
    // parameter; the wrapper that owns the parameter is the one that deletes it.
    ITurnToParameterVerticalAngleProxy ret = (cPtr == IntPtr.Zero) ? null : new ITurnToParameterVerticalAngleProxy(cPtr, false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual TurnToParameterTypeProxy getTurnToParameterType() {
    // The type arrives as an integer cast to the enum, with no range check.
    TurnToParameterTypeProxy ret = (TurnToParameterTypeProxy)global::TotalStationTargets.NativeBindings.CSharp_ITurnToParameterProxy_getTurnToParameterType(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
