/*
 * Wraps a native targets interface in a managed class: each public method passes its stored handle
 * to a NativeBindings entry point, then rethrows any exception the native side left pending.
 * Instances come from getSsiTargets, which asks native code for this interface on an existing
 * interface proxy, or from the internal constructor. Targets and vectors handed back carry an
 * ownership flag, and that flag decides whether disposing them deletes the native object.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
using System;
using System.Runtime.InteropServices;

public class ISsiTargetsProxy : global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  /// <summary>
  /// Raw native pointer as this class's own interface type, wrapped so native calls can use it; the
  /// base class is given a separately converted pointer.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef ssiTargetsBaseP;

  internal static System.Runtime.InteropServices.HandleRef GetHandleRef(ISsiTargetsProxy obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.ssiTargetsBaseP;
  }

  /// <summary>
  /// The base receives the pointer after CSharp_ISsiTargetsProxy_SWIGUpcast converts it, while this
  /// class keeps the unconverted one. cMemoryOwn says whether Dispose deletes the native object.
  /// </summary>
  internal ISsiTargetsProxy(System.IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetsProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    ssiTargetsBaseP = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  ~ISsiTargetsProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (ssiTargetsBaseP.Handle != System.IntPtr.Zero) {
        // The flag is cleared before the delete call, so a second Dispose (for example the
        // finalizer after an explicit call) finds nothing left to delete.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISsiTargetsProxy(ssiTargetsBaseP);
        }
        // A zeroed handle makes the outer check fail on every later call, so the native delete is
        // never reached twice.
        ssiTargetsBaseP = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    ISsiTargetsProxy other = obj as ISsiTargetsProxy;
    if (other == null) {
        return false;
    }
    // Equality compares native addresses only, so two proxies over the same object are equal
    // whatever their ownership flags.
    return ((ISsiTargetsProxy)obj).ssiTargetsBaseP.Handle.ToInt64() == ssiTargetsBaseP.Handle.ToInt64();
  }

  public override int GetHashCode() {
    // The 64-bit address is cast to int, so on a 64-bit process only its low 32 bits form the
    // hash.
    return (int)((System.IntPtr)ssiTargetsBaseP.Handle).ToInt64();
  }

  public virtual void addTargetChangedListener(ITargetChangedListenerProxy listener) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetsProxy_addTargetChangedListener(ssiTargetsBaseP, ITargetChangedListenerProxy.getCPtr(listener));
    // Native errors are recorded rather than thrown across the boundary; this check turns a
    // pending one into a managed exception once the call has returned.
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual void removeTargetChangedListener(ITargetChangedListenerProxy listener) {
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetsProxy_removeTargetChangedListener(ssiTargetsBaseP, ITargetChangedListenerProxy.getCPtr(listener));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public virtual TargetTypeVector listSupportedTargetTypes() {
    // true: the vector owns the native result and frees it when it is disposed.
    TargetTypeVector ret = new TargetTypeVector(global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetsProxy_listSupportedTargetTypes(ssiTargetsBaseP), true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual bool isTargetSupported(TargetTypeProxy targetType) {
    bool ret = global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetsProxy_isTargetSupported(ssiTargetsBaseP, (int)targetType);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual ITargetProxy createTarget(TargetTypeProxy targetType) {
    System.IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetsProxy_createTarget(ssiTargetsBaseP, (int)targetType);
    // A zero pointer becomes null; otherwise the caller owns the new target. If an exception is
    // pending, it is thrown after this proxy is built, so the proxy's finalizer is left to free
    // the target.
    ITargetProxy ret = (cPtr == System.IntPtr.Zero) ? null : new ITargetProxy(cPtr, true);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual ITargetProxy getCurrentTarget() {
    // false: native code keeps ownership of the current target. Unlike createTarget, there is no
    // zero check, so a zero pointer yields a proxy with a zero handle rather than null.
    ITargetProxy ret = new ITargetProxy(global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetsProxy_getCurrentTarget(ssiTargetsBaseP), false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setTarget(ITargetProxy target) {
    // A null target reaches native code as a zero handle through GetHandleRef.
    global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetsProxy_setTarget(ssiTargetsBaseP, ITargetProxy.GetHandleRef(target));
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public static ISsiTargetsProxy getSsiTargets(global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    System.IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ISsiTargetsProxy_getSsiTargets(global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    // The result does not own the native interface, so disposing it never deletes that interface.
    ISsiTargetsProxy ret = (cPtr == System.IntPtr.Zero) ? null : new ISsiTargetsProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
