/*
 * Wraps a native service-info object whose value is a 32-bit integer, keeping its own handle
 * beside the one the base class holds. Calls go through NativeBindings and then check for a
 * pending native exception, throwing it on the managed side. Dispose deletes the native object
 * only while owned, clears the handle, then calls the base Dispose.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class ILongServiceInfo : IServiceInfoProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the upcast pointer and this class keeps the original, so each level reaches the
  /// native object through its own view.
  /// </summary>
  internal ILongServiceInfo(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_ILongServiceInfo_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandle(ILongServiceInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ILongServiceInfo() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_ILongServiceInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
  bool returnValue = false;
  if (obj is ILongServiceInfo)
    returnValue = ((ILongServiceInfo)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64();
  return returnValue;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual int getValue() {
    int ret = NativeBindings.CSharp_ILongServiceInfo_getValue(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}
}
