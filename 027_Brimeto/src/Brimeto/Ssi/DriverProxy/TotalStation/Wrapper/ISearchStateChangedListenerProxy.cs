/*
 * Wraps a native search-state listener in a managed class so that native code can dispatch state
 * changes to a .NET subclass. Public construction creates and owns the native object and allocates
 * a weak GCHandle. It registers that handle in a static map only when searchStateChanged is
 * overridden, then connects a static delegate. The delegate's target,
 * SwigDirectorsearchStateChanged, finds the live listener by native pointer and calls its
 * override. Dispose unregisters the handle and then deletes the native object.
 */
using System;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using TotalStationTargets;

public class ISearchStateChangedListenerProxy : IDisposable {
  /// <summary>
  /// Set to a zero pointer by Dispose; later calls then pass a null object to native code.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared inside Dispose before the delete, so the native object is deleted at most once per
  /// wrapper.
  /// </summary>
  protected bool swigCMemOwn;
  private GCHandle swigGCHandle;
  /// <summary>
  /// Used to wrap native objects without SwigInit: there is no map entry, and this wrapper does not
  /// own them unless cMemoryOwn is true.
  /// </summary>
  internal ISearchStateChangedListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }
  
  internal static HandleRef GetHandleRef(ISearchStateChangedListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  
    ~ISearchStateChangedListenerProxy() {
    Dispose();
  }
  
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // The handle is still nonzero here, so removal finds the key that SwigInit added.
          SwigRemoveActiveHandle();
          NativeBindings.CSharp_delete_ISearchStateChangedListenerProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
        bool equal = false;
        if (obj is ISearchStateChangedListenerProxy)
                equal = (((ISearchStateChangedListenerProxy)obj).swigCPtr.Handle == swigCPtr.Handle);
        return equal;
  }
  
  public override int GetHashCode() {
    // Truncates the pointer to its low 32 bits; wrappers that are equal share a hash.
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual void searchStateChanged(SearchStateChangedEventProxy arg0) {
    NativeBindings.CSharp_ISearchStateChangedListenerProxy_searchStateChanged(swigCPtr, SearchStateChangedEventProxy.GetHandleRef(arg0));
    // Converts a native error left pending during the call into a managed throw.
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public ISearchStateChangedListenerProxy() : this(NativeBindings.CSharp_new_ISearchStateChangedListenerProxy(), true) {
        // An exception from native construction stops the constructor before any registration.
        if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    SwigInit();
  }

    private void SwigInit() {
        swigGCHandle = GCHandle.Alloc(this, GCHandleType.Weak);
 
        {
            // A base-class instance that does not override the method is left out of the map, so
            // native callbacks for it are dropped.
            bool mustCountUp = SwigDerivedClassHasMethod("searchStateChanged", swigMethodTypes27);
            if (mustCountUp) {
                lock (mActiveHandles) {
                     mActiveHandles.Add(swigCPtr.Handle, swigGCHandle);
                }
            }
            // Hands the static delegate to native code; the delegate carries no instance, only the
            // pointer.
            NativeBindings.CSharp_ISearchStateChangedListenerProxy_director_connect(swigCPtr, swigDelegateISearchStateChangedListenerProxy_0);
        }
    }

    private void SwigRemoveActiveHandle() {
        lock (mActiveHandles) {
            mActiveHandles.Remove(swigCPtr.Handle);
        }
    }

    private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
        // Searches the runtime type, so an override declared in a subclass is found.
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
        // Requires the match to be declared below this class; the base method alone returns false.
        return found != null && found.DeclaringType.IsSubclassOf(typeof(ISearchStateChangedListenerProxy));
    }

    private static void SwigDirectorsearchStateChanged(IntPtr intPtr, IntPtr arg0) {
        lock (mActiveHandles) {
            // An unknown or already removed pointer returns without any call.
            if (!mActiveHandles.TryGetValue(intPtr, out GCHandle handle)) return;
            ISearchStateChangedListenerProxy target = (ISearchStateChangedListenerProxy)handle.Target;
            // Returns when the weakly held listener has already been collected.
            if (target == null) return;
            // The lock stays held during the override, so the override runs while no instance can
            // register or unregister.
            target.searchStateChanged(new SearchStateChangedEventProxy(arg0, false));
        }
    }

  private static SearchStateChangedCallback swigDelegateISearchStateChangedListenerProxy_0 = new SearchStateChangedCallback(SwigDirectorsearchStateChanged);

    /// <summary>
    /// The single parameter type that SwigDerivedClassHasMethod looks for.
    /// </summary>
    private static Type[] swigMethodTypes27 = new Type[] { typeof(SearchStateChangedEventProxy) };

    private static Dictionary<IntPtr, GCHandle> mActiveHandles = new Dictionary<IntPtr, GCHandle>();
    
  /// <summary>
  /// Receives two raw pointers: the native listener first and the event second.
  /// </summary>
  public delegate void SearchStateChangedCallback(IntPtr intPtr, IntPtr arg0);
  
}

}
