/*
 * Lets managed code receive native turning-state-changed callbacks by subclassing this listener.
 * The public constructor creates a native listener and connects one shared static callback
 * delegate to it. The instance is recorded in a static catalog, keyed by native address and
 * holding a weak handle, only when its class overrides onTurningStateChanged. Native code calls
 * the static callback with the listener address, the catalog maps that address back to the managed
 * object, and Dispose removes the entry before deleting the native listener.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class ITurningStateChangedListenerProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// A weak handle, so the catalog entry does not keep the listener alive; once the listener is
  /// collected, Target reads as null and callbacks for it are dropped.
  /// </summary>
  private GCHandle swigGCHandle;
  
  internal ITurningStateChangedListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetCPtr(ITurningStateChangedListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITurningStateChangedListenerProxy() {
    Dispose();
  }

  /// <summary>
  /// cleanUp runs before the native delete, so the address leaves the catalog first, and any later
  /// callback for that address finds no entry and returns.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          cleanUp();
          NativeBindings.delete_ITurningStateChangedListenerProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    return (obj != null && obj is ITurningStateChangedListenerProxy) ? ((ITurningStateChangedListenerProxy)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64() : false;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// Subclasses override this to handle events; only such an override gets the instance registered
  /// in the catalog.
  /// </summary>
  public virtual void onTurningStateChanged(TurningStateChangedEventProxy turningStateChangedEvent) {
    NativeBindings.ITurningStateChangedListenerProxy_onTurningStateChanged(swigCPtr, TurningStateChangedEventProxy.GetCPtr(turningStateChangedEvent));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// The native listener is created as owned by this wrapper. The pending-exception check runs
  /// before SwigDirectorConnect, so a failed creation never gets connected.
  /// </summary>
  public ITurningStateChangedListenerProxy() : this(NativeBindings.new_ITurningStateChangedListenerProxy(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    SwigDirectorConnect();
  }

  public delegate void TurningStateChangedCallback(IntPtr intPtr, IntPtr turningStateChangedEvent);
  
  private void SwigDirectorConnect() {
    swigGCHandle = GCHandle.Alloc(this, GCHandleType.Weak);
    // Example: a class Foo that overrides onTurningStateChanged(TurningStateChangedEventProxy)
    // passes this check and its address is added, while a plain instance of this class is not
    // added and its callbacks are ignored. Dictionary.Add throws if the address is already
    // present.
    if (SwigDerivedClassHasMethod("onTurningStateChanged", swigMethodTypes0)) {
      lock(swigSmartPointerCatalog) {
        swigSmartPointerCatalog.Add(swigCPtr.Handle, swigGCHandle);
      }
    }
    NativeBindings.ITurningStateChangedListenerProxy_director_connect(swigCPtr, swigDirectorDelegate0);
  }

  /// <summary>
  /// Searches instance methods by name and exact parameter types. For an override, reflection
  /// reports the overriding class as DeclaringType, and IsSubclassOf returns false for this class
  /// itself, so only a subclass override yields true.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo[] methods = this.GetType().GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
    System.Reflection.MethodInfo methodInfo = null;
    foreach (System.Reflection.MethodInfo method in methods) {
      if (method.Name == methodName) {
        System.Reflection.ParameterInfo[] parameters = method.GetParameters();
        if (parameters != null && parameters.Length == methodTypes.Length) {
          bool matches = true;
          for (int i = 0; i < parameters.Length; i++) {
            if (parameters[i].ParameterType != methodTypes[i]) {
              matches = false;
              break;
            }
          }
          if (matches) {
            methodInfo = method;
            break;
          }
        }
      }
    }
    // The matched method's declaring type must be a subclass of this class.
    bool hasDerivedMethod = methodInfo != null && methodInfo.DeclaringType.IsSubclassOf(typeof(ITurningStateChangedListenerProxy));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Called from native code with the native listener address as key; the call is ignored if that
  /// address is not in the catalog. The event wrapper does not own its pointer and must not be kept
  /// after the callback returns.
  /// </summary>
  private static void SwigDirectorITurningStateChangedListenerProxy_OnTurningStateChanged(IntPtr intPtr, IntPtr turningStateChangedEvent) {
    // The user handler runs while the catalog lock is held, so registration and cleanup on other
    // threads wait until it returns.
    lock(swigSmartPointerCatalog) {
      if (!swigSmartPointerCatalog.TryGetValue(intPtr, out GCHandle handle)) return;
      ITurningStateChangedListenerProxy target = (ITurningStateChangedListenerProxy)handle.Target;
      if (target == null) return;
      target.onTurningStateChanged(new TurningStateChangedEventProxy(turningStateChangedEvent, false));
    }
  }

  private void cleanUp() {
    lock(swigSmartPointerCatalog) {
      swigSmartPointerCatalog.Remove(swigCPtr.Handle);
    }
  }

  /// <summary>
  /// Held in a static field so the delegate passed to native code stays reachable for as long as
  /// the type is loaded.
  /// </summary>
  private static TurningStateChangedCallback swigDirectorDelegate0 = new TurningStateChangedCallback(SwigDirectorITurningStateChangedListenerProxy_OnTurningStateChanged);
  
  private static Type[] swigMethodTypes0 = new Type[] { typeof(TurningStateChangedEventProxy) };
  private static Dictionary<IntPtr, GCHandle> swigSmartPointerCatalog = new Dictionary<IntPtr, GCHandle>();
}

}
