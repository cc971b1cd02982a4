/*
 * Wraps a native instrument-error object and offers static accessors that each return it as one of
 * six specific error wrappers. Each accessor passes the object's handle, or a zero handle for
 * null, to a native call named for its target type. A zero result gives null; any other result
 * gives a new wrapper with ownership false, so disposing that result never frees native memory.
 * Only a wrapper built by the public constructor, or one created with cMemoryOwn true, deletes the
 * native object. Equality and hashing compare native addresses rather than managed identity.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

public class IInstrumentErrorProxy : global::System.IDisposable {
  /// <summary>
  /// Native address of the error object; it is zero after Dispose, and Equals and GetHashCode read
  /// it.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IInstrumentErrorProxy(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(IInstrumentErrorProxy obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~IInstrumentErrorProxy() {
    Dispose();
  }

  /// <summary>
  /// Same rule as the other wrappers: the owner flag is cleared before the native delete, so the
  /// delete happens at most once, and the handle is zeroed even when the memory was not owned.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TotalStationSsiProxyPINVOKE.delete_IInstrumentError(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Two distinct wrappers around the same native pointer compare equal. Two disposed wrappers both
  /// hold zero, so they also compare equal.
  /// </summary>
  public override bool Equals(object obj) {
    IInstrumentErrorProxy other = obj as IInstrumentErrorProxy;
    if (other == null)
      return false;
    return swigCPtr.Handle.ToInt64() == other.swigCPtr.Handle.ToInt64();
  }

  public override int GetHashCode() {
    // Truncates the 64-bit address to its low 32 bits; equal addresses still give equal hashes,
    // which keeps this consistent with Equals.
    return (int)swigCPtr.Handle.ToInt64();
  }

  public static ICollimationErrorProxy getICollimationError(IInstrumentErrorProxy iObj) {
    // For example, passing null sends a zero handle, and if the native call then returns zero, the
    // method returns null instead of a wrapper.
    global::System.IntPtr cPtr = TotalStationSsiProxyPINVOKE.IInstrumentErrorProxy_getICollimationError(IInstrumentErrorProxy.getCPtr(iObj));
    ICollimationErrorProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ICollimationErrorProxy(cPtr, false);
    // The pending check runs after the wrapper is built, so when native code reported an error the
    // wrapper is dropped and the exception is thrown instead.
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static IGreenHighPowerLaserCollimationErrorProxy getGreenHighPowerLaserCollimationError(IInstrumentErrorProxy iObj) {
    global::System.IntPtr cPtr = TotalStationSsiProxyPINVOKE.IInstrumentErrorProxy_getGreenHighPowerLaserCollimationError(IInstrumentErrorProxy.getCPtr(iObj));
    IGreenHighPowerLaserCollimationErrorProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new IGreenHighPowerLaserCollimationErrorProxy(cPtr, false);
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static IOpticalCollimationErrorProxy getOpticalCollimationError(IInstrumentErrorProxy iObj) {
    global::System.IntPtr cPtr = TotalStationSsiProxyPINVOKE.IInstrumentErrorProxy_getOpticalCollimationError(IInstrumentErrorProxy.getCPtr(iObj));
    IOpticalCollimationErrorProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new IOpticalCollimationErrorProxy(cPtr, false);
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static ITiltOffsetProxy getTiltOffset(IInstrumentErrorProxy iObj) {
    global::System.IntPtr cPtr = TotalStationSsiProxyPINVOKE.IInstrumentErrorProxy_getTiltOffset(IInstrumentErrorProxy.getCPtr(iObj));
    ITiltOffsetProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ITiltOffsetProxy(cPtr, false);
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static ITrackerCollimationErrorProxy getTrackerCollimationError(IInstrumentErrorProxy iObj) {
    global::System.IntPtr cPtr = TotalStationSsiProxyPINVOKE.IInstrumentErrorProxy_getTrackerCollimationError(IInstrumentErrorProxy.getCPtr(iObj));
    ITrackerCollimationErrorProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ITrackerCollimationErrorProxy(cPtr, false);
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static ITrunnionAxisErrorProxy getTrunnionAxisError(IInstrumentErrorProxy iObj) {
    global::System.IntPtr cPtr = TotalStationSsiProxyPINVOKE.IInstrumentErrorProxy_getTrunnionAxisError(IInstrumentErrorProxy.getCPtr(iObj));
    ITrunnionAxisErrorProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ITrunnionAxisErrorProxy(cPtr, false);
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The only public way to create one, and it is the only constructor path here that owns and
  /// later deletes the native object.
  /// </summary>
  public IInstrumentErrorProxy() : this(TotalStationSsiProxyPINVOKE.new_IInstrumentErrorProxy(), true) {
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
