/*
 * Wraps a native required-service information object as a subclass of IBoolServiceInfo and adds no
 * members beyond its own pointer and disposal. It keeps the derived pointer locally and hands the
 * upcast pointer to the base. Its Dispose deletes through this type before calling the base
 * Dispose with ownership already cleared.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IServiceRequiredInfoProxy : IBoolServiceInfo {
  private HandleRef swigCPtr;

  public IServiceRequiredInfoProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_IServiceRequiredInfoProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IServiceRequiredInfoProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IServiceRequiredInfoProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_IServiceRequiredInfoProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
