/*
 * Wraps a native autolock automatic calibration that is obtained from a calibration container
 * rather than constructed directly. The static getter passes the container's pointer to native
 * code and wraps a non-null result in a non-owning proxy, so disposing it never deletes the native
 * object. Two static tables translate native integer codes into negative values, and both fall
 * back to -1 for any code they do not list.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class IAutolockAutomaticCalibrationProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy {
  private HandleRef swigCPtr;

  internal IAutolockAutomaticCalibrationProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IAutolockAutomaticCalibrationProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(IAutolockAutomaticCalibrationProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAutolockAutomaticCalibrationProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IAutolockAutomaticCalibrationProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IAutolockAutomaticCalibrationProxy) {
      equal = (((IAutolockAutomaticCalibrationProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public static IAutolockAutomaticCalibrationProxy getAutolockAutomaticCalibration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy iObj) {
    IntPtr cPtr = NativeBindings.CSharp_IAutolockAutomaticCalibrationProxy_getAutolockAutomaticCalibration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationContainerProxy.getCPtr(iObj));
    // A zero pointer yields null, so callers must check the result before use.
    IAutolockAutomaticCalibrationProxy ret = (cPtr == IntPtr.Zero) ? null : new IAutolockAutomaticCalibrationProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  internal static int MapStatusCode(int code) {
    switch (code) {
      // For example, MapStatusCode(86) returns -4. An unlisted code such as 100 falls to the
      // default and returns -1, the same value that 94 maps to.
      case 86: return -4;
      case 89: return -56;
      case 94: return -1;
      case 96: return -15;
      case 98: return -8;
      case 101: return -3;
      case 104: return -7;
      case 105: return -6;
      case 111: return -2;
      case 112: return -14;
      default: return -1;
    }
  }

  internal static int MapResultCode(int code) {
    switch (code) {
      // Example: MapResultCode(108) returns -5. Code 103 is not listed and returns -1, a value no
      // listed result code maps to.
      case 102: return -16;
      case 106: return -29;
      case 107: return -23;
      case 108: return -5;
      case 109: return -53;
      case 110: return -49;
      case 114: return -13;
      case 116: return -28;
      case 117: return -32;
      case 119: return -50;
      case 121: return -30;
      default: return -1;
    }
  }

}

}
