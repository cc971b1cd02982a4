/*
 * Wraps a native service-info object that carries a single boolean. getValue forwards to native
 * code and rethrows any pending native exception. The rest of the class manages the pointer,
 * ownership, equality and disposal in the same way as the other proxies.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class IBoolServiceInfo : IServiceInfoProxy {
  private HandleRef swigCPtr;

  internal IBoolServiceInfo(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IBoolServiceInfo_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(IBoolServiceInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IBoolServiceInfo() {
    Dispose();
  }

  public override void Dispose() {
    // Disposing twice is harmless: the second call sees a zero handle and skips the delete, then
    // repeats only the finalizer suppression and the call to base.Dispose.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IBoolServiceInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IBoolServiceInfo) {
      equal = (((IBoolServiceInfo)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public virtual bool getValue() {
    bool ret = NativeBindings.CSharp_IBoolServiceInfo_getValue(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
