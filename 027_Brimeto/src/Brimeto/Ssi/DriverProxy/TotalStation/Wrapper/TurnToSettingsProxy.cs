/*
 * Wraps a native turn-to settings object, built from a parameter and optionally a feature vector,
 * and keeps its address in a handle. Each constructor creates the native object through
 * NativeBindings and takes ownership of it; Dispose or the finalizer deletes it only while that
 * ownership flag is set. After every native call a pending native exception is rethrown in managed
 * code. The parameter getter returns a non-owning wrapper, while the feature getter returns an
 * owning one.
 */
using TotalStationTargets;
using System;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class TurnToSettingsProxy : IDisposable {
  /// <summary>
  /// Native address of the settings object; wrapping it in a HandleRef keeps this wrapper reachable
  /// during native calls, and Dispose resets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native object; cleared before deletion so a second Dispose
  /// never deletes it twice.
  /// </summary>
  protected bool swigCMemOwn;

  internal TurnToSettingsProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetHandleRef(TurnToSettingsProxy obj) {
    // A null wrapper maps to a zero handle, so native calls receive a null pointer instead of
    // failing on null.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TurnToSettingsProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps an explicit Dispose and the finalizer from both reaching the delete at once.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_TurnToSettingsProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public override bool Equals(object obj) {
    bool equal = false;
    if (obj is TurnToSettingsProxy)
      equal = (((TurnToSettingsProxy)obj).swigCPtr.Handle == this.swigCPtr.Handle);
    return equal;
  }

  public override int GetHashCode() {
    return (int)this.swigCPtr.Handle.ToInt64();
  }

  public TurnToSettingsProxy(ITurnToParameterProxy parameter) : this(NativeBindings.CSharp_new_TurnToSettingsProxy__SWIG_0(ITurnToParameterProxy.GetHandleRef(parameter)), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public TurnToSettingsProxy(ITurnToParameterProxy parameter, TurnToFeatureVector features) : this(NativeBindings.CSharp_new_TurnToSettingsProxy__SWIG_1(ITurnToParameterProxy.GetHandleRef(parameter), TurnToFeatureVector.GetHandleRef(features)), true) {
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public virtual ITurnToParameterProxy getParameter() {
    // Ownership false: disposing the returned wrapper never deletes the native parameter.
    ITurnToParameterProxy ret = new ITurnToParameterProxy(NativeBindings.CSharp_TurnToSettingsProxy_getParameter(swigCPtr), false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public TurnToFeatureVector getFeatures() {
    // Ownership true: each call yields a vector wrapper the caller must dispose.
    TurnToFeatureVector ret = new TurnToFeatureVector(NativeBindings.CSharp_TurnToSettingsProxy_getFeatures(swigCPtr), true);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
