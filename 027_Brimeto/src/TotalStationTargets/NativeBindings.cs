/*
 * Declares the P/Invoke entry points into the native total-station library and the machinery that
 * turns native errors into .NET exceptions. The static constructor brings up three helpers whose
 * own static constructors register managed callbacks with that library. When native code hits an
 * error it calls one of those callbacks, which builds a matching exception and parks it in
 * PendingException for the current thread. The wrapper that made the native call then checks
 * IsPending and throws it. A string callback is registered the same way for passing strings out of
 * native code.
 */
namespace TotalStationTargets;

using System;
using System.Runtime.InteropServices;

internal partial class NativeBindings {

  protected static ExceptionHelper ExceptionCallbacks;
  protected static StringHelper StringCallbacks;
  private static MeasurementExceptionHelper MeasurementCallbacks;

  /// <summary>
  /// Creating these instances forces each helper's static constructor to run, and those
  /// constructors register the callbacks. Since this constructor runs before any NativeBindings
  /// member is used, native errors can be reported from the very first call.
  /// </summary>
  static NativeBindings() {
    ExceptionCallbacks = new ExceptionHelper();
    StringCallbacks = new StringHelper();
    MeasurementCallbacks = new MeasurementExceptionHelper();
  }

  /// <summary>
  /// Sequential layout keeps the pointer before the size, matching a native struct that declares
  /// the same two fields in that order.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct NativeArray {
    public nint ArrayPointer;
    public uint ArraySize;

