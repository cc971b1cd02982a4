/*
 * Wraps a native vector of search parameters that managed code can create empty and fill. The
 * parameterless constructor allocates a new native vector that this wrapper owns, and Add passes
 * each parameter's handle for the native side to take in.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class SearchParameterVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public SearchParameterVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The native vector is allocated first and wrapped as owned. A pending native exception is
  /// thrown only after the wrapper exists, which leaves that wrapper to the finalizer.
  /// </summary>
  public SearchParameterVector() : this(global::TotalStationTargets.NativeBindings.CSharp_new_SearchParameterVector(), true) {
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }

  public static HandleRef GetHandleRef(SearchParameterVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SearchParameterVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          global::TotalStationTargets.NativeBindings.CSharp_delete_SearchParameterVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Only the parameter's handle crosses; a null parameter is passed as a zero pointer.
  /// </summary>
  public virtual void Add(ISearchParameterProxy parameter) {
    global::TotalStationTargets.NativeBindings.CSharp_SearchParameterVector_Add(swigCPtr, ISearchParameterProxy.getCPtr(parameter));
    if (TotalStationTargets.NativeBindings.PendingException.IsPending) throw TotalStationTargets.NativeBindings.PendingException.TakePendingException();
  }
}

}
