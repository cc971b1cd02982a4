/*
 * Exposes a native multi-target search interface to managed code. Each instance holds a native
 * pointer, and every method passes it to a matching NativeBindings entry point. After each call,
 * the method raises any exception the native side left pending. Parameter types from
 * listSupportedSearchParameterTypes or isSearchParameterSupported go to createParameter, and the
 * resulting parameters, gathered in a SearchParameterVector, go to search. Listeners registered
 * through the add methods are passed by handle to the native object. Whether Dispose frees the
 * native object depends on the ownership flag given at construction.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class ISsiMultiTargetSearchProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  /// <summary>
  /// Pointer to the native multi-target search object, used by every call in this class; Dispose
  /// sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the upcast pointer, which is the base-interface view of the same
  /// native object, while this class keeps the original pointer. Wrapping the pointer in a
  /// HandleRef that references this wrapper keeps the wrapper from being collected while a native
  /// call is running.
  /// </summary>
  internal ISsiMultiTargetSearchProxy(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_ISsiMultiTargetSearchProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives a null wrapper as a zero handle, so a null argument reaches native code as a null
  /// pointer instead of throwing.
  /// </summary>
  internal static HandleRef GetNativeHandle(ISsiMultiTargetSearchProxy obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs the same path as an explicit Dispose, so an undisposed owning wrapper still
  /// frees its native object.
  /// </summary>
  ~ISsiMultiTargetSearchProxy() {
    Dispose();
  }

  /// <summary>
  /// The lock makes concurrent Dispose calls run one at a time. The inherited ownership flag is
  /// cleared before the delete and the handle is zeroed afterwards, so a second Dispose, including
  /// the finalizer, skips the native delete.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_ISsiMultiTargetSearchProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Two wrappers are equal when they hold the same native address, even if they are separate
  /// managed objects.
  /// </summary>
  public override bool Equals(object obj) {
    bool ret;
    if (this == obj)
      ret = true;
    else if (obj == null || !(obj is ISsiMultiTargetSearchProxy))
      ret = false;
    else
      ret = (((ISsiMultiTargetSearchProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
    return ret;
  }

  /// <summary>
  /// The address is cast to int, which in the default unchecked context keeps only the low 32 bits,
  /// so 0x100000010 hashes to 16. Equal handles always give equal hashes, which keeps this
  /// consistent with Equals.
  /// </summary>
  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual void addSearchStateChangedListener(ISearchStateChangedListenerProxy listener) {
    NativeBindings.CSharp_ISsiMultiTargetSearchProxy_addSearchStateChangedListener(swigCPtr, ISearchStateChangedListenerProxy.GetHandleRef(listener));
    // Native errors are recorded and not thrown across the boundary. This check, run right after
    // the call, turns a recorded error into a managed exception, and the same check follows each
    // native call in these classes.
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual void removeSearchStateChangedListener(ISearchStateChangedListenerProxy listener) {
    NativeBindings.CSharp_ISsiMultiTargetSearchProxy_removeSearchStateChangedListener(swigCPtr, ISearchStateChangedListenerProxy.GetHandleRef(listener));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual void addSearchObservationsListener(ISearchObservationsListenerProxy listener) {
    NativeBindings.CSharp_ISsiMultiTargetSearchProxy_addSearchObservationsListener(swigCPtr, ISearchObservationsListenerProxy.GetHandleRef(listener));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual void removeSearchObservationsListener(ISearchObservationsListenerProxy listener) {
    NativeBindings.CSharp_ISsiMultiTargetSearchProxy_removeSearchObservationsListener(swigCPtr, ISearchObservationsListenerProxy.GetHandleRef(listener));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual void addSearchProgressListener(ISearchProgressListenerProxy listener) {
    NativeBindings.CSharp_ISsiMultiTargetSearchProxy_addSearchProgressListener(swigCPtr, ISearchProgressListenerProxy.GetHandleRef(listener));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual void removeSearchProgressListener(ISearchProgressListenerProxy listener) {
    NativeBindings.CSharp_ISsiMultiTargetSearchProxy_removeSearchProgressListener(swigCPtr, ISearchProgressListenerProxy.GetHandleRef(listener));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchStateProxy getSearchState() {
    // The native call returns an int, which is cast directly to the enum without a range check.
    Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchStateProxy ret = (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchStateProxy)NativeBindings.CSharp_ISsiMultiTargetSearchProxy_getSearchState(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual SearchParameterTypeVector listSupportedSearchParameterTypes() {
    // The vector wrapper is created as an owner, so disposing or finalizing it frees the native
    // list.
    SearchParameterTypeVector ret = new SearchParameterTypeVector(NativeBindings.CSharp_ISsiMultiTargetSearchProxy_listSupportedSearchParameterTypes(swigCPtr), true);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual bool isSearchParameterSupported(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchParameterTypeProxy type) {
    bool ret = NativeBindings.CSharp_ISsiMultiTargetSearchProxy_isSearchParameterSupported(swigCPtr, (int)type);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual ISearchParameterProxy createParameter(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.SearchParameterTypeProxy parameterType) {
    global::System.IntPtr cPtr = NativeBindings.CSharp_ISsiMultiTargetSearchProxy_createParameter(swigCPtr, (int)parameterType);
    // A zero pointer becomes null. Any other pointer is wrapped as an owner, so the caller's
    // wrapper is responsible for freeing the parameter.
    ISearchParameterProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ISearchParameterProxy(cPtr, true);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void search(SearchParameterVector parameter) {
    NativeBindings.CSharp_ISsiMultiTargetSearchProxy_search(swigCPtr, SearchParameterVector.GetHandleRef(parameter));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual void cancelSearch() {
    NativeBindings.CSharp_ISsiMultiTargetSearchProxy_cancelSearch(swigCPtr);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public static ISsiMultiTargetSearchProxy getSsiMultiTargetSearch(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    global::System.IntPtr cPtr = NativeBindings.CSharp_ISsiMultiTargetSearchProxy_getSsiMultiTargetSearch(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    // The wrapper is created as a non-owner, so disposing it only drops the handle and leaves the
    // native object to its existing owner.
    ISsiMultiTargetSearchProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ISsiMultiTargetSearchProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
