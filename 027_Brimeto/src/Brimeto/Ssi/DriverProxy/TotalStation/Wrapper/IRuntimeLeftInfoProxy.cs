/*
 * Wraps a native remaining-runtime object as an ILongServiceInfo. Its only members are
 * construction from an upcast pointer, ownership-aware disposal that ends in base.Dispose, and
 * equality based on its own native pointer.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

    public class IRuntimeLeftInfoProxy : ILongServiceInfo {
    private HandleRef swigCPtr;

    internal IRuntimeLeftInfoProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IRuntimeLeftInfoProxy_SWIGUpcast(cPtr), cMemoryOwn) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef GetHandleRef(IRuntimeLeftInfoProxy obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~IRuntimeLeftInfoProxy() {
      Dispose();
    }

    public override void Dispose() {
      lock(this) {
        // The native delete runs first, then the pointer is zeroed, and base.Dispose runs last.
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            NativeBindings.CSharp_delete_IRuntimeLeftInfoProxy(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
          GC.SuppressFinalize(this);
          base.Dispose();
        } else {
          GC.SuppressFinalize(this);
          base.Dispose();
        }
      }
    }

    public override bool Equals(object obj) {
      bool equal = false;
      // The is test lets a wrapper of a derived class at the same pointer compare equal, but an
      // IRuntimeInfoProxy never does, even at the same address.
      if ((obj != null) && (obj is IRuntimeLeftInfoProxy)) {
        global::System.IntPtr k = ((IRuntimeLeftInfoProxy)obj).swigCPtr.Handle;
        global::System.IntPtr l = this.swigCPtr.Handle;

        long objPtr = k.ToInt64();
        long thisPtr = l.ToInt64();

        equal = (objPtr == thisPtr);
      }

      return equal;
    }

    public override int GetHashCode() {
      return ((int) swigCPtr.Handle.ToInt64());
    }

  }

}
