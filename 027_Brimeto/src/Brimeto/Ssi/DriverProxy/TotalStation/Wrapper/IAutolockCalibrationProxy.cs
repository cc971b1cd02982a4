/*
 * Wraps a native autolock calibration fetched from a calibration container through a static
 * getter. The result is a non-owning proxy. Like the other wrappers, it keeps the original pointer
 * while its ICalibrationContainerProxy base holds the upcast pointer, and Dispose releases this
 * level first and then the base.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class IAutolockCalibrationProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy {
  private HandleRef swigCPtr;

  internal IAutolockCalibrationProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IAutolockCalibrationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    // HandleRef ties the pointer to this wrapper, so the wrapper stays reachable while a native
    // call that receives it is running.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(IAutolockCalibrationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAutolockCalibrationProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IAutolockCalibrationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IAutolockCalibrationProxy) {
      equal = (((IAutolockCalibrationProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public static IAutolockCalibrationProxy getAutolockCalibration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy iObj) {
    // The container's pointer goes to native code. A zero pointer back becomes null instead of a
    // wrapper, and a pending native exception takes precedence over either result.
    IntPtr cPtr = NativeBindings.CSharp_IAutolockCalibrationProxy_getAutolockCalibration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy.getCPtr(iObj));
    IAutolockCalibrationProxy ret = (cPtr == IntPtr.Zero) ? null : new IAutolockCalibrationProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
