/*
 * Wraps a native reflective-foil-sticker target as an IPrismWithSizeTargetProxy and adds no
 * methods of its own. It keeps its own native pointer for deleting, comparing and hashing, while
 * the base class receives the upcast pointer.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

    public class IReflectiveFoilStickerTargetProxy : IPrismWithSizeTargetProxy {
    private HandleRef swigCPtr;

    /// <summary>
    /// The base gets the upcast pointer and this class keeps the original one; the two can differ,
    /// so each level deletes and compares through its own pointer.
    /// </summary>
    internal IReflectiveFoilStickerTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IReflectiveFoilStickerTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef GetHandleRef(IReflectiveFoilStickerTargetProxy obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~IReflectiveFoilStickerTargetProxy() {
      Dispose();
    }

    public override void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            // swigCMemOwn is inherited from the base, so clearing it here means base.Dispose finds
            // it already false.
            swigCMemOwn = false;
            NativeBindings.CSharp_delete_IReflectiveFoilStickerTargetProxy(swigCPtr);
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
      if ((obj != null) && (obj is IReflectiveFoilStickerTargetProxy)) {
        global::System.IntPtr k = ((IReflectiveFoilStickerTargetProxy)obj).swigCPtr.Handle;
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
