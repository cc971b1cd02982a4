/*
 * Lets C# code receive measurement-state change notifications from native code. The public
 * constructor creates a native listener that this object owns and wires one static callback into
 * it; when native code reports a change, the callback finds the C# listener by native address in a
 * static map and calls its measurementStateChanged. Only listeners whose runtime type overrides
 * that method are entered in the map, under a weak handle, and Dispose removes the entry before
 * deleting the native object.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

public class IMeasurementStateChangedListenerProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IMeasurementStateChangedListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(IMeasurementStateChangedListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IMeasurementStateChangedListenerProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Dropping the map entry first keeps the map from pointing at a listener whose native
          // object has been deleted.
          UnRegisterDirectorEvents();
          NativeBindings.CSharp_delete_IMeasurementStateChangedListenerProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IMeasurementStateChangedListenerProxy) {
      equal = (((IMeasurementStateChangedListenerProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual void measurementStateChanged(MeasurementStateChangedEventProxy arg0) {
    NativeBindings.CSharp_IMeasurementStateChangedListenerProxy_measurementStateChanged(swigCPtr, MeasurementStateChangedEventProxy.GetCPtr(arg0));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// The pending-exception check runs before connecting, so a failed native construction never
  /// reaches registration.
  /// </summary>
  public IMeasurementStateChangedListenerProxy() : this(NativeBindings.CSharp_new_IMeasurementStateChangedListenerProxy(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    // A weak handle does not keep the listener alive; once it is collected, gch.Target is null and
    // the callback drops the event.
    GCHandle thisHandle = GCHandle.Alloc(this, GCHandleType.Weak);
    swigDelegateGChandle_ = thisHandle;
    // Registration happens only when the method found is declared on a subclass.
    if (SwigDerivedClassHasMethod("measurementStateChanged", swigMethodTypes_)) {
      lock (runtimeSwigDelegateToGCHandleMap_) {
        runtimeSwigDelegateToGCHandleMap_.Add(swigCPtr.Handle, swigDelegateGChandle_);
      }
    }
    // The shared static delegate is passed even when no map entry was added; the callback then
    // finds nothing and returns.
    NativeBindings.CSharp_IMeasurementStateChangedListenerProxy_director_connect(swigCPtr, swigDelegate0);
  }

  private void UnRegisterDirectorEvents() {
    lock (runtimeSwigDelegateToGCHandleMap_) {
      runtimeSwigDelegateToGCHandleMap_.Remove(swigCPtr.Handle);
    }
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = null;
    foreach (System.Reflection.MethodInfo candidate in this.GetType().GetMethods(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)) {
      if (candidate.Name != methodName) continue;
      System.Reflection.ParameterInfo[] parameters = candidate.GetParameters();
      // Only an exact match of parameter count and types qualifies, so an overload with another
      // signature is ignored.
      if (parameters == null || parameters.Length != methodTypes.Length) continue;
      bool matches = true;
      for (int i = 0; i < parameters.Length; i++) {
        if (parameters[i].ParameterType != methodTypes[i]) {
          matches = false;
          break;
        }
      }
      if (matches) {
        methodInfo = candidate;
        break;
      }
    }
    // IsSubclassOf is false for the class itself, so a plain listener yields false; for a class
    // Foo overriding measurementStateChanged(MeasurementStateChangedEventProxy), GetMethods
    // returns the override with DeclaringType Foo and the result is true.
    return (methodInfo != null) && methodInfo.DeclaringType.IsSubclassOf(typeof(IMeasurementStateChangedListenerProxy));
  }

  public delegate void NativeStateChangedCallback(IntPtr intPtr, IntPtr arg0);
  private static Type[] swigMethodTypes_ = new Type[] { typeof(MeasurementStateChangedEventProxy) };

  private static Dictionary<IntPtr, GCHandle> runtimeSwigDelegateToGCHandleMap_ = new Dictionary<IntPtr, GCHandle>();
  private GCHandle swigDelegateGChandle_;
  /// <summary>
  /// Kept in a static field so the delegate given to native code stays reachable while the type is
  /// loaded.
  /// </summary>
  private static NativeStateChangedCallback swigDelegate0 = new NativeStateChangedCallback(SwigDirectorImeasurementStateChanged);

  /// <summary>
  /// Looks up the listener by native address; an unregistered or collected listener is skipped.
  /// The callback runs while holding the map lock, so it must not create or dispose listeners on
  /// another thread and wait for them.
  /// </summary>
  private static void SwigDirectorImeasurementStateChanged(IntPtr swigjarg0, IntPtr swigjarg1) {
    GCHandle gch;
    lock (runtimeSwigDelegateToGCHandleMap_) {
      if (!runtimeSwigDelegateToGCHandleMap_.TryGetValue(swigjarg0, out gch)) return;
      IMeasurementStateChangedListenerProxy target = (IMeasurementStateChangedListenerProxy)gch.Target;
      if (target == null) return;
      // The event wrapper does not own the native event object, so disposing it never deletes what
      // native code passed in.
      target.measurementStateChanged(new MeasurementStateChangedEventProxy(swigjarg1, false));
    }
  }
}

}
