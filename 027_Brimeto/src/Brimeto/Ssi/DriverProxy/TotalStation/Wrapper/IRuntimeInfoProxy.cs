/*
 * Wraps a native runtime-info object as an ILongServiceInfo and adds only lifetime and identity
 * handling. The base class gets the upcast pointer, and this class keeps the original pointer for
 * the native delete, Equals and GetHashCode.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

    public class IRuntimeInfoProxy : ILongServiceInfo {
    private HandleRef swigCPtr;

    internal IRuntimeInfoProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IRuntimeInfoProxy_SWIGUpcast(cPtr), cMemoryOwn) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef GetHandleRef(IRuntimeInfoProxy obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~IRuntimeInfoProxy() {
      Dispose();
    }

    public override void Dispose() {
      // Both branches suppress finalization and call base.Dispose, so the base is disposed whether
      // or not this level still held a pointer; the lock makes a finalizer and an explicit Dispose
      // run one after the other.
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            NativeBindings.CSharp_delete_IRuntimeInfoProxy(swigCPtr);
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
      if ((obj != null) && (obj is IRuntimeInfoProxy)) {
        global::System.IntPtr k = ((IRuntimeInfoProxy)obj).swigCPtr.Handle;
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
