/*
 * Wraps a native measurement-state-changed event object for managed code. The public constructor
 * creates a native instance that holds a state value and is owned by this wrapper.
 * getMeasurementState reads that value back, and Dispose or the finalizer releases the instance.
 * After every native call, NativeBindings.PendingException is checked, so errors raised on the
 * native side surface as managed exceptions.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class MeasurementStateChangedEventProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal MeasurementStateChangedEventProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(MeasurementStateChangedEventProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MeasurementStateChangedEventProxy() {
    Dispose();
  }

  /// <summary>
  /// Frees native memory only when this wrapper owns it. Clearing the flag first and zeroing the
  /// handle make a second call, including the finalizer's, do nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.delete_MeasurementStateChangedEventProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    return obj is MeasurementStateChangedEventProxy && ((MeasurementStateChangedEventProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// The enum is passed to native code as its int value and comes back by a plain cast.
  /// </summary>
  public MeasurementStateChangedEventProxy(MeasurementStateProxy measurementstate) : this(NativeBindings.new_MeasurementStateChangedEventProxy((int)measurementstate), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public MeasurementStateProxy getMeasurementState() {
    int ret = NativeBindings.MeasurementStateChangedEventProxy_getMeasurementState(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return (MeasurementStateProxy)ret;
  }
}

}
