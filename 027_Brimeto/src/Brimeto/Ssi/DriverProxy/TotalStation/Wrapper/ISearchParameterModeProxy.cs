/*
 * Search parameter that selects a search mode, extending ISearchParameterProxy. The mode crosses
 * the native boundary as an int in both directions, and each call rethrows any pending native
 * exception.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class ISearchParameterModeProxy : ISearchParameterProxy {
  private HandleRef swigCPtr;

  public ISearchParameterModeProxy(IntPtr cPtr, bool cMemoryOwn) : base(global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterModeProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ISearchParameterModeProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISearchParameterModeProxy() {
    Dispose();
  }

  /// <summary>
  /// The ownership flag is cleared before the native delete, so the flag is false by the time
  /// base.Dispose runs.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_ISearchParameterModeProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The native int is cast straight to SearchModeProxy, so an unknown number produces an undefined
  /// enum value instead of an error.
  /// </summary>
  public virtual SearchModeProxy getSearchMode() {
    SearchModeProxy ret = (SearchModeProxy)global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterModeProxy_getSearchMode(swigCPtr);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// This class has no list of supported modes. The only feedback on an unaccepted mode is a native
  /// error, thrown after the call returns.
  /// </summary>
  public virtual void setSearchMode(SearchModeProxy searchMode) {
    global::TotalStationTargets.NativeBindings.CSharp_ISearchParameterModeProxy_setSearchMode(swigCPtr, (int)searchMode);
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
