/*
 * Wraps a native radio-configuration object so managed code can read and set its channel, network
 * id and radio mode. The constructor stores the native pointer and an ownership flag, and every
 * accessor forwards that pointer to a NativeBindings entry point, then rethrows any exception the
 * native side left pending. Dispose, called directly or from the finalizer, deletes the native
 * object only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using TotalStationTargets;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

    public class IRadioConfigurationTSProxy : global::System.IDisposable {
    /// <summary>
    /// HandleRef keeps this wrapper reachable while a native call uses the pointer, so the
    /// finalizer can't delete the native object in the middle of that call.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// Cleared before the native delete, so a second Dispose, or the finalizer after an explicit
    /// Dispose, can't delete the same object again.
    /// </summary>
    protected bool swigCMemOwn;

    internal IRadioConfigurationTSProxy(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// Other wrappers use this to pass the object to native calls; a null wrapper is passed as a
    /// zero handle instead of throwing.
    /// </summary>
    internal static HandleRef GetHandleRef(IRadioConfigurationTSProxy obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~IRadioConfigurationTSProxy() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        // A zero handle means the wrapper was already disposed, so a repeat call only suppresses
        // finalization again.
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            NativeBindings.CSharp_delete_IRadioConfigurationTSProxy(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// Identity is the native pointer alone: two wrappers over one native object are equal, and two
    /// disposed wrappers, both holding zero, are equal too.
    /// </summary>
    public override bool Equals(object obj) {
      bool equal = false;
      if ((obj != null) && (obj is IRadioConfigurationTSProxy)) {
        global::System.IntPtr k = ((IRadioConfigurationTSProxy)obj).swigCPtr.Handle;
        global::System.IntPtr l = this.swigCPtr.Handle;

        long objPtr = k.ToInt64();
        long thisPtr = l.ToInt64();

        equal = (objPtr == thisPtr);
      }

      return equal;
    }

    public override int GetHashCode() {
      // On 64-bit only the low 32 bits of the pointer are kept; equal pointers still give equal
      // hashes, which is all Equals needs.
      return ((int) swigCPtr.Handle.ToInt64());
    }

    public virtual void SetChannel(int nChannel) {
      // The value isn't compared with GetChannelMin or GetChannelMax here; callers can read those
      // bounds first.
      NativeBindings.CSharp_IRadioConfigurationTSProxy_SetChannel(swigCPtr, nChannel);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    }

    public virtual int GetChannel() {
      int ret = NativeBindings.CSharp_IRadioConfigurationTSProxy_GetChannel(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

    public virtual int GetChannelMin() {
      int ret = NativeBindings.CSharp_IRadioConfigurationTSProxy_GetChannelMin(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

    public virtual int GetChannelMax() {
      int ret = NativeBindings.CSharp_IRadioConfigurationTSProxy_GetChannelMax(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

    public virtual void SetNetworkId(int nNetworkId) {
      NativeBindings.CSharp_IRadioConfigurationTSProxy_SetNetworkId(swigCPtr, nNetworkId);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
    }

    public virtual int GetNetworkId() {
      int ret = NativeBindings.CSharp_IRadioConfigurationTSProxy_GetNetworkId(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

    public virtual int GetNetworkIdMin() {
      int ret = NativeBindings.CSharp_IRadioConfigurationTSProxy_GetNetworkIdMin(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

    public virtual int GetNetworkIdMax() {
      int ret = NativeBindings.CSharp_IRadioConfigurationTSProxy_GetNetworkIdMax(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

    public virtual RadioModeProxy GetRadioMode() {
      // The native result is cast to RadioModeProxy as it is, without checking that it is a
      // defined value.
      RadioModeProxy ret = (RadioModeProxy)NativeBindings.CSharp_IRadioConfigurationTSProxy_GetRadioMode(swigCPtr);
      if (NativeBindings.PendingException.IsPending) throw NativeBindings.PendingException.TakePendingException();
      return ret;
    }

  }

}
