/*
 * Wraps a native button listener so managed code can both call it and, when a subclass overrides
 * its handlers, receive its button events. The public constructor creates and owns the native
 * object. It then registers the instance in one static map per event for each handler the subclass
 * declares, and hands three static delegates to native code. A native event enters through a
 * static SwigDirector method, which looks the pointer up in that event's map and calls the managed
 * override. Dispose removes the registration before deleting the native object.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class IButtonListenerProxy : IDisposable {
  public delegate void SwigDelegateIButtonListenerProxy_0(IntPtr intPtr, int type);
  public delegate void SwigDelegateIButtonListenerProxy_1(IntPtr intPtr, int type);
  public delegate void SwigDelegateIButtonListenerProxy_2(IntPtr intPtr, int type);
  private HandleRef mCPtr;
  protected bool swigCMemOwn;
  private GCHandle mThisGCHandle;
  /// <summary>
  /// Held in static fields so the delegates stay reachable while native code may call through them;
  /// every instance shares the same three.
  /// </summary>
  private static SwigDelegateIButtonListenerProxy_0 buttonDownDelegate = new SwigDelegateIButtonListenerProxy_0(SwigDirectorButtonDown);
  private static SwigDelegateIButtonListenerProxy_1 buttonLongPressedDelegate = new SwigDelegateIButtonListenerProxy_1(SwigDirectorButtonLongPressed);
  private static SwigDelegateIButtonListenerProxy_2 buttonUpDelegate = new SwigDelegateIButtonListenerProxy_2(SwigDirectorButtonUp);
  /// <summary>
  /// The exact parameter list a subclass method must have to count as an override of onButtonDown;
  /// the other two arrays do the same for their events.
  /// </summary>
  private static Type[] onButtonDownTypes = new Type[] { typeof(ButtonTypeProxy) };
  /// <summary>
  /// Maps a native pointer to the handle of its managed listener. An entry is added only when the
  /// derived class declares that method, so native calls for other methods find no entry and are
  /// ignored.
  /// </summary>
  private static System.Collections.Generic.Dictionary<IntPtr, GCHandle> onButtonDownMap = new System.Collections.Generic.Dictionary<IntPtr, GCHandle>();
  private static Type[] onButtonLongPressedTypes = new Type[] { typeof(ButtonTypeProxy) };
  private static System.Collections.Generic.Dictionary<IntPtr, GCHandle> onButtonLongPressedMap = new System.Collections.Generic.Dictionary<IntPtr, GCHandle>();
  private static Type[] onButtonUpTypes = new Type[] { typeof(ButtonTypeProxy) };
  private static System.Collections.Generic.Dictionary<IntPtr, GCHandle> onButtonUpMap = new System.Collections.Generic.Dictionary<IntPtr, GCHandle>();

  /// <summary>
  /// Wraps an existing pointer without connecting callbacks; with cMemoryOwn false, Dispose only
  /// clears the handle and leaves the native object alive.
  /// </summary>
  internal IButtonListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    mCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(IButtonListenerProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.mCPtr;
  }

  ~IButtonListenerProxy() {
    Dispose();
  }

  /// <summary>
  /// A second call finds a zero handle and only suppresses finalization again.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (mCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Runs only for owned instances. The map entries are removed by the old handle before
          // the native object is deleted and mCPtr is cleared.
          SwigDirectorDisconnect();
          NativeBindings.delete_IButtonListenerProxy(mCPtr);
        }
        mCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Two wrappers are equal when they hold the same native address, whatever their managed
  /// identity; GetHashCode is derived from that same address.
  /// </summary>
  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is IButtonListenerProxy) {
      equal = (((IButtonListenerProxy)obj).mCPtr.Handle == mCPtr.Handle);
    }
    return equal;
  }

  public override int GetHashCode() {
    return (int)mCPtr.Handle.ToInt64();
  }

  /// <summary>
  /// In this class the call is forwarded to the native listener, and any exception the native side
  /// left pending is rethrown; a subclass override replaces this body and is reached from native
  /// code through SwigDirectorButtonDown.
  /// </summary>
  public virtual void onButtonDown(ButtonTypeProxy type) {
    NativeBindings.IButtonListenerProxy_onButtonDown(mCPtr, (int)type);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual void onButtonLongPressed(ButtonTypeProxy type) {
    NativeBindings.IButtonListenerProxy_onButtonLongPressed(mCPtr, (int)type);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual void onButtonUp(ButtonTypeProxy type) {
    NativeBindings.IButtonListenerProxy_onButtonUp(mCPtr, (int)type);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  /// <summary>
  /// The pending-exception check runs before SwigDirectorConnect, so a failed native construction
  /// throws before any GCHandle or map entry exists.
  /// </summary>
  public IButtonListenerProxy() : this(NativeBindings.new_IButtonListenerProxy(), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    // This strong handle keeps the listener alive while native code can call back. Dispose frees
    // it.
    mThisGCHandle = GCHandle.Alloc(this);
    if (SwigDerivedClassHasMethod("onButtonDown", onButtonDownTypes))
      lock(onButtonDownMap) {
        onButtonDownMap.Add(mCPtr.Handle, mThisGCHandle);
      }
    if (SwigDerivedClassHasMethod("onButtonLongPressed", onButtonLongPressedTypes))
      lock(onButtonLongPressedMap) {
        onButtonLongPressedMap.Add(mCPtr.Handle, mThisGCHandle);
      }
    if (SwigDerivedClassHasMethod("onButtonUp", onButtonUpTypes))
      lock(onButtonUpMap) {
        onButtonUpMap.Add(mCPtr.Handle, mThisGCHandle);
      }
    // Native code receives all three delegates even when no map has an entry; the static handlers
    // then return early for unregistered pointers.
    NativeBindings.IButtonListenerProxy_director_connect(mCPtr, buttonDownDelegate, buttonLongPressedDelegate, buttonUpDelegate);
  }

  /// <summary>
  /// Must run while mCPtr still holds the native address, because the map keys are that address;
  /// removing a key that was never added has no effect.
  /// </summary>
  private void SwigDirectorDisconnect() {
    lock(onButtonDownMap) {
      onButtonDownMap.Remove(mCPtr.Handle);
    }
    lock(onButtonLongPressedMap) {
      onButtonLongPressedMap.Remove(mCPtr.Handle);
    }
    lock(onButtonUpMap) {
      onButtonUpMap.Remove(mCPtr.Handle);
    }
    if (mThisGCHandle.IsAllocated) {
      mThisGCHandle.Free();
    }
  }

  /// <summary>
  /// Finds the first instance method on the runtime type with this name and exact parameter types,
  /// and reports whether a strict subclass declares it. For example, if a subclass overrides only
  /// onButtonUp, the onButtonUp lookup yields that subclass and returns true, while onButtonDown
  /// resolves to IButtonListenerProxy itself, for which IsSubclassOf is false.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = null;
    System.Reflection.MethodInfo[] methodInfos = this.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
    for (int i = 0; i < methodInfos.Length; ++i) {
      if (methodInfos[i].Name == methodName) {
        System.Reflection.ParameterInfo[] parameters = methodInfos[i].GetParameters();
        if (parameters != null && parameters.Length == methodTypes.Length) {
          bool matched = true;
          for(int j = 0; j < parameters.Length; j++) {
            if (parameters[j].ParameterType != methodTypes[j]) {
              matched = false;
              break;
            }
          }
          if (matched) {
            methodInfo = methodInfos[i];
            break;
          }
        }
      }
    }
    return methodInfo == null ? false : methodInfo.DeclaringType.IsSubclassOf(typeof(IButtonListenerProxy));
  }

  private static void SwigDirectorButtonDown(IntPtr intPtr, int type) {
    GCHandle mThisGCHandle = new GCHandle();
    lock(onButtonDownMap) {
      // Ignores the call if the pointer is not registered. The call runs inside the lock, so a
      // listener that disposes itself here can still take the same lock again on this thread.
      if (!onButtonDownMap.TryGetValue(intPtr, out mThisGCHandle)) return;
      ((IButtonListenerProxy)mThisGCHandle.Target).onButtonDown((ButtonTypeProxy)type);
    }
  }

  /// <summary>
  /// Same lookup-then-dispatch as SwigDirectorButtonDown, for long presses; the int is cast back to
  /// ButtonTypeProxy unchanged.
  /// </summary>
  private static void SwigDirectorButtonLongPressed(IntPtr intPtr, int type) {
    GCHandle mThisGCHandle = new GCHandle();
    lock(onButtonLongPressedMap) {
      if (!onButtonLongPressedMap.TryGetValue(intPtr, out mThisGCHandle)) return;
      ((IButtonListenerProxy)mThisGCHandle.Target).onButtonLongPressed((ButtonTypeProxy)type);
    }
  }

  private static void SwigDirectorButtonUp(IntPtr intPtr, int type) {
    GCHandle mThisGCHandle = new GCHandle();
    lock(onButtonUpMap) {
      if (!onButtonUpMap.TryGetValue(intPtr, out mThisGCHandle)) return;
      ((IButtonListenerProxy)mThisGCHandle.Target).onButtonUp((ButtonTypeProxy)type);
    }
  }
}
}
