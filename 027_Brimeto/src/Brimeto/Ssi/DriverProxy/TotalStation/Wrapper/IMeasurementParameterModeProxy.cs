/*
 * Wraps a native measurement-mode parameter so C# code can list the supported modes, test one, and
 * read or change the current mode. Each call passes the stored native address to NativeBindings
 * and then rethrows any exception the native side left pending. The object keeps its own address
 * next to the upcast one held by IMeasurementParameterProxy and shares that base's ownership flag,
 * so disposal deletes the native object at most once and then lets the base clear its handle.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class IMeasurementParameterModeProxy : IMeasurementParameterProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the upcast address for the shared parameter calls, while swigCPtr keeps the
  /// original address for the mode calls below.
  /// </summary>
  internal IMeasurementParameterModeProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IMeasurementParameterModeProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(IMeasurementParameterModeProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IMeasurementParameterModeProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // Clearing the shared flag here means the following base.Dispose only zeroes its handle
        // and does not delete the object a second time.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IMeasurementParameterModeProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IMeasurementParameterModeProxy) {
      equal = (((IMeasurementParameterModeProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual MeasurementModeVector listSupportedMeasurementModes() {
    MeasurementModeVector ret = new MeasurementModeVector(NativeBindings.CSharp_IMeasurementParameterModeProxy_listSupportedMeasurementModes(swigCPtr), true);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual bool isMeasurementModeSupported(MeasurementModeProxy measurementMode) {
    // The enum crosses as its int value; getMode casts the returned int back without checking that
    // it is a defined member.
    bool ret = NativeBindings.CSharp_IMeasurementParameterModeProxy_isMeasurementModeSupported(swigCPtr, (int)measurementMode);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual MeasurementModeProxy getMode() {
    int ret = NativeBindings.CSharp_IMeasurementParameterModeProxy_getMode(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return (MeasurementModeProxy)ret;
  }

  public virtual void setMode(MeasurementModeProxy measurementMode) {
    NativeBindings.CSharp_IMeasurementParameterModeProxy_setMode(swigCPtr, (int)measurementMode);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }
}

}
