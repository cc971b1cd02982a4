/*
 * Exposes a native advanced target's settings through managed getters and setters: a weak-signal
 * switch, and a search range with a current minimum and maximum plus a fixed limit for each. Every
 * accessor passes this wrapper's own native pointer and then throws any exception the native side
 * left pending. The class extends the direct-reflex target wrapper and shares its ownership flag,
 * which decides whether Dispose deletes the native object.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class IDirectReflexAdvancedTargetProxy : Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.IDirectReflexTargetProxy {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base type receives the upcast pointer while this class keeps cPtr, so each level calls
  /// native code with the pointer for its own type.
  /// </summary>
  internal IDirectReflexAdvancedTargetProxy(IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_IDirectReflexAdvancedTargetProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(IDirectReflexAdvancedTargetProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IDirectReflexAdvancedTargetProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_IDirectReflexAdvancedTargetProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // base.Dispose runs only after this level has cleared its handle and the ownership flag, so
      // cleanup moves from the most derived type down.
      base.Dispose();
    }
  }

  public override bool Equals(System.Object obj) {
    if (obj == null) return false;
    if (!(obj is IDirectReflexAdvancedTargetProxy)) return false;
    // Equality is by native address. Two wrappers over the same native object are equal, and so
    // are two disposed wrappers, since both hold zero.
    return (swigCPtr.Handle.ToInt64() == ((IDirectReflexAdvancedTargetProxy)obj).swigCPtr.Handle.ToInt64());
  }

  public override int GetHashCode() {
    // Only the low 32 bits are kept. A handle of 0x100000010 hashes to 16, the same as 0x10,
    // though Equals still tells them apart.
    return unchecked((int)swigCPtr.Handle.ToInt64());
  }

  public virtual bool isUsingWeakSignal() {
    bool ret = NativeBindings.CSharp_IDirectReflexAdvancedTargetProxy_isUsingWeakSignal(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void useWeakSignal(bool weakSignal) {
    NativeBindings.CSharp_IDirectReflexAdvancedTargetProxy_useWeakSignal(swigCPtr, weakSignal);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual double getDRSearchRangeMinLimit() {
    double ret = NativeBindings.CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMinLimit(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getDRSearchRangeMaxLimit() {
    double ret = NativeBindings.CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMaxLimit(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual double getDRSearchRangeMin() {
    double ret = NativeBindings.CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMin(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setDRSearchRangeMin(double rangeMin) {
    // rangeMin goes to native code unchanged. Nothing here compares it with
    // getDRSearchRangeMinLimit or the current maximum.
    NativeBindings.CSharp_IDirectReflexAdvancedTargetProxy_setDRSearchRangeMin(swigCPtr, rangeMin);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual double getDRSearchRangeMax() {
    double ret = NativeBindings.CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMax(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setDRSearchRangeMax(double rangeMax) {
    NativeBindings.CSharp_IDirectReflexAdvancedTargetProxy_setDRSearchRangeMax(swigCPtr, rangeMax);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

}

}
