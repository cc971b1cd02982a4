// The P/Invoke entry points of the instrument maker's native Brimeto.Ssi.CSWrapped.TotalStation library, declared from the
// SWIG proxies that call them. The library itself is the device SDK and is not part of this build.
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Declares native entry points by export name. Every call marshals straight into the native
/// library, which must be loadable at run time, or the first call fails with DllNotFoundException.
/// </summary>
internal class TotalStationSsiProxyPINVOKE {

  /// <summary>
  /// The errors the native total-station library reported, as held by NativeBindings; its
  /// callbacks are registered there.
  /// </summary>
  public class SWIGPendingException : global::TotalStationTargets.NativeBindings.PendingException {
    /// <summary>
    /// Pending and Retrieve only rename the inherited IsPending and TakePendingException, so either
    /// name reads the same stored error.
    /// </summary>
    public static bool Pending {
      get { return IsPending; }
    }

    public static Exception Retrieve() {
      return TakePendingException();
    }
  }

  /// <summary>
  /// Each HandleRef argument keeps its managed wrapper reachable until the native call returns, so
  /// the wrapper's finalizer cannot run during the call.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CorrectionValueTypeVector_getitem")]
  public static extern int CorrectionValueTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CorrectionValueTypeVector_size")]
  public static extern uint CorrectionValueTypeVector_size(HandleRef jarg1);

  /// <summary>
  /// The IInstrumentErrorProxy getters each take the error object and return a raw pointer for one
  /// error kind, which the caller must wrap before use.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="IInstrumentErrorProxy_getGreenHighPowerLaserCollimationError")]
  public static extern IntPtr IInstrumentErrorProxy_getGreenHighPowerLaserCollimationError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="IInstrumentErrorProxy_getICollimationError")]
  public static extern IntPtr IInstrumentErrorProxy_getICollimationError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="IInstrumentErrorProxy_getOpticalCollimationError")]
  public static extern IntPtr IInstrumentErrorProxy_getOpticalCollimationError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="IInstrumentErrorProxy_getTiltOffset")]
  public static extern IntPtr IInstrumentErrorProxy_getTiltOffset(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="IInstrumentErrorProxy_getTrackerCollimationError")]
  public static extern IntPtr IInstrumentErrorProxy_getTrackerCollimationError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="IInstrumentErrorProxy_getTrunnionAxisError")]
  public static extern IntPtr IInstrumentErrorProxy_getTrunnionAxisError(HandleRef jarg1);

  /// <summary>
  /// Takes a bare IntPtr rather than a HandleRef, so the caller must keep the owning wrapper alive
  /// itself for the duration of the call.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ISsiCorrectionValuesProxy_SWIGUpcast")]
  public static extern IntPtr ISsiCorrectionValuesProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The second argument is the correction value type passed as an int. The result is a raw pointer
  /// that the caller wraps.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ISsiCorrectionValuesProxy_getError")]
  public static extern IntPtr ISsiCorrectionValuesProxy_getError(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The delete_ entries take the object to release. The new_ entries return a fresh native
  /// pointer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_CorrectionValueTypeVector")]
  public static extern void delete_CorrectionValueTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_IInstrumentError")]
  public static extern void delete_IInstrumentError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ISsiCorrectionValuesProxy")]
  public static extern void delete_ISsiCorrectionValuesProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="getSsiCorrectionValuesProxy")]
  public static extern IntPtr getSsiCorrectionValuesProxy(HandleRef jarg1);

  /// <summary>
  /// Takes no arguments and returns a raw native pointer, with no managed wrapper or ownership flag
  /// attached yet.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_CorrectionValueTypeVector__SWIG_0")]
  public static extern IntPtr new_CorrectionValueTypeVector__SWIG_0();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_IInstrumentErrorProxy")]
  public static extern IntPtr new_IInstrumentErrorProxy();
}
}
