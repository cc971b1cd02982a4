/*
 * Holds a native next-service-date record as an ILongLongServiceInfo, with its own pointer and
 * delete routine and no further members.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class INextServiceDateInfoProxy : ILongLongServiceInfo {
  private HandleRef swigCPtr;

  public INextServiceDateInfoProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_INextServiceDateInfoProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(INextServiceDateInfoProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~INextServiceDateInfoProxy() {
    Dispose();
  }

  /// <summary>
  /// Running under lock(this) keeps a concurrent Dispose and finalizer from both seeing a non-zero
  /// handle with ownership set.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_INextServiceDateInfoProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
