using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
/// <summary>
/// Wraps a native listener object so managed code can both call it and receive its linkQuality
/// notifications through a director callback.
/// </summary>
public class ILinkQualityListenerProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  GCHandle swigGcHandle;

  internal ILinkQualityListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandle(ILinkQualityListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs the same Dispose path, so native memory this wrapper owns is released even
  /// when Dispose is never called.
  /// </summary>
  ~ILinkQualityListenerProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Only the owning wrapper deletes the native object; clearing the flag first makes a
        // second Dispose skip the delete.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Drops the registry entry so later native callbacks cannot reach a wrapper whose native
          // object is gone.
          DisconnectCallback();
          NativeBindings.CSharp_delete_ILinkQualityListenerProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
  bool returnValue = false;
  if (obj is ILinkQualityListenerProxy)
    returnValue = ((ILinkQualityListenerProxy)obj).swigCPtr.Handle.ToInt64() == swigCPtr.Handle.ToInt64();
  return returnValue;
  }

  public override int GetHashCode() {
    // Truncates the 64-bit address to 32 bits, so distinct handles can share a hash; Equals still
    // compares the full value.
    return (int)swigCPtr.Handle.ToInt64();
  }

  public delegate void LinkQualityCallback(IntPtr intPtr, IntPtr arg0);

  /// <summary>
  /// Kept in a static field so the delegate passed to native code is not collected while native
  /// code still holds it.
  /// </summary>
  static LinkQualityCallback CallbackImp = new LinkQualityCallback(_swigDirectorlinkQuality);
  static Type[] formalTypesImp = new Type[]
  {
    typeof(LinkQualityEventProxy)
  };

  /// <summary>
  /// Maps a native object address to its weak handle; callbacks look up their managed target here.
  /// </summary>
  static Dictionary<IntPtr, GCHandle> registeredCallbacksImp = new Dictionary<IntPtr, GCHandle>();

  public virtual void linkQuality(LinkQualityEventProxy arg0) {
    NativeBindings.CSharp_ILinkQualityListenerProxy_linkQuality(swigCPtr, LinkQualityEventProxy.GetCPtr(arg0));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

    public ILinkQualityListenerProxy() : this(NativeBindings.CSharp_new_ILinkQualityListenerProxy(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      ConnectCallback();
    }

  // Allow the immediate derived class to be extended using the GC handle reference
  private void ConnectCallback() {
    // A weak handle lets the wrapper be collected, so the registry alone never keeps it alive.
    swigGcHandle = GCHandle.Alloc(this, GCHandleType.Weak);
    // Only registers when the runtime type declares linkQuality with the expected parameter, so a
    // plain instance is not dispatched through the callback table.
    if (DoesMethodExistInDerivedClass("linkQuality", formalTypesImp)) {
      lock(registeredCallbacksImp) {
        registeredCallbacksImp.Add(swigCPtr.Handle, swigGcHandle);
      }
    }
    // Connects the callback even when nothing was registered; a dispatch for an unregistered
    // address then finds no entry and is ignored.
    NativeBindings.CSharp_ILinkQualityListenerProxy_director_connect(swigCPtr, CallbackImp);
  }

  private void DisconnectCallback() {
    lock(registeredCallbacksImp) {
      registeredCallbacksImp.Remove(swigCPtr.Handle);
    }
  }

  // Method used to determine if the method exists in a derived class
  private bool DoesMethodExistInDerivedClass(string methodName, Type[] methodTypes) {
    MethodInfo[] methods =  this.GetType().GetMethods(BindingFlags.Public        |
                                                      BindingFlags.Instance      |
                                                      BindingFlags.NonPublic     );

    // walk through method list
    MethodInfo checkMethod = null;

    // Takes the first method matching both name and exact parameter types; overloads with other
    // types are passed over.
    for (int i = 0; i < methods.Length; i++) {
      // check each method for name
      if (methods[i].Name == methodName) {
        // if name matches - check parameter list
        ParameterInfo[] parms = methods[i].GetParameters();
        if (parms != null && parms.Length == methodTypes.Length) {
          // check parameter list for correct types
          bool fMatch = true;

          for (int j = 0; j < parms.Length; j++) {
            if (parms[j].ParameterType != methodTypes[j])
              fMatch = false;
            if (!fMatch)
              break;
          }
          // correct parameter list
          if (fMatch) {
            checkMethod = methods[i];
            break;
          }
        }
      }
    }

    if (checkMethod != null) {
      // Accepts the match only if it is declared on a subclass.
      if (checkMethod.DeclaringType.IsSubclassOf(typeof(ILinkQualityListenerProxy)))
        return true;
      else
        return false;
    }

    return false;
  }

  private static void _swigDirectorlinkQuality(IntPtr intPtr, IntPtr arg0) {
    lock(registeredCallbacksImp) {
      // Ignores the call if the address was never registered or was already removed by
      // DisconnectCallback, or if the listener was collected.
      if (!registeredCallbacksImp.TryGetValue(intPtr, out GCHandle handle)) return;
      ILinkQualityListenerProxy target = (ILinkQualityListenerProxy)handle.Target;
      if (target == null) return;
      target.linkQuality(new LinkQualityEventProxy(arg0, false));
    }
  }
}
}
