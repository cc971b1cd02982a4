/*
 * Wraps a native point-list parameter, exposing its spherical 3D points as a native-backed vector
 * that can be read and replaced. It keeps its own native address for its calls, hands an upcast
 * address to the base, and rethrows any pending native exception after each call.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class IMeasurementParameterPointListProxy : IMeasurementParameterProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the upcast address; swigCPtr keeps the original one used by the point-list
  /// calls.
  /// </summary>
  internal IMeasurementParameterPointListProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IMeasurementParameterPointListProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(IMeasurementParameterPointListProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IMeasurementParameterPointListProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IMeasurementParameterPointListProxy(swigCPtr);
        }
        // Zeroing the handle makes a second Dispose, such as the one from the finalizer, skip the
        // native delete.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IMeasurementParameterPointListProxy) {
      equal = (((IMeasurementParameterPointListProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual Spherical3DPointVector getPointList() {
    // The vector wrapper is created with ownership true, so disposing it releases the native
    // vector it was given.
    Spherical3DPointVector ret = new Spherical3DPointVector(NativeBindings.CSharp_IMeasurementParameterPointListProxy_getPointList(swigCPtr), true);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setPointList(Spherical3DPointVector pointList) {
    NativeBindings.CSharp_IMeasurementParameterPointListProxy_setPointList(swigCPtr, Spherical3DPointVector.GetCPtr(pointList));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }
}

}