    public NativeArray(nint in_array, uint in_size) {
      ArrayPointer = in_array;
      ArraySize = in_size;
    }
  }

  private class MeasurementExceptionHelper {
    /// <summary>
    /// Static fields keep the registered delegates reachable for the life of the process. Native
    /// code holds function pointers to them, and a collected delegate would leave those pointers
    /// dangling.
    /// </summary>
    private static InvalidMeasurementCallback invalidMeasurementDelegate;
    private static InvalidTrackingCallback invalidTrackingDelegate;
    private static object syncObject;

    // Type for Ssi Exception callbacks with cause
    public delegate void InvalidMeasurementCallback(bool isTiltOutOfRange, bool isStdDevNotReached, bool isWrongTargetDistance, bool multipleReflectiveObjectsDetected);
    public delegate void InvalidTrackingCallback(bool isTiltOutOfRange, bool isWrongTargetDistance, bool isTargetLostOnMeasurement, bool multipleReflectiveObjectsDetected);

    /// <summary>
    /// The callback receives only the four flags, so the exception is built with a null observation
    /// container. Unlike the ExceptionHelper callbacks, it does not take an earlier pending
    /// exception first, so if one is still set on this thread, SetPendingException throws from
    /// inside the callback.
    /// </summary>
    static private void SetPendingInvalidMeasurementError(bool isTiltOutOfRange, bool isStdDevNotReached, bool isWrongTargetDistance, bool multipleReflectiveObjectsDetected) {
      PendingException.SetPendingException(new Brimeto.Ssi.Interfaces.TotalStation.Observations.InvalidMeasurementException((Brimeto.Ssi.Interfaces.TotalStation.Observations.IObservationContainer)null, isTiltOutOfRange, isStdDevNotReached, isWrongTargetDistance, multipleReflectiveObjectsDetected));
    }
    /// <summary>
    /// Tracking errors follow the same pattern, but the flag order differs: the target-lost flag is
    /// third, and there is no standard-deviation flag.
    /// </summary>
    static private void SetPendingInvalidTrackingObservationsError(bool isTiltOutOfRange, bool isWrongTargetDistance, bool isTargetLostOnMeasurement, bool multipleReflectiveObjectsDetected) {
      PendingException.SetPendingException(new Brimeto.Ssi.Interfaces.TotalStation.Observations.InvalidTrackingObservationsException((Brimeto.Ssi.Interfaces.TotalStation.Observations.IObservationContainer)null, isTiltOutOfRange, isWrongTargetDistance, isTargetLostOnMeasurement, multipleReflectiveObjectsDetected));
    }

    [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="SsiInvalidMeasurementExceptionRegisterCallback")]
    public static extern void SsiInvalidMeasurementExceptionRegisterCallback(InvalidMeasurementCallback ssiCallback);

    [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="SsiInvalidTrackingObservationsExceptionRegisterCallback")]
    public static extern void SsiInvalidTrackingObservationsExceptionRegisterCallback(InvalidTrackingCallback ssiCallback);

    [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="SetModuleTypeIdentifier_BrimetoSsiTotalStation")]
    public static extern void SetModuleTypeIdentifier_BrimetoSsiTotalStation(int Identifier);

    /// <summary>
    /// The delegates are stored in the static fields before registration, so they are already
    /// rooted when native code first receives them.
    /// </summary>
    static MeasurementExceptionHelper() {
      invalidMeasurementDelegate = new InvalidMeasurementCallback(SetPendingInvalidMeasurementError);
      invalidTrackingDelegate = new InvalidTrackingCallback(SetPendingInvalidTrackingObservationsError);

      SsiInvalidMeasurementExceptionRegisterCallback(invalidMeasurementDelegate);
      SsiInvalidTrackingObservationsExceptionRegisterCallback(invalidTrackingDelegate);
    }
  }

  /// <summary>
  /// Maps each general native error category to a .NET exception type, with one callback per
  /// category.
  /// </summary>
  protected class ExceptionHelper {

    private static ExceptionCallback applicationDelegate;
    private static ExceptionCallback arithmeticDelegate;
    private static ExceptionCallback divideByZeroDelegate;
    private static ExceptionCallback indexOutOfRangeDelegate;
    private static ExceptionCallback invalidCastDelegate;
    private static ExceptionCallback invalidOperationDelegate;
    private static ExceptionCallback ioDelegate;
    private static ExceptionCallback nullReferenceDelegate;
    private static ExceptionCallback outOfMemoryDelegate;
    private static ExceptionCallback overflowDelegate;
    private static ExceptionCallback systemExceptionDelegate;
    private static ArgumentExceptionCallback argumentDelegate;
    private static ArgumentExceptionCallback argumentNullDelegate;
    private static ArgumentExceptionCallback argumentOutOfRangeDelegate;

    /// <summary>
    /// Each of these SetPending methods takes the exception already pending on this thread, or
    /// null, and nests it as InnerException. A second native error during the same call therefore
    /// chains onto the first instead of tripping the duplicate check in SetPendingException.
    /// </summary>
    static private void SetPendingApplicationException(string message) {
      PendingException.SetPendingException(new System.ApplicationException(message, PendingException.TakePendingException()));
    }

    static private void SetPendingArithmeticException(string message) {
      PendingException.SetPendingException(new System.ArithmeticException(message, PendingException.TakePendingException()));
    }

    static private void SetPendingDivideByZeroException(string message) {
      PendingException.SetPendingException(new System.DivideByZeroException(message, PendingException.TakePendingException()));
    }

    static private void SetPendingIndexOutOfRangeException(string message) {
      PendingException.SetPendingException(new System.IndexOutOfRangeException(message, PendingException.TakePendingException()));
    }

    static private void SetPendingInvalidCastException(string message) {
      PendingException.SetPendingException(new System.InvalidCastException(message, PendingException.TakePendingException()));
    }

    static private void SetPendingInvalidOperationException(string message) {
      PendingException.SetPendingException(new System.InvalidOperationException(message, PendingException.TakePendingException()));
    }

    static private void SetPendingIOException(string message) {
      PendingException.SetPendingException(new System.IO.IOException(message, PendingException.TakePendingException()));
    }

    static private void SetPendingNullReferenceException(string message) {
      PendingException.SetPendingException(new System.NullReferenceException(message, PendingException.TakePendingException()));
    }

    static private void SetPendingOutOfMemoryException(string message) {
      PendingException.SetPendingException(new System.OutOfMemoryException(message, PendingException.TakePendingException()));
    }

    static private void SetPendingOverflowException(string message) {
      PendingException.SetPendingException(new System.OverflowException(message, PendingException.TakePendingException()));
    }

    static private void SetPendingSystemException(string message) {
      PendingException.SetPendingException(new System.SystemException(message, PendingException.TakePendingException()));
    }

    static private void SetPendingArgumentException(string message, string paramName) {
      PendingException.SetPendingException(new System.ArgumentException(message, paramName, PendingException.TakePendingException()));
    }

    /// <summary>
    /// The ArgumentNullException and ArgumentOutOfRangeException constructors used here take a
    /// parameter name but no inner exception, so the earlier message is appended to the text
    /// instead. For example, message "bad" with pending "x" becomes "bad Inner Exception: x".
    /// </summary>
    static private void SetPendingArgumentNullException(string message, string paramName) {
      Exception e = PendingException.TakePendingException();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      PendingException.SetPendingException(new System.ArgumentNullException(paramName, message));
    }

    static private void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = PendingException.TakePendingException();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      PendingException.SetPendingException(new System.ArgumentOutOfRangeException(paramName, message));
    }


    public delegate void ExceptionCallback(string message);
    public delegate void ArgumentExceptionCallback(string message, string paramName);

    /// <summary>
    /// Native code receives the eleven general callbacks by position, so the parameter order here
    /// must match the native declaration.
    /// </summary>
    [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="SWIGRegisterExceptionCallbacks_BrimetoSsiTotalStation")]
    public static extern void SWIGRegisterExceptionCallbacks_BrimetoSsiTotalStation(ExceptionCallback applicationDelegate, 
      ExceptionCallback arithmeticDelegate, ExceptionCallback divideByZeroDelegate, 
      ExceptionCallback indexOutOfRangeDelegate, ExceptionCallback invalidCastDelegate, 
      ExceptionCallback invalidOperationDelegate, ExceptionCallback ioDelegate, 
      ExceptionCallback nullReferenceDelegate, ExceptionCallback outOfMemoryDelegate, 
      ExceptionCallback overflowDelegate, ExceptionCallback systemExceptionDelegate);

    [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_BrimetoSsiTotalStation")]
    public static extern void SWIGRegisterExceptionArgumentCallbacks_BrimetoSsiTotalStation(ArgumentExceptionCallback argumentDelegate, 
      ArgumentExceptionCallback argumentNullDelegate, ArgumentExceptionCallback argumentOutOfRangeDelegate);

    static ExceptionHelper() {
      applicationDelegate = new ExceptionCallback(SetPendingApplicationException);
      arithmeticDelegate = new ExceptionCallback(SetPendingArithmeticException);
      divideByZeroDelegate = new ExceptionCallback(SetPendingDivideByZeroException);
      indexOutOfRangeDelegate = new ExceptionCallback(SetPendingIndexOutOfRangeException);
      invalidCastDelegate = new ExceptionCallback(SetPendingInvalidCastException);
      invalidOperationDelegate = new ExceptionCallback(SetPendingInvalidOperationException);
      ioDelegate = new ExceptionCallback(SetPendingIOException);
      nullReferenceDelegate = new ExceptionCallback(SetPendingNullReferenceException);
      outOfMemoryDelegate = new ExceptionCallback(SetPendingOutOfMemoryException);
      overflowDelegate = new ExceptionCallback(SetPendingOverflowException);
      systemExceptionDelegate = new ExceptionCallback(SetPendingSystemException);
      argumentDelegate = new ArgumentExceptionCallback(SetPendingArgumentException);
      argumentNullDelegate = new ArgumentExceptionCallback(SetPendingArgumentNullException);
      argumentOutOfRangeDelegate = new ArgumentExceptionCallback(SetPendingArgumentOutOfRangeException);

      // Named arguments bind each delegate to its parameter by name, so reordering this list
      // cannot send an error to the wrong exception type.
      SWIGRegisterExceptionCallbacks_BrimetoSsiTotalStation(
        applicationDelegate: applicationDelegate, 
        arithmeticDelegate: arithmeticDelegate, 
        divideByZeroDelegate: divideByZeroDelegate, 
        indexOutOfRangeDelegate: indexOutOfRangeDelegate, 
        invalidCastDelegate: invalidCastDelegate,
        invalidOperationDelegate: invalidOperationDelegate, 
        ioDelegate: ioDelegate, 
        nullReferenceDelegate: nullReferenceDelegate, 
        outOfMemoryDelegate: outOfMemoryDelegate, 
        overflowDelegate: overflowDelegate,
        systemExceptionDelegate: systemExceptionDelegate);

      // Argument errors use a separate registration because their callbacks also receive the
      // parameter name.
      SWIGRegisterExceptionArgumentCallbacks_BrimetoSsiTotalStation(
        argumentDelegate: argumentDelegate,
        argumentNullDelegate: argumentNullDelegate, 
        argumentOutOfRangeDelegate: argumentOutOfRangeDelegate);
    }
  }

  public class PendingException {
    /// <summary>
    /// ThreadStatic gives every thread its own slot, so an error raised during one thread's native
    /// call is thrown only on that thread.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException;
    /// <summary>
    /// This counter is shared by all threads and changed only under a lock on
    /// typeof(NativeBindings). It counts pending exceptions across every thread, not just this one.
    /// </summary>
    private static int numExceptionsPending;

    public static bool IsPending {
      get {
        bool pending = false;
        // Both conditions must hold: if the count is 1 because another thread has an exception
        // waiting, but this thread's slot is null, the result is false.
        if (numExceptionsPending > 0)
          if (pendingException != null)
            pending = true;
        return pending;
      }
    }

    /// <summary>
    /// A still-occupied slot means an earlier exception was set but never taken. In that case the
    /// new exception becomes the inner exception of the FATAL error and is not stored.
    /// </summary>
    public static void SetPendingException(Exception e) {
      if (pendingException != null)
        throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      pendingException = e;
      lock(typeof(NativeBindings)) {
        numExceptionsPending++;
      }
    }

    /// <summary>
    /// Returns null when nothing is pending on this thread; otherwise it clears the slot and
    /// decrements the count, keeping the count matched to the set calls.
    /// </summary>
    public static Exception TakePendingException() {
      Exception e = null;
      if (numExceptionsPending > 0) {
        if (pendingException != null) {
          e = pendingException;
          pendingException = null;
          lock(typeof(NativeBindings)) {
            numExceptionsPending--;
          }
        }
      }
      return e;
    }
  }

  protected class StringHelper {

    public delegate string StringCallback(string message);
    private static StringCallback stringDelegate;

    [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="SWIGRegisterStringCallback_BrimetoSsiTotalStation")]
    public static extern void SWIGRegisterStringCallback_BrimetoSsiTotalStation(StringCallback stringDelegate);
    /// <summary>
    /// The marshaller has already converted the native string argument into a managed string, so
    /// returning it unchanged is the whole conversion.
    /// </summary>
    static private string CreateString(string cString) {
      return cString;
    }

    /// <summary>
    /// The static field keeps the delegate rooted for as long as native code may call it.
    /// </summary>
    static StringHelper() {
      stringDelegate = new StringCallback(CreateString);
      SWIGRegisterStringCallback_BrimetoSsiTotalStation(stringDelegate);
    }
  }

  /// <summary>
  /// HandleRef keeps the managed wrapper reachable until the native call returns, so its finalizer
  /// cannot free the object mid-call.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltCompensatorProxy_setEnabled")]
  public static extern void CSharp_ISsiTiltCompensatorProxy_setEnabled(HandleRef jarg1, bool jarg2);
}
