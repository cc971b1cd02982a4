// The P/Invoke entry points of the instrument maker's native Brimeto.Ssi.CSWrapped.Scanner library, declared from the
// SWIG proxies that call them. The library itself is the device SDK and is not part of this build.
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Declares each native function the scanner proxies call as one static extern, all bound to the
/// same native library by an explicit EntryPoint. Being internal, it is reachable only from this
/// assembly. The proxies hold the pointers, call these methods, then consult NativeExceptionState.
/// Wrapped objects cross as HandleRef, which keeps the owning proxy reachable until the call
/// returns, so its finalizer cannot delete the native object in the middle of a call.
/// </summary>
internal class ScannerInterop {

  /// <summary>
  /// Holds the error the native library reported on this thread until the proxy that made the
  /// call throws it.
  /// </summary>
  public class NativeExceptionState {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an error left by a call on one thread is
    /// never seen or cleared by a proxy running on another. Such a field must not have an
    /// initializer, because it would run only on the first thread; here it starts null on every
    /// thread.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException;

    /// <summary>
    /// True whenever an exception is parked. The proxies test this after every native call, and a
    /// false result lets the return value through untouched.
    /// </summary>
    public static bool Pending {
      get { return pendingException != null; }
    }

    /// <summary>
    /// Reads and clears in one step, so a given error is thrown once and the next call on this
    /// thread starts with nothing pending. With nothing pending it returns null, which is why the
    /// proxies test Pending first.
    /// </summary>
    public static Exception Retrieve() {
      Exception e = pendingException;
      pendingException = null;
      return e;
    }
  }

