/*
 * Wraps a native service-info object whose value is a 64-bit integer, keeping its own handle
 * beside the handle the base class holds. Each call passes that handle to NativeBindings and then
 * rethrows any exception the native side left pending. Dispose deletes this level's native object
 * only while this instance owns it, then lets the base release its part.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class ILongLongServiceInfo : IServiceInfoProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted by the upcast call while this class stores the
  /// original pointer, so the two handles can hold different addresses for the same object.
  /// </summary>
  internal ILongLongServiceInfo(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_ILongLongServiceInfo_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandle(ILongLongServiceInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ILongLongServiceInfo() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_ILongLongServiceInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
  bool returnValue = false;
  if (obj is ILongLongServiceInfo)
    returnValue = ((ILongLongServiceInfo)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64();
  return returnValue;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual long getValue() {
    long ret = NativeBindings.CSharp_ILongLongServiceInfo_getValue(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}
}
