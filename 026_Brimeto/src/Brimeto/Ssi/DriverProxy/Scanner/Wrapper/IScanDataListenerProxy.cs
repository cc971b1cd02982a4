/*
 * Wraps a native scan-data listener so that managed subclasses can receive its callbacks. The
 * public constructor creates and owns a native object and connects it to one shared static
 * delegate. If the runtime type overrides onScanDataUpdate, it also stores a weak handle to the
 * instance in a static dictionary keyed by the native pointer. Native callbacks enter through that
 * delegate, look up the instance under the dictionary lock and invoke its override. Dispose
 * removes the dictionary entry, deletes the native object and frees the handle, in that order.
 */
using System;
using System.Runtime.InteropServices;
using App.Scanning;

namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

public class IScanDataListenerProxy : IDisposable {
  /// <summary>
  /// Native pointer; HandleRef keeps this wrapper reachable for the duration of each interop call
  /// that receives it.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object; it is cleared before deletion so that a second
  /// Dispose deletes nothing.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Weak handle that tracks resurrection and serves as the dictionary value; by itself it does not
  /// keep the wrapper alive.
  /// </summary>
  private GCHandle gch;

  /// <summary>
  /// Wraps an existing pointer without connecting callbacks, so a proxy built here is never added
  /// to the dictionary.
  /// </summary>
  internal IScanDataListenerProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetNativeHandle(IScanDataListenerProxy obj) {
    // A null proxy maps to a zero pointer for the native side.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer reuses Dispose, so an owned listener that was never disposed still releases its
  /// dictionary entry and native object here.
  /// </summary>
  ~IScanDataListenerProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // The dictionary entry is removed before the native object is deleted. Dispatch runs
          // under the dictionary lock, so no in-flight callback can reach the deleted object.
          SwigRelease();
          ScannerInterop.delete_IScanDataListenerProxy(swigCPtr);
          if (gch.IsAllocated) gch.Free();
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equals = false;
    if (obj != null && obj is IScanDataListenerProxy)
      equals = (((IScanDataListenerProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equals;
  }

  public override int GetHashCode() {
    // Casts the pointer value to 32 bits; the hash depends only on the handle, which matches
    // Equals.
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual void onScanDataUpdate(ScanDataUpdateProxy scanDataUpdate) {
    ScannerInterop.IScanDataListenerProxy_onScanDataUpdate(swigCPtr, ScanDataUpdateProxy.GetHandleRef(scanDataUpdate));
    // The native call records errors instead of throwing; a pending error is rethrown here as a
    // managed exception.
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
  }

  public IScanDataListenerProxy() : this(ScannerInterop.new_IScanDataListenerProxy(), true) {
    // This check runs before connecting, so a failed native construction throws without allocating
    // the handle or registering the instance.
    if (ScannerInterop.NativeExceptionState.Pending) throw ScannerInterop.NativeExceptionState.Retrieve();
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    gch = GCHandle.Alloc(this, GCHandleType.WeakTrackResurrection);
    if (SwigDerivedClassHasMethod("onScanDataUpdate", swigMethodTypes0)) {
      lock(dictionary) {
        dictionary.Add(swigCPtr.Handle, gch);
      }
    }
    // The delegate is connected even when nothing was registered; callbacks for such an instance
    // find no dictionary entry and return.
    ScannerInterop.IScanDataListenerProxy_director_connect(swigCPtr, swigDelegate0);
  }

  private void SwigRelease() {
    lock(dictionary) {
      dictionary.Remove(swigCPtr.Handle);
    }
  }

  /// <summary>
  /// Matches on name and exact parameter types. The result is true only when the matching method is
  /// declared on a subclass.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    global::System.Reflection.MethodInfo[] methodInfos = GetType().GetMethods(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic);
    global::System.Reflection.MethodInfo methodInfo = null;
    foreach (global::System.Reflection.MethodInfo candidate in methodInfos) {
      if (candidate.Name != methodName) continue;
      global::System.Reflection.ParameterInfo[] parameters = candidate.GetParameters();
      if (parameters == null || parameters.Length != methodTypes.Length) continue;
      bool match = true;
      for (int i = 0; i < parameters.Length; i++) {
        if (parameters[i].ParameterType != methodTypes[i]) {
          match = false;
          break;
        }
      }
      if (match) {
        methodInfo = candidate;
        break;
      }
    }
    // A subclass that overrides onScanDataUpdate(ScanDataUpdateProxy) yields that subclass as
    // DeclaringType, giving true. A plain IScanDataListenerProxy finds only its own method, and
    // IsSubclassOf is false for the same type.
    if (methodInfo != null)
      return methodInfo.DeclaringType.IsSubclassOf(typeof(IScanDataListenerProxy));
    else
      return false;
  }

  public delegate void ScanDataUpdateDelegate(IntPtr intPtr, IntPtr scanDataUpdate);

  private static void SwigDirectoronScanDataUpdate(IntPtr intPtr, IntPtr scanDataUpdate) {
    lock(dictionary) {
      // Ignores the call if the pointer was never registered or has already been released.
      if (!dictionary.TryGetValue(intPtr, out GCHandle gch)) return;
      ((IScanDataListenerProxy)gch.Target).onScanDataUpdate(new ScanDataUpdateProxy(scanDataUpdate, false));
    }
  }

  /// <summary>
  /// Held in a static field so that the delegate handed to native code stays reachable for the
  /// lifetime of the type.
  /// </summary>
  private static ScanDataUpdateDelegate swigDelegate0 = new ScanDataUpdateDelegate(SwigDirectoronScanDataUpdate);
  private static Type[] swigMethodTypes0 = new Type[]{ typeof(ScanDataUpdateProxy) };
  /// <summary>
  /// Shared by every instance; its lock serializes registration, release and callback dispatch.
  /// </summary>
  private static global::System.Collections.Generic.Dictionary<global::System.IntPtr, global::System.Runtime.InteropServices.GCHandle> dictionary = new global::System.Collections.Generic.Dictionary<global::System.IntPtr, global::System.Runtime.InteropServices.GCHandle>();
}
}
