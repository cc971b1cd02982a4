/*
 * Wraps a native target-changed listener and routes native callbacks to a managed subclass. The
 * public constructor creates an owned native object. SetupDirector then stores a weak handle to
 * the wrapper in a static table keyed by native pointer, but only if the subclass has
 * targetChanged. It also hands the native side a static delegate, which looks up the pointer on
 * each callback and forwards the event. Dispose removes the entry before deleting the native
 * object.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TotalStationTargets;

public partial class ITargetChangedListenerProxy : IDisposable {
  internal ITargetChangedListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ITargetChangedListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITargetChangedListenerProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        // With the entry removed first, a callback for this pointer finds nothing and returns.
        RemoveReference();
        NativeBindings.delete_ITargetChangedListenerProxy(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is ITargetChangedListenerProxy)
      equal = (((ITargetChangedListenerProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equal;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual void targetChanged(TargetChangedEventProxy arg0) {
    NativeBindings.ITargetChangedListenerProxy_targetChanged(swigCPtr, TargetChangedEventProxy.GetCPtr(arg0));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// The listener created here is owned, so Dispose deletes it.
  /// </summary>
  public ITargetChangedListenerProxy() : this(NativeBindings.new_ITargetChangedListenerProxy(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    SetupDirector();
  }
    public delegate void SwigDelegateITargetChangedListenerProxy_0(IntPtr intPtr, IntPtr arg0);
  private void SetupDirector() {
    // The handle is weak, so the table does not keep the wrapper alive, and once the wrapper is
    // collected its Target is null and callbacks skip it.
    swigGCHandle = GCHandle.Alloc(this, GCHandleType.Weak);
    // Registration happens only when SwigDerivedClassHasMethod reports targetChanged for the argument types in
    // swigMethodTypes0.
    if(SwigDerivedClassHasMethod("targetChanged", swigMethodTypes0)) {
      lock(directorGCRoot) {
        directorGCRoot.Add(swigCPtr.Handle, swigGCHandle);
      }
    }
    // The delegate is passed even when no entry was added, and callbacks for such a listener then
    // return without acting.
    NativeBindings.ITargetChangedListenerProxy_director_callback(swigCPtr, swigDelegate0);
  }
  private void RemoveReference() {
    lock(directorGCRoot) {
      directorGCRoot.Remove(swigCPtr.Handle);
    }
  }
  private static void SwigDirectorITargetChangedListenerProxy_0(System.IntPtr intPtr, System.IntPtr arg0) {
    lock(directorGCRoot) {
      // A native pointer that was never registered or was already removed is ignored.
      if (!directorGCRoot.TryGetValue(intPtr, out GCHandle h)) return;
      // The event wrapper does not own its pointer, so disposing it leaves the native event
      // intact.
      ITargetChangedListenerProxy target = h.Target as ITargetChangedListenerProxy;
      if (target != null)
        target.targetChanged(new TargetChangedEventProxy(arg0, false));
    }
  }
    /// <summary>
    /// The static field keeps the delegate handed to native code reachable.
    /// </summary>
    private static SwigDelegateITargetChangedListenerProxy_0 swigDelegate0 = new SwigDelegateITargetChangedListenerProxy_0(SwigDirectorITargetChangedListenerProxy_0);
  private static Type[] swigMethodTypes0 = new Type[] { typeof(TargetChangedEventProxy) };
  /// <summary>
  /// Shared by every listener, and each read and write takes its lock.
  /// </summary>
  private static Dictionary<IntPtr, GCHandle> directorGCRoot = new Dictionary<IntPtr,GCHandle>();
  
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;
  private GCHandle swigGCHandle;

}
}
