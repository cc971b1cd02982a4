/*
 * Wraps a native search-progress listener in a managed class so that native code can call back
 * into a .NET subclass. The public constructor creates and owns the native object, then SwigInit
 * allocates a weak GCHandle. SwigInit adds that handle to a static pointer-keyed map only when a
 * subclass overrides searchProgressChanged, and then passes the static callback delegate to the
 * native side. Callbacks through that delegate look up the pointer, resolve the weak target and
 * call its override. Dispose removes the map entry before deleting the native object.
 */
using System;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class ISearchProgressListenerProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// Weak, so this handle alone does not keep the listener alive; once the listener is collected,
  /// its Target reads null.
  /// </summary>
  private GCHandle swigGCHandle;
  /// <summary>
  /// Wraps an existing pointer without calling SwigInit, so this path neither registers a map entry
  /// nor connects the callback.
  /// </summary>
  internal ISearchProgressListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }
  
  internal static HandleRef GetHandleRef(ISearchProgressListenerProxy obj) {
    // A null wrapper becomes a zero pointer, so native calls receive a null object.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  
    ~ISearchProgressListenerProxy() {
    Dispose();
  }
  
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Runs before the delete and before the handle is zeroed, because removal is keyed by
          // the current handle.
          SwigRemoveActiveHandle();
          NativeBindings.CSharp_delete_ISearchProgressListenerProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even when the handle was already zero, so a second Dispose is harmless.
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
        bool equal = false;
        if (obj is ISearchProgressListenerProxy)
                equal = (((ISearchProgressListenerProxy)obj).swigCPtr.Handle == swigCPtr.Handle);
        return equal;
  }
  
  public override int GetHashCode() {
    // The explicit long-to-int cast keeps only the low 32 bits in an unchecked context; for
    // example, 0x1_0000_0010 hashes to 16.
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual void searchProgressChanged(SearchProgressEventProxy arg0) {
    NativeBindings.CSharp_ISearchProgressListenerProxy_searchProgressChanged(swigCPtr, SearchProgressEventProxy.GetHandleRef(arg0));
    // The native call records errors as a pending exception, which is rethrown here once the call
    // returns.
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public ISearchProgressListenerProxy() : this(NativeBindings.CSharp_new_ISearchProgressListenerProxy(), true) {
        // Checked before SwigInit so that a failed native construction never registers a handle or
        // connects the callback.
        if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    SwigInit();
  }

    private void SwigInit() {
        swigGCHandle = GCHandle.Alloc(this, GCHandleType.Weak);
 
        {
            // Without an override, no entry is added and every callback for this pointer is
            // ignored by the dispatcher.
            bool mustCountUp = SwigDerivedClassHasMethod("searchProgressChanged", swigMethodTypes19);
            if (mustCountUp) {
                lock (mActiveHandles) {
                     // Dictionary.Add throws if the same native pointer is already registered.
                     mActiveHandles.Add(swigCPtr.Handle, swigGCHandle);
                }
            }
            // Registration comes first, so the map already holds the entry once the native side
            // has the delegate.
            NativeBindings.CSharp_ISearchProgressListenerProxy_director_connect(swigCPtr, swigDelegateISearchProgressListenerProxy_0);
        }
    }

    private void SwigRemoveActiveHandle() {
        lock (mActiveHandles) {
            mActiveHandles.Remove(swigCPtr.Handle);
        }
    }

    private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
        MethodInfo[] methods = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        MethodInfo found = null;
        for (int index = 0; index < methods.Length; index++) {
            MethodInfo method = methods[index];
            if (method.Name != methodName)
                continue;
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters == null || parameters.Length != methodTypes.Length)
                continue;
            bool match = true;
            for (int i = 0; i < parameters.Length; i++) {
                // Requires exact type equality, so a parameter declared as a base or derived type
                // does not match.
                if (parameters[i].ParameterType != methodTypes[i]) {
                    match = false;
                    break;
                }
            }
            if (match) {
                found = method;
                break;
            }
        }
        // GetMethods also returns inherited public methods, so the declaring type must be a subclass.
        return found != null && found.DeclaringType.IsSubclassOf(typeof(ISearchProgressListenerProxy));
    }

    /// <summary>
    /// Static, because the native side holds only the delegate; intPtr is the native listener
    /// pointer and serves as the map key.
    /// </summary>
    private static void SwigDirectorsearchProgressChanged(IntPtr intPtr, IntPtr arg0) {
        lock (mActiveHandles) {
            // Ignores a callback for a handle that was never registered or already removed, or
            // whose listener was collected.
            if (!mActiveHandles.TryGetValue(intPtr, out GCHandle handle)) return;
            ISearchProgressListenerProxy target = (ISearchProgressListenerProxy)handle.Target;
            if (target == null) return;
            // The event wrapper is created with ownership false, so disposing it never deletes the
            // native event.
            target.searchProgressChanged(new SearchProgressEventProxy(arg0, false));
        }
    }

  /// <summary>
  /// Held in a static field so the delegate stays reachable while native code may still call it.
  /// </summary>
  private static SearchProgressCallback swigDelegateISearchProgressListenerProxy_0 = new SearchProgressCallback(SwigDirectorsearchProgressChanged);

    private static Type[] swigMethodTypes19 = new Type[] { typeof(SearchProgressEventProxy) };

    /// <summary>
    /// Shared by every instance, keyed by native pointer, and always accessed under a lock on
    /// itself.
    /// </summary>
    private static Dictionary<IntPtr, GCHandle> mActiveHandles = new Dictionary<IntPtr, GCHandle>();
    
  public delegate void SearchProgressCallback(IntPtr intPtr, IntPtr arg0);
  
}

}
