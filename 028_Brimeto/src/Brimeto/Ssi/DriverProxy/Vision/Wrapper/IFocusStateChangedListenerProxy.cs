/*
 * Wraps a native focus-state listener so that managed subclasses can receive its callbacks. The
 * public constructor creates and owns a native object, then connects it by handing a static
 * delegate to native code. When a subclass overrides focusStateChanged, it also records the
 * instance in a static table keyed by its native pointer. Each native callback looks up that table
 * and calls the override, and Dispose removes the entry before deleting the native object.
 */
using System;
using System.Runtime.InteropServices;
using CaptureParameters;

namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System.Runtime.InteropServices;

public class IFocusStateChangedListenerProxy : global::System.IDisposable {
  /// <summary>
  /// Native pointer; Dispose resets it to zero so that a second Dispose or the finalizer does
  /// nothing.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; it is cleared before deletion so the
  /// delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal IFocusStateChangedListenerProxy(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero pointer, so native calls receive null instead of this method
  /// throwing.
  /// </summary>
  internal static HandleRef GetCPtr(IFocusStateChangedListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~IFocusStateChangedListenerProxy() {
    Dispose();
  }

  /// <summary>
  /// Only an owning wrapper disconnects and deletes; a non-owning one just drops its pointer.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Removing the table entry first means any later callback for this pointer finds nothing
          // and returns.
          SwigDirectorDisconnect();
          NativeMethods.delete_IFocusStateChangedListenerProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IFocusStateChangedListenerProxy) {
      IntPtr cPtr = ((IFocusStateChangedListenerProxy)obj).swigCPtr.Handle;
      equal = (cPtr.ToInt64() == this.swigCPtr.Handle.ToInt64());
    }
    return equal;
  }

  public override int GetHashCode() {
    // Truncates the 64-bit pointer value, e.g. 0x100000010 hashes to 16, so pointers that differ
    // only in their high bits collide.
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public virtual void focusStateChanged(FocusStateChangedEventProxy arg0) {
    NativeMethods.IFocusStateChangedListenerProxy_focusStateChanged(swigCPtr, FocusStateChangedEventProxy.getCPtr(arg0));
    // A pending native error is turned into a managed exception after the native call returns.
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
  }

  /// <summary>
  /// Callback shape passed to native code: the listener's native pointer first, then the event's
  /// native pointer.
  /// </summary>
  public delegate void SwigDelegateIFocusStateChangedListenerProxy_0(global::System.IntPtr intPtr, global::System.IntPtr arg0);

  public IFocusStateChangedListenerProxy() : this(NativeMethods.new_IFocusStateChangedListenerProxy(), true) {
    if (NativeMethods.NativeExceptionHelper.Pending) throw NativeMethods.NativeExceptionHelper.Retrieve();
    // Connects only after the native object exists and no error is pending, because the table is
    // keyed by its pointer.
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    // This handle is kept in a field and freed on disconnect, so the object stays reachable until
    // it is removed from the table.
    GCHandle gch = GCHandle.Alloc(this);
    swigGCHandle_ = gch;
    // Registers only if a subclass overrides the handler; otherwise callbacks find no entry and
    // are dropped. Dictionary.Add throws if the pointer is already a key.
    if (SwigDerivedClassHasMethod("focusStateChanged", swigMethodTypes1)) {
      lock(dictionaryInstance_) { dictionaryInstance_.Add(swigCPtr.Handle, swigGCHandle_); }
    }
    NativeMethods.IFocusStateChangedListenerProxy_director_connect(swigCPtr, swigDelegate0);
  }


  private void SwigDirectorDisconnect() {
    lock(dictionaryInstance_) {
      dictionaryInstance_.Remove(swigCPtr.Handle);
      // The handle is freed even when it was never put in the table, because connecting always
      // allocates it.
      if (swigGCHandle_.IsAllocated) swigGCHandle_.Free();
    }
  }

  private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
    global::System.Reflection.MethodInfo[] methods = this.GetType().GetMethods(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance);
    global::System.Reflection.MethodInfo methodInfo = null;
    for (int i = 0; i < methods.Length; i++) {
      global::System.Reflection.MethodInfo candidate = methods[i];
      if (candidate.Name == methodName) {
        global::System.Reflection.ParameterInfo[] parameters = candidate.GetParameters();
        // Parameter types must match exactly, so an overload taking a base or derived type of the
        // event does not count.
        if (parameters != null && parameters.Length == methodTypes.Length) {
          bool match = true;
          for (int p = 0; p < parameters.Length; p++) {
            if (parameters[p].ParameterType != methodTypes[p]) {
              match = false;
              break;
            }
          }
          if (match) {
            methodInfo = candidate;
            break;
          }
        }
      }
    }
    // The match must be declared in a subclass, so the base method or a same-named method from an
    // unrelated type does not count.
    return ((methodInfo != null) && methodInfo.DeclaringType.IsSubclassOf(typeof(IFocusStateChangedListenerProxy)));
  }

  /// <summary>
  /// Held in a static field so the delegate given to native code is not collected while this type
  /// is in use.
  /// </summary>
  private static SwigDelegateIFocusStateChangedListenerProxy_0 swigDelegate0 = new SwigDelegateIFocusStateChangedListenerProxy_0(SwigDirectorfocusStateChanged);
  private static global::System.Collections.Generic.Dictionary<global::System.IntPtr, GCHandle> dictionaryInstance_ = new global::System.Collections.Generic.Dictionary<global::System.IntPtr, GCHandle>();

  /// <summary>
  /// The handler runs while the table lock is held.
  /// </summary>
  private static void SwigDirectorfocusStateChanged(global::System.IntPtr intPtr, global::System.IntPtr arg0) {
    GCHandle instance;
    lock(dictionaryInstance_) {
      // Ignores the call if the native pointer was never registered or was already disconnected.
      if (!dictionaryInstance_.TryGetValue(intPtr, out instance)) return;
      ((IFocusStateChangedListenerProxy)instance.Target).focusStateChanged(new FocusStateChangedEventProxy(arg0, false));
    }
  }

  private GCHandle swigGCHandle_;
  /// <summary>
  /// Parameter list the override must have to pass the reflection match.
  /// </summary>
  private static global::System.Type[] swigMethodTypes1 = new global::System.Type[] { typeof(FocusStateChangedEventProxy) };
}

}
