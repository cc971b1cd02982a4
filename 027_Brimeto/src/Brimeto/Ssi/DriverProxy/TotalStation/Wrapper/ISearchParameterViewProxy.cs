/*
 * Wraps a native search-view parameter, reading and writing its view as the SearchViewProxy enum
 * passed as an int. Each call throws any pending native exception afterwards. Construction and
 * disposal follow the two-pointer pattern of the other ISearchParameterProxy subclasses, with the
 * derived delete running before the base Dispose.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISearchParameterViewProxy : ISearchParameterProxy {
  private HandleRef swigCPtr;

  public ISearchParameterViewProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterViewProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISearchParameterViewProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISearchParameterViewProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISearchParameterViewProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual SearchViewProxy getSearchView() {
    // The int from native code is cast straight to SearchViewProxy, so an unnamed value survives
    // as its number rather than failing here.
    SearchViewProxy ret = (SearchViewProxy)global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterViewProxy_getSearchView(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// The enum is sent as its underlying int. No check happens on this side that the value is a
  /// defined member.
  /// </summary>
  public virtual void setSearchView(SearchViewProxy searchView) {
    global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterViewProxy_setSearchView(swigCPtr, (int)searchView);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