  /// <summary>
  /// The SmartPtrUpcast functions take a raw IntPtr rather than a HandleRef because, as the
  /// resolution proxies show, constructors call them before the wrapper's own handle exists. Their
  /// result is the pointer handed to the base constructor.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="Cartesian3DPointAndLuminanceProxy_SWIGSmartPtrUpcast")]
  public static extern IntPtr Cartesian3DPointAndLuminanceProxy_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="Cartesian3DPointLuminanceRgbProxy_SWIGSmartPtrUpcast")]
  public static extern IntPtr Cartesian3DPointLuminanceRgbProxy_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// These functions release a native object. As the resolution proxies show, Dispose clears its
  /// ownership flag before calling a delete, so a single wrapper reaches its delete at most once.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="DeleteIScanProgressListener")]
  public static extern void DeleteIScanProgressListener(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="DeleteIScanResolution")]
  public static extern void DeleteIScanResolution(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="DeleteIScanStateListener")]
  public static extern void DeleteIScanStateListener(HandleRef jarg1);

  /// <summary>
  /// Vector accessors come in pairs: size returns a uint count and getitem takes an int index. A
  /// caller looping up to size must convert between them, and a count above int.MaxValue could not
  /// be indexed. Items here come back as int.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="FrameTypeVectorScanner_getitem")]
  public static extern int FrameTypeVectorScanner_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="FrameTypeVectorScanner_size")]
  public static extern uint FrameTypeVectorScanner_size(HandleRef jarg1);

  /// <summary>
  /// Unlike the enum vectors, this getitem returns an IntPtr, so each item is a native object the
  /// caller has to wrap rather than a plain value.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="I3DPointVectorSCANNER_getitem")]
  public static extern IntPtr I3DPointVectorSCANNER_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="I3DPointVectorSCANNER_size")]
  public static extern uint I3DPointVectorSCANNER_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionAngularProxy_SWIGSmartPtrUpcast")]
  public static extern IntPtr IResolutionAngularProxy_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The angular interval and its bounds come back as IntPtr, not as the double the spatial getters
  /// return, so each is a native object. setIntervalInRadian takes such an object back as a
  /// HandleRef.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionAngularProxy_getIntervalInRadian")]
  public static extern IntPtr IResolutionAngularProxy_getIntervalInRadian(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionAngularProxy_getResolutionMax")]
  public static extern IntPtr IResolutionAngularProxy_getResolutionMax(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionAngularProxy_getResolutionMin")]
  public static extern IntPtr IResolutionAngularProxy_getResolutionMin(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionAngularProxy_setIntervalInRadian")]
  public static extern void IResolutionAngularProxy_setIntervalInRadian(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionPresetProxy_SWIGSmartPtrUpcast")]
  public static extern IntPtr IResolutionPresetProxy_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Enum values cross as int in both directions. IResolutionPresetProxy casts them to and from
  /// PresetTypeProxy, and an int with no matching member still casts without error.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionPresetProxy_getPresetType")]
  public static extern int IResolutionPresetProxy_getPresetType(HandleRef jarg1);

  /// <summary>
  /// Returns a pointer to a native list, or zero. The preset proxy turns zero into null and
  /// otherwise wraps the pointer as owned.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionPresetProxy_listSupportedPresetTypes")]
  public static extern IntPtr IResolutionPresetProxy_listSupportedPresetTypes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionPresetProxy_setPresetType")]
  public static extern void IResolutionPresetProxy_setPresetType(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpatialProxy_SWIGSmartPtrUpcast")]
  public static extern IntPtr IResolutionSpatialProxy_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// A C# double maps directly to a native double, so the spatial and speed values pass by value
  /// with no conversion or allocation.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpatialProxy_getIntervalInMeter")]
  public static extern double IResolutionSpatialProxy_getIntervalInMeter(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpatialProxy_getResolutionMax")]
  public static extern double IResolutionSpatialProxy_getResolutionMax(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpatialProxy_getResolutionMin")]
  public static extern double IResolutionSpatialProxy_getResolutionMin(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpatialProxy_setIntervalInMeter")]
  public static extern void IResolutionSpatialProxy_setIntervalInMeter(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpeedProxy_SWIGSmartPtrUpcast")]
  public static extern IntPtr IResolutionSpeedProxy_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpeedProxy_getFrequency")]
  public static extern double IResolutionSpeedProxy_getFrequency(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpeedProxy_getFrequencyMax")]
  public static extern double IResolutionSpeedProxy_getFrequencyMax(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpeedProxy_getFrequencyMin")]
  public static extern double IResolutionSpeedProxy_getFrequencyMin(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpeedProxy_getVerticalSpeed")]
  public static extern double IResolutionSpeedProxy_getVerticalSpeed(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpeedProxy_getVerticalSpeedMax")]
  public static extern double IResolutionSpeedProxy_getVerticalSpeedMax(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpeedProxy_getVerticalSpeedMin")]
  public static extern double IResolutionSpeedProxy_getVerticalSpeedMin(HandleRef jarg1);

  /// <summary>
  /// Setters return nothing, so a failure can only show up through NativeExceptionState, which the
  /// proxy checks right after the call.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpeedProxy_setFrequency")]
  public static extern void IResolutionSpeedProxy_setFrequency(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionSpeedProxy_setVerticalSpeed")]
  public static extern void IResolutionSpeedProxy_setVerticalSpeed(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionTimeBasedProxy_SWIGSmartPtrUpcast")]
  public static extern IntPtr IResolutionTimeBasedProxy_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The time-based values are marshalled as 32-bit ints, both as returns and as the setter
  /// argument.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionTimeBasedProxy_getTimeLimit")]
  public static extern int IResolutionTimeBasedProxy_getTimeLimit(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionTimeBasedProxy_getTimeLimitMax")]
  public static extern int IResolutionTimeBasedProxy_getTimeLimitMax(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionTimeBasedProxy_getTimeLimitMin")]
  public static extern int IResolutionTimeBasedProxy_getTimeLimitMin(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IResolutionTimeBasedProxy_setTimeLimit")]
  public static extern void IResolutionTimeBasedProxy_setTimeLimit(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Hands a managed delegate to native code so the native listener can call back into C#. The
  /// marshaller gives native code a function pointer that stays valid only while the delegate
  /// object is alive, so the caller must keep a reference to it for as long as native code may call
  /// it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanDataListenerProxy_director_connect")]
  public static extern void IScanDataListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanDataListenerProxy.ScanDataUpdateDelegate jarg2);

  /// <summary>
  /// Invokes onScanDataUpdate on the native listener with an update object, passing both as
  /// HandleRef.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanDataListenerProxy_onScanDataUpdate")]
  public static extern void IScanDataListenerProxy_onScanDataUpdate(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Point counts arrive as int, while the time estimate is an IntPtr to a native object the caller
  /// wraps.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanEstimateProxy_getPointsNumberPredicted")]
  public static extern int IScanEstimateProxy_getPointsNumberPredicted(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanEstimateProxy_getPointsNumberRemaining")]
  public static extern int IScanEstimateProxy_getPointsNumberRemaining(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanEstimateProxy_getPointsNumberScanned")]
  public static extern int IScanEstimateProxy_getPointsNumberScanned(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanEstimateProxy_getTimeEstimate")]
  public static extern IntPtr IScanEstimateProxy_getTimeEstimate(HandleRef jarg1);

  /// <summary>
  /// The create functions take the frame or resolution type as an int and return a raw pointer,
  /// leaving ownership to whoever wraps it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_createScanFrame")]
  public static extern IntPtr IScanParameterProxy_createScanFrame(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_createScanResolution")]
  public static extern IntPtr IScanParameterProxy_createScanResolution(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_estimateScan")]
  public static extern IntPtr IScanParameterProxy_estimateScan(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_getDefaultFrame")]
  public static extern IntPtr IScanParameterProxy_getDefaultFrame(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_getDefaultResolution")]
  public static extern IntPtr IScanParameterProxy_getDefaultResolution(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_getFrame")]
  public static extern IntPtr IScanParameterProxy_getFrame(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_getPointFormatType")]
  public static extern int IScanParameterProxy_getPointFormatType(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_getResolution")]
  public static extern IntPtr IScanParameterProxy_getResolution(HandleRef jarg1);

  /// <summary>
  /// With no CharSet given, the string is marshalled as ANSI. For a returned string the marshaller
  /// copies the characters and then frees the native buffer as if it came from CoTaskMemAlloc. A
  /// null native pointer comes back as a null string.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_getScanFilePath")]
  public static extern string IScanParameterProxy_getScanFilePath(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_listAllFrameTypes")]
  public static extern IntPtr IScanParameterProxy_listAllFrameTypes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_listAllPointFormatTypes")]
  public static extern IntPtr IScanParameterProxy_listAllPointFormatTypes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_listAllScanResolutionTypes")]
  public static extern IntPtr IScanParameterProxy_listAllScanResolutionTypes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_setFrame")]
  public static extern void IScanParameterProxy_setFrame(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_setPointFormatType")]
  public static extern void IScanParameterProxy_setPointFormatType(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_setResolution")]
  public static extern void IScanParameterProxy_setResolution(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The path goes out as a temporary ANSI copy that lives only for the duration of the call, so
  /// native code that keeps it must copy it. A null string arrives as a null pointer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanParameterProxy_setScanFilePath")]
  public static extern void IScanParameterProxy_setScanFilePath(HandleRef jarg1, string jarg2);

  /// <summary>
  /// Same callback hookup as the data listener under a different naming pattern. The same delegate
  /// lifetime rule applies to the IScanProgressListenerProxy delegate type.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanProgressListenerDirectorConnect")]
  public static extern void IScanProgressListenerDirectorConnect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanProgressListenerProxy.SwigDelegateIScanProgressListenerProxy_0 jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanProgressListenerOnScanProgress")]
  public static extern void IScanProgressListenerOnScanProgress(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanResolutionClone")]
  public static extern IntPtr IScanResolutionClone(HandleRef jarg1);

  /// <summary>
  /// Each accessor returns a raw IntPtr rather than a wrapper, so the caller chooses the proxy type
  /// and whether it owns the result. A zero pointer has to be checked before wrapping, as
  /// listSupportedPresetTypes does.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanResolutionGetResolutionAngular")]
  public static extern IntPtr IScanResolutionGetResolutionAngular(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanResolutionGetResolutionPreset")]
  public static extern IntPtr IScanResolutionGetResolutionPreset(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanResolutionGetResolutionSpatial")]
  public static extern IntPtr IScanResolutionGetResolutionSpatial(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanResolutionGetResolutionSpeed")]
  public static extern IntPtr IScanResolutionGetResolutionSpeed(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanResolutionGetResolutionTimeBased")]
  public static extern IntPtr IScanResolutionGetResolutionTimeBased(HandleRef jarg1);

  /// <summary>
  /// The resolution type comes back as an int, like every enum value in this class.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanResolutionGetResolutionType")]
  public static extern int IScanResolutionGetResolutionType(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanStateListenerDirectorConnect")]
  public static extern void IScanStateListenerDirectorConnect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanStateListenerProxy.SwigDelegateIScanStateListenerProxy_0 jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="IScanStateListenerOnScanStateChange")]
  public static extern void IScanStateListenerOnScanStateChange(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Listeners go in as HandleRef, which keeps the listener proxy alive only for the add or remove
  /// call itself, not after it returns.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_addScanDataListener")]
  public static extern void ISsiScannerProxy_addScanDataListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_addScanProgressListener")]
  public static extern void ISsiScannerProxy_addScanProgressListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_addScanStateListener")]
  public static extern void ISsiScannerProxy_addScanStateListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_createScanParameter")]
  public static extern IntPtr ISsiScannerProxy_createScanParameter(HandleRef jarg1);

  /// <summary>
  /// The scanning state comes back as an int for the managed side to cast to its enum.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_getScanningState")]
  public static extern int ISsiScannerProxy_getScanningState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_getSsiScanner")]
  public static extern IntPtr ISsiScannerProxy_getSsiScanner(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_removeScanDataListener")]
  public static extern void ISsiScannerProxy_removeScanDataListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_removeScanProgressListener")]
  public static extern void ISsiScannerProxy_removeScanProgressListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_removeScanStateListener")]
  public static extern void ISsiScannerProxy_removeScanStateListener(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The scan control calls take only the scanner handle, except startScan, which also takes a
  /// second handle. All return void, so failures surface only through NativeExceptionState.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_resumeScan")]
  public static extern void ISsiScannerProxy_resumeScan(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_startScan")]
  public static extern void ISsiScannerProxy_startScan(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_stopScan")]
  public static extern void ISsiScannerProxy_stopScan(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ISsiScannerProxy_suspendScan")]
  public static extern void ISsiScannerProxy_suspendScan(HandleRef jarg1);

  /// <summary>
  /// These constructors allocate a native object and return its pointer as IntPtr; the managed side
  /// decides who owns it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="NewIScanProgressListener")]
  public static extern IntPtr NewIScanProgressListener();

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="NewIScanStateListener")]
  public static extern IntPtr NewIScanStateListener();

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="PointFormatTypeVector_getitem")]
  public static extern int PointFormatTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="PointFormatTypeVector_size")]
  public static extern uint PointFormatTypeVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="PresetTypeVector_getitem")]
  public static extern int PresetTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="PresetTypeVector_size")]
  public static extern uint PresetTypeVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ResolutionTypeVector_getitem")]
  public static extern int ResolutionTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ResolutionTypeVector_size")]
  public static extern uint ResolutionTypeVector_size(HandleRef jarg1);

  /// <summary>
  /// This upcast follows a different naming pattern but, like the others, takes a raw IntPtr
  /// because it runs before a handle exists.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="SWIGISsiScannerProxyUpcast")]
  public static extern IntPtr SWIGISsiScannerProxyUpcast(IntPtr jarg1);

  /// <summary>
  /// These read one data update: the point format as an int and the point set as a pointer to a
  /// native object.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ScanDataUpdateProxy_getPointFormatType")]
  public static extern int ScanDataUpdateProxy_getPointFormatType(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ScanDataUpdateProxy_getPointSet")]
  public static extern IntPtr ScanDataUpdateProxy_getPointSet(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ScanProgressUpdateProxy_getEstimate")]
  public static extern IntPtr ScanProgressUpdateProxy_getEstimate(HandleRef jarg1);

  /// <summary>
  /// The percentage is a double passed by value; nothing on this side limits it to a range.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ScanProgressUpdateProxy_getPercentageDone")]
  public static extern double ScanProgressUpdateProxy_getPercentageDone(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="ScanStateUpdateProxy_getScanState")]
  public static extern int ScanStateUpdateProxy_getScanState(HandleRef jarg1);

  /// <summary>
  /// Each delete takes a HandleRef, so the wrapper being disposed remains reachable until the
  /// native release returns.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_Cartesian3DPointAndLuminanceProxy")]
  public static extern void delete_Cartesian3DPointAndLuminanceProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_Cartesian3DPointLuminanceRgbProxy")]
  public static extern void delete_Cartesian3DPointLuminanceRgbProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_FrameTypeVectorScanner")]
  public static extern void delete_FrameTypeVectorScanner(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_I3DPointVectorSCANNER")]
  public static extern void delete_I3DPointVectorSCANNER(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_IResolutionAngularProxy")]
  public static extern void delete_IResolutionAngularProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_IResolutionPresetProxy")]
  public static extern void delete_IResolutionPresetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_IResolutionSpatialProxy")]
  public static extern void delete_IResolutionSpatialProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_IResolutionSpeedProxy")]
  public static extern void delete_IResolutionSpeedProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_IResolutionTimeBasedProxy")]
  public static extern void delete_IResolutionTimeBasedProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_IScanDataListenerProxy")]
  public static extern void delete_IScanDataListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_IScanEstimateProxy")]
  public static extern void delete_IScanEstimateProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_IScanParameterProxy")]
  public static extern void delete_IScanParameterProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_ISsiScannerProxy")]
  public static extern void delete_ISsiScannerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_PointFormatTypeVector")]
  public static extern void delete_PointFormatTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_PresetTypeVector")]
  public static extern void delete_PresetTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_ResolutionTypeVector")]
  public static extern void delete_ResolutionTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_ScanDataUpdateProxy")]
  public static extern void delete_ScanDataUpdateProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_ScanProgressUpdateProxy")]
  public static extern void delete_ScanProgressUpdateProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_ScanStateUpdateProxy")]
  public static extern void delete_ScanStateUpdateProxy(HandleRef jarg1);

  /// <summary>
  /// Doubles and bytes are passed by value. A C# byte is unsigned, so each byte argument covers 0
  /// to 255.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_Cartesian3DPointAndLuminanceProxy__SWIG_0")]
  public static extern IntPtr new_Cartesian3DPointAndLuminanceProxy__SWIG_0(double jarg1, double jarg2, double jarg3, byte jarg4);

  /// <summary>
  /// The __SWIG_0 and __SWIG_1 suffixes mark two native overloads of one constructor. One takes
  /// three further bytes by value; the other takes a HandleRef to an existing native object in
  /// their place.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_Cartesian3DPointLuminanceRgbProxy__SWIG_0")]
  public static extern IntPtr new_Cartesian3DPointLuminanceRgbProxy__SWIG_0(double jarg1, double jarg2, double jarg3, byte jarg4, byte jarg5, byte jarg6, byte jarg7);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_Cartesian3DPointLuminanceRgbProxy__SWIG_1")]
  public static extern IntPtr new_Cartesian3DPointLuminanceRgbProxy__SWIG_1(double jarg1, double jarg2, double jarg3, byte jarg4, HandleRef jarg5);

  /// <summary>
  /// The container constructors take no arguments and return a pointer that the caller must wrap,
  /// and later delete through the matching delete function.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_FrameTypeVectorScanner")]
  public static extern IntPtr new_FrameTypeVectorScanner();

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_I3DPointVectorSCANNER")]
  public static extern IntPtr new_I3DPointVectorSCANNER();

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_IScanDataListenerProxy")]
  public static extern IntPtr new_IScanDataListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_PointFormatTypeVector")]
  public static extern IntPtr new_PointFormatTypeVector();

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_PresetTypeVector")]
  public static extern IntPtr new_PresetTypeVector();

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_ResolutionTypeVector")]
  public static extern IntPtr new_ResolutionTypeVector();

  /// <summary>
  /// The update constructors build a native update from an existing object, passed as HandleRef,
  /// plus a value: an int for data updates and a double for progress.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_ScanDataUpdateProxy")]
  public static extern IntPtr new_ScanDataUpdateProxy(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_ScanProgressUpdateProxy")]
  public static extern IntPtr new_ScanProgressUpdateProxy(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The state update takes only the state, as an int, and returns the new object's pointer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_ScanStateUpdateProxy")]
  public static extern IntPtr new_ScanStateUpdateProxy(int jarg1);
}
}
