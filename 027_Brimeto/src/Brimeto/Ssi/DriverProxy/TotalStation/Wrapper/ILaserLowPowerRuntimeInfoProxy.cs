/*
 * Holds a native low-power laser runtime record as an ILongServiceInfo. Beyond its own pointer and
 * native delete it defines nothing, so all readings come through the base.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ILaserLowPowerRuntimeInfoProxy : ILongServiceInfo {
  private HandleRef swigCPtr;

  public ILaserLowPowerRuntimeInfoProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ILaserLowPowerRuntimeInfoProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ILaserLowPowerRuntimeInfoProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ILaserLowPowerRuntimeInfoProxy() {
    Dispose();
  }

  /// <summary>
  /// A wrapper built with ownership false never reaches the native delete, yet its handle is still
  /// zeroed and base.Dispose is still called under the same lock.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ILaserLowPowerRuntimeInfoProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
