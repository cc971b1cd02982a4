/*
 * Wraps a native search parameter described by absolute angles: a horizontal start angle, a
 * horizontal stop angle and a vertical angle. It is an ISearchParameterProxy, and the base
 * receives the upcast pointer while this class keeps its own. Each getter and setter goes straight
 * to a NativeBindings call on that pointer and then rethrows any pending native exception.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

    public class ISearchParameterAbsoluteAnglesProxy : ISearchParameterProxy {
    private HandleRef swigCPtr;

    /// <summary>
    /// The upcast pointer goes to the base, and this class keeps cPtr for its own native calls,
    /// delete and comparisons.
    /// </summary>
    internal ISearchParameterAbsoluteAnglesProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_ISearchParameterAbsoluteAnglesProxy_SWIGUpcast(cPtr), cMemoryOwn) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef GetHandleRef(ISearchParameterAbsoluteAnglesProxy obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~ISearchParameterAbsoluteAnglesProxy() {
      Dispose();
    }

    public override void Dispose() {
      lock(this) {
        // If the pointer is already zero, only the base is disposed, so a repeated Dispose is
        // harmless at this level.
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            NativeBindings.CSharp_delete_ISearchParameterAbsoluteAnglesProxy(swigCPtr);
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
      // Equality uses this class's pointer, not the base's upcast pointer.
      if ((obj != null) && (obj is ISearchParameterAbsoluteAnglesProxy)) {
        global::System.IntPtr k = ((ISearchParameterAbsoluteAnglesProxy)obj).swigCPtr.Handle;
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

    public virtual double getHorizontalStartAngle() {
      // The value comes from the native object each time; nothing is cached on the managed side.
      double ret = NativeBindings.CSharp_ISearchParameterAbsoluteAnglesProxy_getHorizontalStartAngle(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

    public virtual void setHorizontalStartAngle(double horizontalStartAngle) {
      // The angle is passed through in whatever unit the native side uses, with no range check
      // here.
      NativeBindings.CSharp_ISearchParameterAbsoluteAnglesProxy_setHorizontalStartAngle(swigCPtr, horizontalStartAngle);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    }

    public virtual double getHorizontalStopAngle() {
      double ret = NativeBindings.CSharp_ISearchParameterAbsoluteAnglesProxy_getHorizontalStopAngle(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

    public virtual void setHorizontalStopAngle(double horizontalStopAngle) {
      // The stop angle isn't compared with the start angle here, so any ordering rule is left to
      // the native side.
      NativeBindings.CSharp_ISearchParameterAbsoluteAnglesProxy_setHorizontalStopAngle(swigCPtr, horizontalStopAngle);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    }

    public virtual double getVerticalAngle() {
      double ret = NativeBindings.CSharp_ISearchParameterAbsoluteAnglesProxy_getVerticalAngle(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

    public virtual void setVerticalAngle(double verticalAngle) {
      // Like the horizontal setters, this sets one field only; setting the vertical angle leaves
      // the start and stop angles unchanged.
      NativeBindings.CSharp_ISearchParameterAbsoluteAnglesProxy_setVerticalAngle(swigCPtr, verticalAngle);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    }
  }

}
