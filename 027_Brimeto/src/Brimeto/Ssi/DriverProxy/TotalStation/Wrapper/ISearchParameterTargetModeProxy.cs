/*
 * Wraps a native target-mode search parameter, reading and writing its mode as the TargetModeProxy
 * enum. The enum crosses the native boundary as an int in both directions, and each call throws
 * any pending native exception afterwards. Construction and ordered disposal follow the same
 * two-pointer pattern as the other ISearchParameterProxy subclasses.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISearchParameterTargetModeProxy : ISearchParameterProxy {
  private HandleRef swigCPtr;

  public ISearchParameterTargetModeProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterTargetModeProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISearchParameterTargetModeProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISearchParameterTargetModeProxy() {
    Dispose();
  }

  /// <summary>
  /// Deletes through this type while it still owns the object, then calls the base Dispose with
  /// ownership already cleared, so the base only zeroes its pointer.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISearchParameterTargetModeProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual TargetModeProxy getTargetMode() {
    // The int from native code is cast without validation. A value with no named TargetModeProxy
    // member still comes back as that raw number.
    TargetModeProxy ret = (TargetModeProxy)global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterTargetModeProxy_getTargetMode(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setTargetMode(TargetModeProxy targetMode) {
    global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterTargetModeProxy_setTargetMode(swigCPtr, (int)targetMode);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
