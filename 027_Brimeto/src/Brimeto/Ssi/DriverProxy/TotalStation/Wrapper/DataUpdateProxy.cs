/*
 * Wraps a native data-update object that is built from an observation container, and reads that
 * observation back. Equality follows the native pointer, and Dispose or the finalizer frees an
 * owned pointer only once.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{
using System;
using System.Runtime.InteropServices;

using System;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;


public class DataUpdateProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal DataUpdateProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandle(DataUpdateProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataUpdateProxy() {
	  Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        TotalStationTargets.NativeBindings.delete_DataUpdate(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Two wrappers are equal when they hold the same native address, whichever of them owns it.
  /// </summary>
  public override bool Equals(object obj) {
    if (obj == null || !(obj is DataUpdateProxy))
      return false;
    return ((DataUpdateProxy)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64();
  }

  public override int GetHashCode() {
    // Truncates the 64-bit address to int, so wrappers that are equal also hash alike.
    return (int)swigCPtr.Handle.ToInt64();
  }

  public DataUpdateProxy(TSObservationContainerProxy observation) : this(TotalStationTargets.NativeBindings.new_DataUpdate(TSObservationContainerProxy.GetCPtr(observation)), true) {
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public TSObservationContainerProxy getObservation() {
    // The returned wrapper is created with ownership false, so disposing it does not delete the
    // native observation.
    TSObservationContainerProxy ret = new TSObservationContainerProxy(TotalStationTargets.NativeBindings.DataUpdate_getObservation(swigCPtr), false);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
