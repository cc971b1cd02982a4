/*
 * Wraps a native correction-values interface that is also an ISsiInterfaceProxy. The constructor
 * gives the base class the pointer returned by the native upcast call and keeps the original
 * pointer for its own calls. getSsiCorrectionValues obtains this view from a generic interface
 * wrapper. getError returns the error object for one correction-value kind. Both return non-owning
 * wrappers, or null when the native side returns zero.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using System;
using System.Runtime.InteropServices;

public class ISsiCorrectionValuesProxy : ISsiInterfaceProxy {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// Two handles are kept: the base class gets the upcast pointer, while this class uses the
  /// original for its own native calls.
  /// </summary>
  internal ISsiCorrectionValuesProxy(global::System.IntPtr cPtr, bool cMemoryOwn) : base(TotalStationSsiProxyPINVOKE.ISsiCorrectionValuesProxy_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(ISsiCorrectionValuesProxy obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISsiCorrectionValuesProxy() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        // Clearing the flag before the delete stops a second Dispose from deleting the object
        // again.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TotalStationSsiProxyPINVOKE.delete_ISsiCorrectionValuesProxy(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      // The base cleanup runs last and still inside this object's lock.
      base.Dispose();
    }
  }

  public override bool Equals(object obj) {
    ISsiCorrectionValuesProxy other = obj as ISsiCorrectionValuesProxy;
    if (other == null)
      return false;
    return swigCPtr.Handle.ToInt64() == other.swigCPtr.Handle.ToInt64();
  }

  public override int GetHashCode() {
    return (int)swigCPtr.Handle.ToInt64();
  }

  public virtual IInstrumentErrorProxy getError(CorrectionValueTypeProxy correctionValueType) {
    // The enum value goes to native code as an int, so IT_TiltOffset is sent as 4.
    global::System.IntPtr cPtr = TotalStationSsiProxyPINVOKE.ISsiCorrectionValuesProxy_getError(swigCPtr, (int)correctionValueType);
    IInstrumentErrorProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new IInstrumentErrorProxy(cPtr, false);
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static, so callers holding only a generic interface wrapper can ask for this view; a null
  /// argument is sent as a zero handle.
  /// </summary>
  public static ISsiCorrectionValuesProxy getSsiCorrectionValues(ISsiInterfaceProxy iObj) {
    global::System.IntPtr cPtr = TotalStationSsiProxyPINVOKE.getSsiCorrectionValuesProxy(ISsiInterfaceProxy.getCPtr(iObj));
    ISsiCorrectionValuesProxy ret = (cPtr == global::System.IntPtr.Zero) ? null : new ISsiCorrectionValuesProxy(cPtr, false);
    if (TotalStationSsiProxyPINVOKE.SWIGPendingException.Pending) throw TotalStationSsiProxyPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
