/*
 * Exposes a native radio configuration interface to managed code. A caller can list or test the
 * supported radio modes, create a configuration for a mode, and read or replace the current
 * configuration. Each method passes the held native pointer to NativeBindings and then raises any
 * pending native exception. The two configuration getters differ in ownership:
 * createRadioConfiguration returns a wrapper that frees its native object, while
 * getRadioConfiguration returns one that does not.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public class ISsiRadioConfigurationTSProxy : Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy {
  private HandleRef swigCPtr;

  internal ISsiRadioConfigurationTSProxy(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeBindings.CSharp_ISsiRadioConfigurationTSProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef GetNativeHandle(ISsiRadioConfigurationTSProxy obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiRadioConfigurationTSProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeBindings.CSharp_delete_ISsiRadioConfigurationTSProxy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    bool ret;
    if (this == obj)
      ret = true;
    else if (obj == null || !(obj is ISsiRadioConfigurationTSProxy))
      ret = false;
    else
      ret = (((ISsiRadioConfigurationTSProxy)obj).swigCPtr.Handle.ToInt64() == this.swigCPtr.Handle.ToInt64());
    return ret;
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual RadioModeVector listSupportedRadioModes() {
    // The returned vector owns its native list and frees it when disposed or finalized.
    RadioModeVector ret = new RadioModeVector(NativeBindings.CSharp_ISsiRadioConfigurationTSProxy_listSupportedRadioModes(swigCPtr), true);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual bool isSupported(RadioModeProxy mode) {
    // The enum is passed to native code as its underlying int value.
    bool ret = NativeBindings.CSharp_ISsiRadioConfigurationTSProxy_isSupported(swigCPtr, (int)mode);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual IRadioConfigurationTSProxy createRadioConfiguration(RadioModeProxy mode) {
    global::System.IntPtr cPtr = NativeBindings.CSharp_ISsiRadioConfigurationTSProxy_createRadioConfiguration(swigCPtr, (int)mode);
    // A zero pointer gives null. Otherwise the wrapper owns the new native configuration, so
    // disposing it frees that object.
    IRadioConfigurationTSProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new IRadioConfigurationTSProxy(cPtr, true);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual IRadioConfigurationTSProxy getRadioConfiguration() {
    // There is no zero check here: the result is always a wrapper, even around a zero pointer. The
    // wrapper is non-owning, so disposing it leaves the current configuration in place.
    IRadioConfigurationTSProxy ret = new IRadioConfigurationTSProxy(NativeBindings.CSharp_ISsiRadioConfigurationTSProxy_getRadioConfiguration(swigCPtr), false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  public virtual void setRadioConfiguration(IRadioConfigurationTSProxy radioConfiguration) {
    // Only the handle is passed. The managed wrapper's ownership flag is not changed, so the
    // caller's wrapper still decides whether its native object is freed.
    NativeBindings.CSharp_ISsiRadioConfigurationTSProxy_setRadioConfiguration(swigCPtr, IRadioConfigurationTSProxy.GetHandleRef(radioConfiguration));
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
  }

  public static ISsiRadioConfigurationTSProxy getSsiRadioConfiguration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy iObj) {
    global::System.IntPtr cPtr = NativeBindings.CSharp_ISsiRadioConfigurationTSProxy_getSsiRadioConfiguration(Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy.getCPtr(iObj));
    // Lookup wrappers made here never own the native object.
    ISsiRadioConfigurationTSProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ISsiRadioConfigurationTSProxy(cPtr, false);
    if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    return ret;
  }

}

}
