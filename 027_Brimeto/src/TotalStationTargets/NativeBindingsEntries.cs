// The P/Invoke entry points of the instrument maker's native Brimeto.Ssi.CSWrapped.TotalStation library, declared from the
// SWIG proxies that call them. The library itself is the device SDK and is not part of this build.
namespace TotalStationTargets {

using System;
using System.Runtime.InteropServices;

internal partial class NativeBindings {

  /// <summary>
  /// Every declaration here names the library without a path or extension. The runtime therefore
  /// resolves the platform's own file name, a .dll on Windows or a lib-prefixed .so or .dylib
  /// elsewhere, and loads it on the first call of any entry. A missing library raises
  /// DllNotFoundException at that point. A missing export raises EntryPointNotFoundException only
  /// when that particular method is first called. This entry reads one element from the vector
  /// behind jarg1 at index jarg2 and returns it as a plain 32-bit int.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ButtonTypeVector_getitem")]
  public static extern int ButtonTypeVector_getitem(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Returns the element count as a 32-bit unsigned int. ButtonTypeVector_getitem takes a signed
  /// int index, so a loop bounded by this count casts each index, and an empty vector returns 0 so
  /// the loop never runs. The HandleRef ties the wrapper object to the pointer, so the garbage
  /// collector cannot finalize the wrapper while the native call is still reading it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ButtonTypeVector_size")]
  public static extern uint ButtonTypeVector_size(HandleRef jarg1);

  /// <summary>
  /// Takes and returns a bare IntPtr rather than a HandleRef, so it can run on a pointer before any
  /// managed wrapper owns it. The result points at the base-class part of the same native object,
  /// which under C++ multiple inheritance may sit at a different address than jarg1. Nothing is
  /// allocated or freed, so the result lives exactly as long as the object behind jarg1.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAngleAccuracyObservationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IAngleAccuracyObservationProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns the native double unchanged. double is blittable, so no conversion runs and special
  /// values such as NaN arrive exactly as the native side produced them. The handle is passed
  /// through without validation, so the wrapper must still own a live pointer when it calls.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAngleAccuracyObservationProxy_getHorizontalAngleAccuracy")]
  public static extern double CSharp_IAngleAccuracyObservationProxy_getHorizontalAngleAccuracy(HandleRef jarg1);

  /// <summary>
  /// Same one-handle, one-double shape as the horizontal getter. Because the two signatures are
  /// identical, swapping the entry names still compiles and links, and the call simply returns the
  /// other axis.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAngleAccuracyObservationProxy_getVerticalAngleAccuracy")]
  public static extern double CSharp_IAngleAccuracyObservationProxy_getVerticalAngleAccuracy(HandleRef jarg1);

  /// <summary>
  /// The result is valid only as the base-class pointer. Passing it to an entry that expects the
  /// derived type would address the wrong subobject whenever the native layout places the base at
  /// an offset.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAngleObservationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IAngleObservationProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns a raw pointer to a native object instead of values, so the angles are read through
  /// further entries after wrapping. The declaration carries no ownership information. The wrapper
  /// decides whether this pointer is later freed through a delete entry, and freeing a pointer that
  /// the observation still owns would release it twice.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAngleObservationProxy_getAngles")]
  public static extern IntPtr CSharp_IAngleObservationProxy_getAngles(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAnglePrecisionObservationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IAnglePrecisionObservationProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The precision getters mirror the accuracy getters above with the same handle-in, double-out
  /// form. Only the export string tells them apart, so each wrapper must use the entry whose
  /// EntryPoint matches the quantity it reports.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAnglePrecisionObservationProxy_getHorizontalAnglePrecision")]
  public static extern double CSharp_IAnglePrecisionObservationProxy_getHorizontalAnglePrecision(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAnglePrecisionObservationProxy_getVerticalAnglePrecision")]
  public static extern double CSharp_IAnglePrecisionObservationProxy_getVerticalAnglePrecision(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAutolockAutomaticCalibrationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IAutolockAutomaticCalibrationProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns a bare pointer obtained through the handle of the owning object. The signature does
  /// not rule out IntPtr.Zero, so a caller checks the result before wrapping it. Otherwise every
  /// later call on that wrapper would pass a null pointer into native code.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAutolockAutomaticCalibrationProxy_getAutolockAutomaticCalibration")]
  public static extern IntPtr CSharp_IAutolockAutomaticCalibrationProxy_getAutolockAutomaticCalibration(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAutolockCalibrationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IAutolockCalibrationProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Same accessor form as the automatic-calibration getter above. Each calibration kind has its
  /// own accessor and upcast pair, and the pointer returned here is meant for this kind's own
  /// entries, not for another calibration's.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IAutolockCalibrationProxy_getAutolockCalibration")]
  public static extern IntPtr CSharp_IAutolockCalibrationProxy_getAutolockCalibration(HandleRef jarg1);

  /// <summary>
  /// Unlike most entries, this name has no Proxy suffix. Binding depends only on the EntryPoint
  /// string, which must match the library's export exactly, including case. The managed method name
  /// could differ from it without changing which native function runs.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBoolServiceInfo_SWIGUpcast")]
  public static extern IntPtr CSharp_IBoolServiceInfo_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The bool return uses the default P/Invoke rule for bool, a four-byte Win32 BOOL. Any nonzero
  /// 32-bit value read back becomes true, and only zero becomes false.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBoolServiceInfo_getValue")]
  public static extern bool CSharp_IBoolServiceInfo_getValue(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimeto360MiniTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IBrimeto360MiniTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimeto360PassiveTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IBrimeto360PassiveTargetProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Each target kind has its own upcast, so a wrapper for a specific target can hand its base part
  /// to the general target entries. Each call only adjusts a pointer, neither allocating nor taking
  /// ownership, so it can be repeated freely.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimeto360TargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IBrimeto360TargetProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The mode comes back as a plain 32-bit int. The set of meaningful numbers is defined on the
  /// native side, and listSupportedCheckIdModes reports which of them this target accepts.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimeto360TargetProxy_getCheckIdMode")]
  public static extern int CSharp_IBrimeto360TargetProxy_getCheckIdMode(HandleRef jarg1);

  /// <summary>
  /// Returns a pointer to a native list rather than a managed array, because P/Invoke cannot
  /// marshal an array return whose length it does not know. Its elements are read through a vector
  /// type's size and getitem entries. If the caller takes ownership, the matching delete entry
  /// releases it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimeto360TargetProxy_listSupportedCheckIdModes")]
  public static extern IntPtr CSharp_IBrimeto360TargetProxy_listSupportedCheckIdModes(HandleRef jarg1);

  /// <summary>
  /// Sends the mode as a 32-bit int and returns nothing, so the managed side gets no status from
  /// this call. Checking the value against listSupportedCheckIdModes beforehand is the only guard
  /// these declarations offer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimeto360TargetProxy_setCheckIdMode")]
  public static extern void CSharp_IBrimeto360TargetProxy_setCheckIdMode(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimetoActiveTrack360TargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IBrimetoActiveTrack360TargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimetoMultiTrackMachineControlTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IBrimetoMultiTrackMachineControlTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimetoMultiTrackPassiveTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IBrimetoMultiTrackPassiveTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimetoMultiTrackTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IBrimetoMultiTrackTargetProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The multi-track target repeats the check-ID getter, lister and setter under its own prefix.
  /// Each family binds its own export and expects a handle of its own type. A handle wrapped for
  /// one family must not be passed to the other family's entries, even though the signatures match.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimetoMultiTrackTargetProxy_getCheckIdMode")]
  public static extern int CSharp_IBrimetoMultiTrackTargetProxy_getCheckIdMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimetoMultiTrackTargetProxy_listSupportedCheckIdModes")]
  public static extern IntPtr CSharp_IBrimetoMultiTrackTargetProxy_listSupportedCheckIdModes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IBrimetoMultiTrackTargetProxy_setCheckIdMode")]
  public static extern void CSharp_IBrimetoMultiTrackTargetProxy_setCheckIdMode(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The cateye targets, like several prism and foil targets below, are declared with an upcast and
  /// a delete entry only. Their remaining state is reached through the general target entries after
  /// the upcast.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICateye360DegreeTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ICateye360DegreeTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICateyeStickerTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ICateyeStickerTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICollimationAndTrunnionAxisErrorCalibrationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ICollimationAndTrunnionAxisErrorCalibrationProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns the combined collimation and trunnion calibration as a bare pointer. The export name
  /// repeats the interface name, a pattern shared by the other get-interface accessors that fetch
  /// one capability object from its holder.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICollimationAndTrunnionAxisErrorCalibrationProxy_getCollimationAndTrunnionAxisErrorCalibration")]
  public static extern IntPtr CSharp_ICollimationAndTrunnionAxisErrorCalibrationProxy_getCollimationAndTrunnionAxisErrorCalibration(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICollimationErrorCalibrationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ICollimationErrorCalibrationProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICollimationErrorCalibrationProxy_getCollimationErrorCalibration")]
  public static extern IntPtr CSharp_ICollimationErrorCalibrationProxy_getCollimationErrorCalibration(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICollimationErrorProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ICollimationErrorProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The collimation error is reported as two doubles, horizontal and vertical, each read by its
  /// own call. The two reads form a consistent pair only if the native object does not change
  /// between them, and nothing here enforces that.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICollimationErrorProxy_getHorizontalAngle")]
  public static extern double CSharp_ICollimationErrorProxy_getHorizontalAngle(HandleRef jarg1);

  /// <summary>
  /// Returns another bare pointer from a collimation-error handle, so the caller may hold two
  /// related native pointers at once. Each has its own delete entry, and this declaration does not
  /// say whether one outlives the other.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICollimationErrorProxy_getICollimationError")]
  public static extern IntPtr CSharp_ICollimationErrorProxy_getICollimationError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICollimationErrorProxy_getVerticalAngle")]
  public static extern double CSharp_ICollimationErrorProxy_getVerticalAngle(HandleRef jarg1);

  /// <summary>
  /// Hands a managed delegate to native code, which receives it as a function pointer. The
  /// marshaller keeps the delegate alive only for the duration of this call. The caller must
  /// therefore hold its own reference, usually a field, for as long as native code may call back.
  /// If the delegate is collected first, the next native callback jumps into freed memory.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDataListenerProxy_director_connect")]
  public static extern void CSharp_IDataListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.IDataListenerProxy.SwigDelegateIDataListenerProxy_0 jarg2);

  /// <summary>
  /// Calls the listener's native method with two handles, the listener and the data object. Both
  /// wrappers stay reachable until the call returns. As far as this signature shows, the data
  /// handle is only lent for the call.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDataListenerProxy_onDataUpdate")]
  public static extern void CSharp_IDataListenerProxy_onDataUpdate(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexAdvancedTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IDirectReflexAdvancedTargetProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The entry names pair each current range value with a limit getter. The setters below return
  /// nothing, so a caller that wants to reject an out-of-range value compares it with the MinLimit
  /// and MaxLimit results before calling setDRSearchRangeMin or setDRSearchRangeMax.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMax")]
  public static extern double CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMax(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMaxLimit")]
  public static extern double CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMaxLimit(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMin")]
  public static extern double CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMin(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMinLimit")]
  public static extern double CSharp_IDirectReflexAdvancedTargetProxy_getDRSearchRangeMinLimit(HandleRef jarg1);

  /// <summary>
  /// The weak-signal flag comes back through the default four-byte BOOL conversion. useWeakSignal
  /// sends it back the same way, so a value read here can be written unchanged.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexAdvancedTargetProxy_isUsingWeakSignal")]
  public static extern bool CSharp_IDirectReflexAdvancedTargetProxy_isUsingWeakSignal(HandleRef jarg1);

  /// <summary>
  /// The minimum and maximum are set by two independent calls. For example, moving a range of 10 to
  /// 20 up to 30 to 40 by setting the minimum first would pass through a minimum of 30 above a
  /// maximum of 20. Setting the maximum first keeps the minimum at or below the maximum at every
  /// step, if the native setter checks that relationship.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexAdvancedTargetProxy_setDRSearchRangeMax")]
  public static extern void CSharp_IDirectReflexAdvancedTargetProxy_setDRSearchRangeMax(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexAdvancedTargetProxy_setDRSearchRangeMin")]
  public static extern void CSharp_IDirectReflexAdvancedTargetProxy_setDRSearchRangeMin(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The bool argument is marshalled as a four-byte BOOL, with true sent as 1 and false as 0.
  /// isUsingWeakSignal reads the same flag back through the reverse conversion.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexAdvancedTargetProxy_useWeakSignal")]
  public static extern void CSharp_IDirectReflexAdvancedTargetProxy_useWeakSignal(HandleRef jarg1, bool jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexHighPowerLaserTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IDirectReflexHighPowerLaserTargetProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns the laser offset as a double read directly from the native target. No conversion or
  /// unit change happens on the managed side.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexHighPowerLaserTargetProxy_getLaserOffset")]
  public static extern double CSharp_IDirectReflexHighPowerLaserTargetProxy_getLaserOffset(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IDirectReflexTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexTargetProxy_getLaserPointerActive")]
  public static extern bool CSharp_IDirectReflexTargetProxy_getLaserPointerActive(HandleRef jarg1);

  /// <summary>
  /// Turns the laser pointer on or off through a four-byte BOOL. The call returns void, so
  /// getLaserPointerActive is how a caller confirms that the setter took effect.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDirectReflexTargetProxy_setLaserPointerActive")]
  public static extern void CSharp_IDirectReflexTargetProxy_setLaserPointerActive(HandleRef jarg1, bool jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDistanceAccuracyObservationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IDistanceAccuracyObservationProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDistanceObservationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IDistanceObservationProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDistancePrecisionObservationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IDistancePrecisionObservationProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IGreenHighPowerLaserCalibrationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IGreenHighPowerLaserCalibrationProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Fetches the green high-power laser calibration from its holder as a bare pointer. Like the
  /// other calibration accessors it takes a HandleRef, so the holder's wrapper cannot be finalized
  /// while the accessor runs.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IGreenHighPowerLaserCalibrationProxy_getGreenHighPowerLaserCalibration")]
  public static extern IntPtr CSharp_IGreenHighPowerLaserCalibrationProxy_getGreenHighPowerLaserCalibration(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IGreenHighPowerLaserCollimationErrorProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IGreenHighPowerLaserCollimationErrorProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IGreenHighPowerLaserTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IGreenHighPowerLaserTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IJoystickTurnPresetDirectionProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IJoystickTurnPresetDirectionProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns the preset direction as a 32-bit int. setDirectionPreset takes the same kind of int,
  /// so a value read here can be written back unchanged to restore a direction.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IJoystickTurnPresetDirectionProxy_getDirectionPreset")]
  public static extern int CSharp_IJoystickTurnPresetDirectionProxy_getDirectionPreset(HandleRef jarg1);

  /// <summary>
  /// The maximum is reported separately from the current speed. setSpeed does no clamping on the
  /// managed side, so a speed above this maximum reaches the native setter exactly as given.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IJoystickTurnPresetDirectionProxy_getMaximumSpeed")]
  public static extern double CSharp_IJoystickTurnPresetDirectionProxy_getMaximumSpeed(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IJoystickTurnPresetDirectionProxy_getSpeed")]
  public static extern double CSharp_IJoystickTurnPresetDirectionProxy_getSpeed(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IJoystickTurnPresetDirectionProxy_setDirectionPreset")]
  public static extern void CSharp_IJoystickTurnPresetDirectionProxy_setDirectionPreset(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IJoystickTurnPresetDirectionProxy_setSpeed")]
  public static extern void CSharp_IJoystickTurnPresetDirectionProxy_setSpeed(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Returns the preset-direction turn from a generic joystick-turn handle. The result is a
  /// different native type and must be wrapped as such before any IJoystickTurnPresetDirectionProxy
  /// entry is called on it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IJoystickTurnProxy_getJoystickTurnPresetDirection")]
  public static extern IntPtr CSharp_IJoystickTurnProxy_getJoystickTurnPresetDirection(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ILaserHighPowerRuntimeInfoProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ILaserHighPowerRuntimeInfoProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ILaserLowPowerRuntimeInfoProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ILaserLowPowerRuntimeInfoProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ILaserNeedsServiceInfoProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ILaserNeedsServiceInfoProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The LinkQualityCallback delegate follows the same lifetime rule as every director delegate.
  /// The function pointer that native code keeps does not root the managed delegate, so the
  /// delegate must stay referenced until the listener is deleted.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ILinkQualityListenerProxy_director_connect")]
  public static extern void CSharp_ILinkQualityListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ILinkQualityListenerProxy.LinkQualityCallback jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ILinkQualityListenerProxy_linkQuality")]
  public static extern void CSharp_ILinkQualityListenerProxy_linkQuality(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ILongLongServiceInfo_SWIGUpcast")]
  public static extern IntPtr CSharp_ILongLongServiceInfo_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns a 64-bit long. ILongServiceInfo_getValue, despite its name, returns a 32-bit int. The
  /// two value kinds therefore need different managed types, even though both names mention long.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ILongLongServiceInfo_getValue")]
  public static extern long CSharp_ILongLongServiceInfo_getValue(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ILongServiceInfo_SWIGUpcast")]
  public static extern IntPtr CSharp_ILongServiceInfo_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ILongServiceInfo_getValue")]
  public static extern int CSharp_ILongServiceInfo_getValue(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterDistancePrecisionProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IMeasurementParameterDistancePrecisionProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The current standard deviation and its two limits are separate doubles. setStandardDeviation
  /// returns nothing to report a rejection, so a caller setting a new value reads the MinLimit and
  /// MaxLimit results first.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterDistancePrecisionProxy_getStandardDeviation")]
  public static extern double CSharp_IMeasurementParameterDistancePrecisionProxy_getStandardDeviation(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterDistancePrecisionProxy_getStandardDeviationMaxLimit")]
  public static extern double CSharp_IMeasurementParameterDistancePrecisionProxy_getStandardDeviationMaxLimit(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterDistancePrecisionProxy_getStandardDeviationMinLimit")]
  public static extern double CSharp_IMeasurementParameterDistancePrecisionProxy_getStandardDeviationMinLimit(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterDistancePrecisionProxy_setStandardDeviation")]
  public static extern void CSharp_IMeasurementParameterDistancePrecisionProxy_setStandardDeviation(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterEdmTimeoutProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IMeasurementParameterEdmTimeoutProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The timeout travels as a 32-bit int in whatever unit the native interface uses, and
  /// getEdmTimeoutMinLimit and getEdmTimeoutMaxLimit give its bounds. With limits of, say, 1 and
  /// 60, a value of 0 lies outside them. setEdmTimeout reports nothing back, so such a value should
  /// be refused before the call.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterEdmTimeoutProxy_getEdmTimeout")]
  public static extern int CSharp_IMeasurementParameterEdmTimeoutProxy_getEdmTimeout(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterEdmTimeoutProxy_getEdmTimeoutMaxLimit")]
  public static extern int CSharp_IMeasurementParameterEdmTimeoutProxy_getEdmTimeoutMaxLimit(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterEdmTimeoutProxy_getEdmTimeoutMinLimit")]
  public static extern int CSharp_IMeasurementParameterEdmTimeoutProxy_getEdmTimeoutMinLimit(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterEdmTimeoutProxy_setEdmTimeout")]
  public static extern void CSharp_IMeasurementParameterEdmTimeoutProxy_setEdmTimeout(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterModeProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IMeasurementParameterModeProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns the active mode as a 32-bit int. isMeasurementModeSupported answers for a single mode,
  /// while listSupportedMeasurementModes returns all of them as a native list. A caller testing one
  /// value can use the first and avoid walking a list.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterModeProxy_getMode")]
  public static extern int CSharp_IMeasurementParameterModeProxy_getMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterModeProxy_isMeasurementModeSupported")]
  public static extern bool CSharp_IMeasurementParameterModeProxy_isMeasurementModeSupported(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterModeProxy_listSupportedMeasurementModes")]
  public static extern IntPtr CSharp_IMeasurementParameterModeProxy_listSupportedMeasurementModes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterModeProxy_setMode")]
  public static extern void CSharp_IMeasurementParameterModeProxy_setMode(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterPointListProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IMeasurementParameterPointListProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns the point list as a bare pointer to a native container. Reading it and then calling
  /// setPointList with a handle to that same pointer hands the native setter its own object back.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterPointListProxy_getPointList")]
  public static extern IntPtr CSharp_IMeasurementParameterPointListProxy_getPointList(HandleRef jarg1);

  /// <summary>
  /// The list crosses as a HandleRef, so the native setter receives the address of the native
  /// vector, not a managed copy. This signature does not say whether the setter copies the elements
  /// or keeps the pointer. The vector's wrapper is guaranteed reachable only until this call
  /// returns.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterPointListProxy_setPointList")]
  public static extern void CSharp_IMeasurementParameterPointListProxy_setPointList(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterProxy_getMeasurementParameterDistancePrecision")]
  public static extern IntPtr CSharp_IMeasurementParameterProxy_getMeasurementParameterDistancePrecision(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterProxy_getMeasurementParameterEdmTimeout")]
  public static extern IntPtr CSharp_IMeasurementParameterProxy_getMeasurementParameterEdmTimeout(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterProxy_getMeasurementParameterMode")]
  public static extern IntPtr CSharp_IMeasurementParameterProxy_getMeasurementParameterMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterProxy_getMeasurementParameterPointList")]
  public static extern IntPtr CSharp_IMeasurementParameterProxy_getMeasurementParameterPointList(HandleRef jarg1);

  /// <summary>
  /// Reports which kind of parameter a generic handle holds, as a 32-bit int. A caller uses it to
  /// pick the one typed accessor among the four above that applies, since the others would ask for
  /// an interface the object may not have.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementParameterProxy_getMeasurementParameterType")]
  public static extern int CSharp_IMeasurementParameterProxy_getMeasurementParameterType(HandleRef jarg1);

  /// <summary>
  /// Connects the measurement-state delegate. NativeStateChangedCallback must stay referenced by
  /// managed code for as long as the native listener may fire, because the marshalled function
  /// pointer does not keep it alive.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementStateChangedListenerProxy_director_connect")]
  public static extern void CSharp_IMeasurementStateChangedListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.IMeasurementStateChangedListenerProxy.NativeStateChangedCallback jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IMeasurementStateChangedListenerProxy_measurementStateChanged")]
  public static extern void CSharp_IMeasurementStateChangedListenerProxy_measurementStateChanged(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_INextServiceDateInfoProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_INextServiceDateInfoProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The element arrives as a bare pointer rather than an int, and nothing in the signature
  /// transfers ownership. Code that keeps an element past CSharp_delete_IObservationVector relies
  /// on the native side alone for that element's lifetime.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IObservationVector_getitem")]
  public static extern IntPtr CSharp_IObservationVector_getitem(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Count of the observation vector as a uint, 0 for an empty vector. Indexes for
  /// CSharp_IObservationVector_getitem are signed ints, so positions beyond int.MaxValue cannot be
  /// reached by index.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IObservationVector_size")]
  public static extern uint CSharp_IObservationVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IOpticalCollimationErrorProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IOpticalCollimationErrorProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IOpticalCollimationErrorProxy_getOpticalCollimationError")]
  public static extern IntPtr CSharp_IOpticalCollimationErrorProxy_getOpticalCollimationError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrism360DegreeTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IPrism360DegreeTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismAdvancedTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IPrismAdvancedTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismFinelockLongRangeTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IPrismFinelockLongRangeTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismFinelockTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IPrismFinelockTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismIdTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IPrismIdTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismLongRangeTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IPrismLongRangeTargetProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The general prism upcast sits beside several prism variants, each with its own upcast. Each
  /// variant's result can differ, so a wrapper uses the upcast named for its own type.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IPrismTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismWithSizeTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IPrismWithSizeTargetProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Channel, network ID and radio mode use PascalCase export names such as GetChannel, unlike most
  /// entries. The EntryPoint string is case-sensitive, so this exact spelling is part of the
  /// binding.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IRadioConfigurationTSProxy_GetChannel")]
  public static extern int CSharp_IRadioConfigurationTSProxy_GetChannel(HandleRef jarg1);

  /// <summary>
  /// With the minimum and maximum read here, a caller can test a candidate channel before
  /// SetChannel. For instance, with a reported range of 1 to 8, a request for 9 falls outside it
  /// and can be refused without calling native code.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IRadioConfigurationTSProxy_GetChannelMax")]
  public static extern int CSharp_IRadioConfigurationTSProxy_GetChannelMax(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IRadioConfigurationTSProxy_GetChannelMin")]
  public static extern int CSharp_IRadioConfigurationTSProxy_GetChannelMin(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IRadioConfigurationTSProxy_GetNetworkId")]
  public static extern int CSharp_IRadioConfigurationTSProxy_GetNetworkId(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IRadioConfigurationTSProxy_GetNetworkIdMax")]
  public static extern int CSharp_IRadioConfigurationTSProxy_GetNetworkIdMax(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IRadioConfigurationTSProxy_GetNetworkIdMin")]
  public static extern int CSharp_IRadioConfigurationTSProxy_GetNetworkIdMin(HandleRef jarg1);

  /// <summary>
  /// Reads the radio mode back as a 32-bit int. In this group only the channel and network ID have
  /// setters, and each takes its value as a single int.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IRadioConfigurationTSProxy_GetRadioMode")]
  public static extern int CSharp_IRadioConfigurationTSProxy_GetRadioMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IRadioConfigurationTSProxy_SetChannel")]
  public static extern void CSharp_IRadioConfigurationTSProxy_SetChannel(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IRadioConfigurationTSProxy_SetNetworkId")]
  public static extern void CSharp_IRadioConfigurationTSProxy_SetNetworkId(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IReflectiveFoilStickerTargetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IReflectiveFoilStickerTargetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IRuntimeInfoProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IRuntimeInfoProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IRuntimeLeftInfoProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IRuntimeLeftInfoProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Connects the search-observations delegate. The delegate type is nested in the wrapper class
  /// named in the signature, and the marshaller converts it to a function pointer only for the
  /// duration of this call.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchObservationsListenerProxy_director_connect")]
  public static extern void CSharp_ISearchObservationsListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchObservationsListenerProxy.SwigDelegateISearchObservationsListenerProxy_0 jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchObservationsListenerProxy_observationSearch")]
  public static extern void CSharp_ISearchObservationsListenerProxy_observationSearch(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterAbsoluteAnglesProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISearchParameterAbsoluteAnglesProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Absolute search angles are a start, a stop and a vertical angle, each a double with its own
  /// getter and setter. The three setters are independent, so this layer accepts a start set after
  /// the stop without checking their order.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterAbsoluteAnglesProxy_getHorizontalStartAngle")]
  public static extern double CSharp_ISearchParameterAbsoluteAnglesProxy_getHorizontalStartAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterAbsoluteAnglesProxy_getHorizontalStopAngle")]
  public static extern double CSharp_ISearchParameterAbsoluteAnglesProxy_getHorizontalStopAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterAbsoluteAnglesProxy_getVerticalAngle")]
  public static extern double CSharp_ISearchParameterAbsoluteAnglesProxy_getVerticalAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterAbsoluteAnglesProxy_setHorizontalStartAngle")]
  public static extern void CSharp_ISearchParameterAbsoluteAnglesProxy_setHorizontalStartAngle(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterAbsoluteAnglesProxy_setHorizontalStopAngle")]
  public static extern void CSharp_ISearchParameterAbsoluteAnglesProxy_setHorizontalStopAngle(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterAbsoluteAnglesProxy_setVerticalAngle")]
  public static extern void CSharp_ISearchParameterAbsoluteAnglesProxy_setVerticalAngle(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterHorizontalAngleProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISearchParameterHorizontalAngleProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Holds a current horizontal angle plus a minimum and a maximum. The limits are read-only, and
  /// setHorizontalAngle passes its double through unclamped.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterHorizontalAngleProxy_getHorizontalAngle")]
  public static extern double CSharp_ISearchParameterHorizontalAngleProxy_getHorizontalAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterHorizontalAngleProxy_getHorizontalAngleMaximum")]
  public static extern double CSharp_ISearchParameterHorizontalAngleProxy_getHorizontalAngleMaximum(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterHorizontalAngleProxy_getHorizontalAngleMinimum")]
  public static extern double CSharp_ISearchParameterHorizontalAngleProxy_getHorizontalAngleMinimum(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterHorizontalAngleProxy_setHorizontalAngle")]
  public static extern void CSharp_ISearchParameterHorizontalAngleProxy_setHorizontalAngle(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterModeProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISearchParameterModeProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The search mode travels as a 32-bit int. getSearchMode and setSearchMode use the same
  /// encoding, so a value read here can be restored after a temporary change.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterModeProxy_getSearchMode")]
  public static extern int CSharp_ISearchParameterModeProxy_getSearchMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterModeProxy_setSearchMode")]
  public static extern void CSharp_ISearchParameterModeProxy_setSearchMode(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Each of these accessors returns one typed view of a generic search parameter as a bare
  /// pointer. The parameter's own type decides which views apply. If a view points into the
  /// parameter, the handle in jarg1 must stay alive for as long as the view is used.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterProxy_getSearchParameterAbsoluteAngles")]
  public static extern IntPtr CSharp_ISearchParameterProxy_getSearchParameterAbsoluteAngles(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterProxy_getSearchParameterHorizontalAngle")]
  public static extern IntPtr CSharp_ISearchParameterProxy_getSearchParameterHorizontalAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterProxy_getSearchParameterMode")]
  public static extern IntPtr CSharp_ISearchParameterProxy_getSearchParameterMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterProxy_getSearchParameterRelativeAngles")]
  public static extern IntPtr CSharp_ISearchParameterProxy_getSearchParameterRelativeAngles(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterProxy_getSearchParameterTargetMode")]
  public static extern IntPtr CSharp_ISearchParameterProxy_getSearchParameterTargetMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterProxy_getSearchParameterView")]
  public static extern IntPtr CSharp_ISearchParameterProxy_getSearchParameterView(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterRelativeAnglesProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISearchParameterRelativeAnglesProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Relative angles carry both a horizontal and a vertical component, each with its own minimum
  /// and maximum getters. The horizontal-only parameter above limits just one axis.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterRelativeAnglesProxy_getHorizontalAngle")]
  public static extern double CSharp_ISearchParameterRelativeAnglesProxy_getHorizontalAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterRelativeAnglesProxy_getHorizontalAngleMaximum")]
  public static extern double CSharp_ISearchParameterRelativeAnglesProxy_getHorizontalAngleMaximum(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterRelativeAnglesProxy_getHorizontalAngleMinimum")]
  public static extern double CSharp_ISearchParameterRelativeAnglesProxy_getHorizontalAngleMinimum(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterRelativeAnglesProxy_getVerticalAngle")]
  public static extern double CSharp_ISearchParameterRelativeAnglesProxy_getVerticalAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterRelativeAnglesProxy_getVerticalAngleMaximum")]
  public static extern double CSharp_ISearchParameterRelativeAnglesProxy_getVerticalAngleMaximum(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterRelativeAnglesProxy_getVerticalAngleMinimum")]
  public static extern double CSharp_ISearchParameterRelativeAnglesProxy_getVerticalAngleMinimum(HandleRef jarg1);

  /// <summary>
  /// Sets the horizontal relative angle only; the vertical one has its own call. A caller changing
  /// both issues two native calls, with no atomicity between them.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterRelativeAnglesProxy_setHorizontalAngle")]
  public static extern void CSharp_ISearchParameterRelativeAnglesProxy_setHorizontalAngle(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterRelativeAnglesProxy_setVerticalAngle")]
  public static extern void CSharp_ISearchParameterRelativeAnglesProxy_setVerticalAngle(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterTargetModeProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISearchParameterTargetModeProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterTargetModeProxy_getTargetMode")]
  public static extern int CSharp_ISearchParameterTargetModeProxy_getTargetMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterTargetModeProxy_setTargetMode")]
  public static extern void CSharp_ISearchParameterTargetModeProxy_setTargetMode(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterViewProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISearchParameterViewProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterViewProxy_getSearchView")]
  public static extern int CSharp_ISearchParameterViewProxy_getSearchView(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchParameterViewProxy_setSearchView")]
  public static extern void CSharp_ISearchParameterViewProxy_setSearchView(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Search progress uses its own delegate type, SearchProgressCallback. Like every connect entry,
  /// it leaves a function pointer on the native side, so the managed delegate must outlive the
  /// native listener's use of it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchProgressListenerProxy_director_connect")]
  public static extern void CSharp_ISearchProgressListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchProgressListenerProxy.SearchProgressCallback jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchProgressListenerProxy_searchProgressChanged")]
  public static extern void CSharp_ISearchProgressListenerProxy_searchProgressChanged(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchStateChangedListenerProxy_director_connect")]
  public static extern void CSharp_ISearchStateChangedListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISearchStateChangedListenerProxy.SearchStateChangedCallback jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISearchStateChangedListenerProxy_searchStateChanged")]
  public static extern void CSharp_ISearchStateChangedListenerProxy_searchStateChanged(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The service-info holder hands out seven different info objects, each as a bare pointer from
  /// its own accessor. Each must be wrapped as the type its accessor names, and the matching
  /// SWIGUpcast entries above adjust each one to its base type.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IServiceInfoProxy_getLaserHighPowerRuntimeInfo")]
  public static extern IntPtr CSharp_IServiceInfoProxy_getLaserHighPowerRuntimeInfo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IServiceInfoProxy_getLaserLowPowerRuntimeInfo")]
  public static extern IntPtr CSharp_IServiceInfoProxy_getLaserLowPowerRuntimeInfo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IServiceInfoProxy_getLaserNeedsServiceInfo")]
  public static extern IntPtr CSharp_IServiceInfoProxy_getLaserNeedsServiceInfo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IServiceInfoProxy_getNextServiceDateInfo")]
  public static extern IntPtr CSharp_IServiceInfoProxy_getNextServiceDateInfo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IServiceInfoProxy_getRuntimeInfo")]
  public static extern IntPtr CSharp_IServiceInfoProxy_getRuntimeInfo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IServiceInfoProxy_getRuntimeLeftInfo")]
  public static extern IntPtr CSharp_IServiceInfoProxy_getRuntimeLeftInfo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IServiceInfoProxy_getServiceRequiredInfo")]
  public static extern IntPtr CSharp_IServiceInfoProxy_getServiceRequiredInfo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IServiceRequiredInfoProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_IServiceRequiredInfoProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiMultiTargetSearchProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Registers a listener by handle, so the native side receives only the listener's address. If it
  /// keeps that address, the listener's wrapper and any connected delegate must stay alive until
  /// removeSearchObservationsListener runs with the same handle.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_addSearchObservationsListener")]
  public static extern void CSharp_ISsiMultiTargetSearchProxy_addSearchObservationsListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_addSearchProgressListener")]
  public static extern void CSharp_ISsiMultiTargetSearchProxy_addSearchProgressListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_addSearchStateChangedListener")]
  public static extern void CSharp_ISsiMultiTargetSearchProxy_addSearchStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Cancels through the same search handle that started the search. It takes no argument naming a
  /// particular search, so it acts on whatever the handle's object is running.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_cancelSearch")]
  public static extern void CSharp_ISsiMultiTargetSearchProxy_cancelSearch(HandleRef jarg1);

  /// <summary>
  /// Creates a parameter object of the kind given by the 32-bit int and returns it as a bare
  /// pointer. A caller can confirm the kind first through isSearchParameterSupported or
  /// listSupportedSearchParameterTypes.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_createParameter")]
  public static extern IntPtr CSharp_ISsiMultiTargetSearchProxy_createParameter(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_getSearchState")]
  public static extern int CSharp_ISsiMultiTargetSearchProxy_getSearchState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_getSsiMultiTargetSearch")]
  public static extern IntPtr CSharp_ISsiMultiTargetSearchProxy_getSsiMultiTargetSearch(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_isSearchParameterSupported")]
  public static extern bool CSharp_ISsiMultiTargetSearchProxy_isSearchParameterSupported(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_listSupportedSearchParameterTypes")]
  public static extern IntPtr CSharp_ISsiMultiTargetSearchProxy_listSupportedSearchParameterTypes(HandleRef jarg1);

  /// <summary>
  /// Removal takes the same handle type as registration. The handle must point at the same native
  /// object that was added, not at a different listener wrapped afresh.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_removeSearchObservationsListener")]
  public static extern void CSharp_ISsiMultiTargetSearchProxy_removeSearchObservationsListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_removeSearchProgressListener")]
  public static extern void CSharp_ISsiMultiTargetSearchProxy_removeSearchProgressListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_removeSearchStateChangedListener")]
  public static extern void CSharp_ISsiMultiTargetSearchProxy_removeSearchStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Starts a search with a parameter handle as its second argument. The parameter's wrapper is
  /// kept alive only until this call returns, so a search that keeps running afterwards relies on
  /// the native side for the parameter's lifetime.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMultiTargetSearchProxy_search")]
  public static extern void CSharp_ISsiMultiTargetSearchProxy_search(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiPpmCorrectionParameterProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiPpmCorrectionParameterProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiPpmCorrectionParameterProxy_getCarrierWaveLength")]
  public static extern double CSharp_ISsiPpmCorrectionParameterProxy_getCarrierWaveLength(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiPpmCorrectionParameterProxy_getRefractiveIndex")]
  public static extern double CSharp_ISsiPpmCorrectionParameterProxy_getRefractiveIndex(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiPpmCorrectionParameterProxy_getSsiPpmCorrectionParameter")]
  public static extern IntPtr CSharp_ISsiPpmCorrectionParameterProxy_getSsiPpmCorrectionParameter(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiPressureProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiPressureProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Pressure comes back as a double in whatever unit the native interface uses. No conversion
  /// happens on the managed side.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiPressureProxy_getPressure")]
  public static extern double CSharp_ISsiPressureProxy_getPressure(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiPressureProxy_getSsiPressure")]
  public static extern IntPtr CSharp_ISsiPressureProxy_getSsiPressure(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiRadioConfigurationTSProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiRadioConfigurationTSProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns a new configuration object for the given int as a bare pointer. isSupported and
  /// listSupportedRadioModes can confirm the value first, and setRadioConfiguration takes such an
  /// object by handle.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiRadioConfigurationTSProxy_createRadioConfiguration")]
  public static extern IntPtr CSharp_ISsiRadioConfigurationTSProxy_createRadioConfiguration(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiRadioConfigurationTSProxy_getRadioConfiguration")]
  public static extern IntPtr CSharp_ISsiRadioConfigurationTSProxy_getRadioConfiguration(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiRadioConfigurationTSProxy_getSsiRadioConfiguration")]
  public static extern IntPtr CSharp_ISsiRadioConfigurationTSProxy_getSsiRadioConfiguration(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiRadioConfigurationTSProxy_isSupported")]
  public static extern bool CSharp_ISsiRadioConfigurationTSProxy_isSupported(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiRadioConfigurationTSProxy_listSupportedRadioModes")]
  public static extern IntPtr CSharp_ISsiRadioConfigurationTSProxy_listSupportedRadioModes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiRadioConfigurationTSProxy_setRadioConfiguration")]
  public static extern void CSharp_ISsiRadioConfigurationTSProxy_setRadioConfiguration(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServiceInfoProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiServiceInfoProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Takes an int that selects which info to fetch and returns a bare pointer. The concrete type
  /// behind it depends on that int, so the caller wraps it with the matching info type after the
  /// matching upcast.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServiceInfoProxy_getInfo")]
  public static extern IntPtr CSharp_ISsiServiceInfoProxy_getInfo(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServiceInfoProxy_getSsiServiceInfo")]
  public static extern IntPtr CSharp_ISsiServiceInfoProxy_getSsiServiceInfo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoFocusProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiServoFocusProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Takes a double and returns nothing. Apart from the accessor, it is the only focus entry, so
  /// the managed side cannot read the focus distance back.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoFocusProxy_SetFocusDistance")]
  public static extern void CSharp_ISsiServoFocusProxy_SetFocusDistance(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoFocusProxy_getSsiServoFocus")]
  public static extern IntPtr CSharp_ISsiServoFocusProxy_getSsiServoFocus(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiStatusLightProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiStatusLightProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Creates one status-light configuration for the given int and returns it bare.
  /// setStatusLightConfiguration later takes a configuration by handle, and the
  /// IStatusLightConfigurationProxy entries can adjust brightness and state in between.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiStatusLightProxy_createStatusLightConfiguration")]
  public static extern IntPtr CSharp_ISsiStatusLightProxy_createStatusLightConfiguration(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiStatusLightProxy_getSsiStatusLight")]
  public static extern IntPtr CSharp_ISsiStatusLightProxy_getSsiStatusLight(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiStatusLightProxy_getStatusLightConfiguration")]
  public static extern IntPtr CSharp_ISsiStatusLightProxy_getStatusLightConfiguration(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiStatusLightProxy_listSupportedStatusLightTypes")]
  public static extern IntPtr CSharp_ISsiStatusLightProxy_listSupportedStatusLightTypes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiStatusLightProxy_setStatusLightConfiguration")]
  public static extern void CSharp_ISsiStatusLightProxy_setStatusLightConfiguration(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetAimingProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiTargetAimingProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetAimingProxy_getTargetAiming")]
  public static extern IntPtr CSharp_ISsiTargetAimingProxy_getTargetAiming(HandleRef jarg1);

  /// <summary>
  /// Looks up one aiming parameter by the given int and returns a generic parameter pointer.
  /// getTargetAimingParameterType and the ITargetAimingParameterProxy2 conversions turn it into a
  /// typed one.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetAimingProxy_getTargetAimingParameter")]
  public static extern IntPtr CSharp_ISsiTargetAimingProxy_getTargetAimingParameter(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetAimingProxy_listSupportedParameterTypes")]
  public static extern IntPtr CSharp_ISsiTargetAimingProxy_listSupportedParameterTypes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetAimingProxy_setTargetAimingParameter")]
  public static extern void CSharp_ISsiTargetAimingProxy_setTargetAimingParameter(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetIdScanningProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiTargetIdScanningProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetIdScanningProxy_getTargetIdScanning")]
  public static extern IntPtr CSharp_ISsiTargetIdScanningProxy_getTargetIdScanning(HandleRef jarg1);

  /// <summary>
  /// Returns the scanned ID directly as a 32-bit int. Like every P/Invoke call, it returns only
  /// when the native function does, so the calling thread is blocked for the whole scan.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetIdScanningProxy_scanTargetId")]
  public static extern int CSharp_ISsiTargetIdScanningProxy_scanTargetId(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetsProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiTargetsProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Adds a target-changed listener by handle. The listener's wrapper, and the delegate attached
  /// through ITargetChangedListenerProxy_director_callback, must stay referenced until
  /// removeTargetChangedListener runs with the same handle.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetsProxy_addTargetChangedListener")]
  public static extern void CSharp_ISsiTargetsProxy_addTargetChangedListener(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Creation and selection are separate entries. This call returns a bare pointer to a new target
  /// for the given int, and setTarget later takes a target by handle.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetsProxy_createTarget")]
  public static extern IntPtr CSharp_ISsiTargetsProxy_createTarget(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Returns the current target as a bare pointer to the general target type.
  /// ITargetProxy_getTargetType then reports which of the typed ITargetProxy accessors applies to
  /// it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetsProxy_getCurrentTarget")]
  public static extern IntPtr CSharp_ISsiTargetsProxy_getCurrentTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetsProxy_getSsiTargets")]
  public static extern IntPtr CSharp_ISsiTargetsProxy_getSsiTargets(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetsProxy_isTargetSupported")]
  public static extern bool CSharp_ISsiTargetsProxy_isTargetSupported(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetsProxy_listSupportedTargetTypes")]
  public static extern IntPtr CSharp_ISsiTargetsProxy_listSupportedTargetTypes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetsProxy_removeTargetChangedListener")]
  public static extern void CSharp_ISsiTargetsProxy_removeTargetChangedListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTargetsProxy_setTarget")]
  public static extern void CSharp_ISsiTargetsProxy_setTarget(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTemperatureProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiTemperatureProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTemperatureProxy_getSsiTemperature")]
  public static extern IntPtr CSharp_ISsiTemperatureProxy_getSsiTemperature(HandleRef jarg1);

  /// <summary>
  /// Temperature comes back as a double. As with pressure, any unit is defined by the native
  /// interface.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTemperatureProxy_getTemperature")]
  public static extern double CSharp_ISsiTemperatureProxy_getTemperature(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltCompensatorProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiTiltCompensatorProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Reads the compensator flag through the default four-byte BOOL conversion, so any nonzero
  /// native value reads as true.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltCompensatorProxy_getEnabled")]
  public static extern bool CSharp_ISsiTiltCompensatorProxy_getEnabled(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltCompensatorProxy_getSsiTiltCompensator")]
  public static extern IntPtr CSharp_ISsiTiltCompensatorProxy_getSsiTiltCompensator(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiTiltProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The tilt interface has three listener kinds, each with its own add and remove entries. Each
  /// remove entry is declared for one kind, so a listener is removed through the entry of the kind
  /// it was added with.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_addStreamingStateChangedListener")]
  public static extern void CSharp_ISsiTiltProxy_addStreamingStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_addTiltChangedListener")]
  public static extern void CSharp_ISsiTiltProxy_addTiltChangedListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_addTiltStateChangedListener")]
  public static extern void CSharp_ISsiTiltProxy_addTiltStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_getSsiTilt")]
  public static extern IntPtr CSharp_ISsiTiltProxy_getSsiTilt(HandleRef jarg1);

  /// <summary>
  /// Streaming state is an int. startStreamingTiltValues and stopStreamingTiltValues take only the
  /// handle, so they carry no rate or duration.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_getStreamingState")]
  public static extern int CSharp_ISsiTiltProxy_getStreamingState(HandleRef jarg1);

  /// <summary>
  /// Returns a bare pointer to a tilt object rather than two doubles. Sighting and trunnion values
  /// are read through further entries after wrapping.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_getTilt")]
  public static extern IntPtr CSharp_ISsiTiltProxy_getTilt(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_isTiltStateSupported")]
  public static extern bool CSharp_ISsiTiltProxy_isTiltStateSupported(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_listSupportedTiltStates")]
  public static extern IntPtr CSharp_ISsiTiltProxy_listSupportedTiltStates(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_removeStreamingStateChangedListener")]
  public static extern void CSharp_ISsiTiltProxy_removeStreamingStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_removeTiltChangedListener")]
  public static extern void CSharp_ISsiTiltProxy_removeTiltChangedListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_removeTiltStateChangedListener")]
  public static extern void CSharp_ISsiTiltProxy_removeTiltStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Starting and stopping take only the handle and are not paired at this layer. A caller keeps
  /// its own record of whether streaming is on, or reads getStreamingState.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_startStreamingTiltValues")]
  public static extern void CSharp_ISsiTiltProxy_startStreamingTiltValues(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTiltProxy_stopStreamingTiltValues")]
  public static extern void CSharp_ISsiTiltProxy_stopStreamingTiltValues(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackLightProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiTrackLightProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackLightProxy_getSsiTrackLight")]
  public static extern IntPtr CSharp_ISsiTrackLightProxy_getSsiTrackLight(HandleRef jarg1);

  /// <summary>
  /// Track-light state is a 32-bit int that can be checked with isTrackLightStateSupported.
  /// setTrackLightState returns nothing, so that check is the caller's only way to avoid an
  /// unsupported state.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackLightProxy_getTrackLightState")]
  public static extern int CSharp_ISsiTrackLightProxy_getTrackLightState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackLightProxy_isTrackLightStateSupported")]
  public static extern bool CSharp_ISsiTrackLightProxy_isTrackLightStateSupported(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackLightProxy_listSupportedTrackLightStates")]
  public static extern IntPtr CSharp_ISsiTrackLightProxy_listSupportedTrackLightStates(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackLightProxy_setTrackLightState")]
  public static extern void CSharp_ISsiTrackLightProxy_setTrackLightState(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiTrackingProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_addTrackingObservationsListener")]
  public static extern void CSharp_ISsiTrackingProxy_addTrackingObservationsListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_addTrackingStateChangedListener")]
  public static extern void CSharp_ISsiTrackingProxy_addTrackingStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_getSsiTracking")]
  public static extern IntPtr CSharp_ISsiTrackingProxy_getSsiTracking(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_getTrackingState")]
  public static extern int CSharp_ISsiTrackingProxy_getTrackingState(HandleRef jarg1);

  /// <summary>
  /// Two native overloads of isTargetSupported are bound under the suffixed names __SWIG_0 and
  /// __SWIG_1. The first takes only a target handle; the second adds a 32-bit int. Because the
  /// managed names differ, both coexist without C# overloading.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_isTargetSupported__SWIG_0")]
  public static extern bool CSharp_ISsiTrackingProxy_isTargetSupported__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_isTargetSupported__SWIG_1")]
  public static extern bool CSharp_ISsiTrackingProxy_isTargetSupported__SWIG_1(HandleRef jarg1, HandleRef jarg2, int jarg3);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_listSupportedTrackingModes")]
  public static extern IntPtr CSharp_ISsiTrackingProxy_listSupportedTrackingModes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_removeTrackingObservationsListener")]
  public static extern void CSharp_ISsiTrackingProxy_removeTrackingObservationsListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_removeTrackingStateChangedListener")]
  public static extern void CSharp_ISsiTrackingProxy_removeTrackingStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// startTracking also has two native overloads: __SWIG_0 takes just the tracking handle, and
  /// __SWIG_1 adds an int. Each suffix binds a distinct export, so calling the wrong one selects a
  /// different native overload, not a default argument.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_startTracking__SWIG_0")]
  public static extern void CSharp_ISsiTrackingProxy_startTracking__SWIG_0(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_startTracking__SWIG_1")]
  public static extern void CSharp_ISsiTrackingProxy_startTracking__SWIG_1(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiTrackingProxy_stopTracking")]
  public static extern void CSharp_ISsiTrackingProxy_stopTracking(HandleRef jarg1);

  /// <summary>
  /// Brightness, light state and light type are ints. The type is read-only here, while brightness
  /// and state each have a setter below.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IStatusLightConfigurationProxy_getBrightness")]
  public static extern int CSharp_IStatusLightConfigurationProxy_getBrightness(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IStatusLightConfigurationProxy_getLightState")]
  public static extern int CSharp_IStatusLightConfigurationProxy_getLightState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IStatusLightConfigurationProxy_getLightType")]
  public static extern int CSharp_IStatusLightConfigurationProxy_getLightType(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IStatusLightConfigurationProxy_listSupportedStatusLightStates")]
  public static extern IntPtr CSharp_IStatusLightConfigurationProxy_listSupportedStatusLightStates(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IStatusLightConfigurationProxy_setBrightness")]
  public static extern void CSharp_IStatusLightConfigurationProxy_setBrightness(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IStatusLightConfigurationProxy_setLightState")]
  public static extern void CSharp_IStatusLightConfigurationProxy_setLightState(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITargetAimingParameterKnobSpeedProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ITargetAimingParameterKnobSpeedProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The knob speed mode is an int with a getter and setter. A typed parameter object can come from
  /// ITargetAimingParameterProxy2ITargetAimingParameterKnobSpeedProxy, and
  /// ISsiTargetAimingProxy_setTargetAimingParameter takes a parameter by handle.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITargetAimingParameterKnobSpeedProxy_getKnobSpeedMode")]
  public static extern int CSharp_ITargetAimingParameterKnobSpeedProxy_getKnobSpeedMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITargetAimingParameterKnobSpeedProxy_setKnobSpeedMode")]
  public static extern void CSharp_ITargetAimingParameterKnobSpeedProxy_setKnobSpeedMode(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITargetAimingParameterLostTargetFollowTimeProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ITargetAimingParameterLostTargetFollowTimeProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The lost-target follow time is a double in a natively defined unit. The setter passes the
  /// value through unchanged.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITargetAimingParameterLostTargetFollowTimeProxy_getLostTargetFollowTime")]
  public static extern double CSharp_ITargetAimingParameterLostTargetFollowTimeProxy_getLostTargetFollowTime(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITargetAimingParameterLostTargetFollowTimeProxy_setLostTargetFollowTime")]
  public static extern void CSharp_ITargetAimingParameterLostTargetFollowTimeProxy_setLostTargetFollowTime(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Connects ObservationTrackedCallback. As with all director delegates, the function pointer does
  /// not root the delegate, so tracking callbacks must not arrive after the managed delegate is
  /// collected.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITrackingObservationsListenerProxy_director_connect")]
  public static extern void CSharp_ITrackingObservationsListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITrackingObservationsListenerProxy.ObservationTrackedCallback jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITrackingObservationsListenerProxy_observationTracked")]
  public static extern void CSharp_ITrackingObservationsListenerProxy_observationTracked(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITrackingStateChangedListenerProxy_director_connect")]
  public static extern void CSharp_ITrackingStateChangedListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITrackingStateChangedListenerProxy.TrackingStateChangedCallback jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITrackingStateChangedListenerProxy_trackingStateChanged")]
  public static extern void CSharp_ITrackingStateChangedListenerProxy_trackingStateChanged(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITrunnionAxisErrorCalibrationProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ITrunnionAxisErrorCalibrationProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITrunnionAxisErrorCalibrationProxy_getTrunnionAxisErrorCalibration")]
  public static extern IntPtr CSharp_ITrunnionAxisErrorCalibrationProxy_getTrunnionAxisErrorCalibration(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITrunnionAxisErrorProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ITrunnionAxisErrorProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The generic turn-to parameter reports its kind as an int. getTurnToParameterVerticalAngle
  /// returns the vertical-angle view, and that view's getTurnToParameterType reads the kind again
  /// from its side.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITurnToParameterProxy_getTurnToParameterType")]
  public static extern int CSharp_ITurnToParameterProxy_getTurnToParameterType(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITurnToParameterProxy_getTurnToParameterVerticalAngle")]
  public static extern IntPtr CSharp_ITurnToParameterProxy_getTurnToParameterVerticalAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITurnToParameterVerticalAngleProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ITurnToParameterVerticalAngleProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITurnToParameterVerticalAngleProxy_getTurnToParameterType")]
  public static extern int CSharp_ITurnToParameterVerticalAngleProxy_getTurnToParameterType(HandleRef jarg1);

  /// <summary>
  /// The vertical angle for a turn-to is a double with a getter and setter. The value is not
  /// range-checked on the managed side.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITurnToParameterVerticalAngleProxy_getVerticalAngle")]
  public static extern double CSharp_ITurnToParameterVerticalAngleProxy_getVerticalAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITurnToParameterVerticalAngleProxy_setVerticalAngle")]
  public static extern void CSharp_ITurnToParameterVerticalAngleProxy_setVerticalAngle(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITurnToStateChangedListenerProxy_director_connect")]
  public static extern void CSharp_ITurnToStateChangedListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITurnToStateChangedListenerProxy.TurnToStateChangedCallback jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITurnToStateChangedListenerProxy_turnToStateChanged")]
  public static extern void CSharp_ITurnToStateChangedListenerProxy_turnToStateChanged(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_InstrumentFaceVector_getitem")]
  public static extern int CSharp_InstrumentFaceVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_InstrumentFaceVector_size")]
  public static extern uint CSharp_InstrumentFaceVector_size(HandleRef jarg1);

  /// <summary>
  /// IntVectorTS holds plain ints. Its getitem and size follow the same int-index, uint-count
  /// pattern as the typed vectors, with CSharp_new_IntVectorTS creating one and
  /// CSharp_delete_IntVectorTS freeing it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IntVectorTS_getitem")]
  public static extern int CSharp_IntVectorTS_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IntVectorTS_size")]
  public static extern uint CSharp_IntVectorTS_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_InvalidTrackingObservationsExceptionProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_InvalidTrackingObservationsExceptionProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The exception proxy exposes four conditions, each through its own four-byte BOOL getter.
  /// Nothing here makes them exclusive, so more than one can read true at once.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_InvalidTrackingObservationsExceptionProxy_isTargetLostOnMeasurement")]
  public static extern bool CSharp_InvalidTrackingObservationsExceptionProxy_isTargetLostOnMeasurement(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_InvalidTrackingObservationsExceptionProxy_isTiltOutOfRange")]
  public static extern bool CSharp_InvalidTrackingObservationsExceptionProxy_isTiltOutOfRange(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_InvalidTrackingObservationsExceptionProxy_isWrongTargetDistance")]
  public static extern bool CSharp_InvalidTrackingObservationsExceptionProxy_isWrongTargetDistance(HandleRef jarg1);

  /// <summary>
  /// Unlike its three siblings, this name has no is prefix, but it reads the same way: one handle
  /// in, one marshalled bool out.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_InvalidTrackingObservationsExceptionProxy_multipleReflectiveObjectsDetected")]
  public static extern bool CSharp_InvalidTrackingObservationsExceptionProxy_multipleReflectiveObjectsDetected(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_JoystickTurnTypeVector_getitem")]
  public static extern int CSharp_JoystickTurnTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_JoystickTurnTypeVector_size")]
  public static extern uint CSharp_JoystickTurnTypeVector_size(HandleRef jarg1);

  /// <summary>
  /// Level tilt reports sighting and trunnion as two doubles and a state as an int, each read in
  /// its own call. A caller wanting a matching set reads all three from the same LevelTiltProxy
  /// handle.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_LevelTiltProxy_getSighting")]
  public static extern double CSharp_LevelTiltProxy_getSighting(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_LevelTiltProxy_getTiltState")]
  public static extern int CSharp_LevelTiltProxy_getTiltState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_LevelTiltProxy_getTrunnion")]
  public static extern double CSharp_LevelTiltProxy_getTrunnion(HandleRef jarg1);

  /// <summary>
  /// Each of the rectangle's four fields has its own get/set pair. A caller that moves and resizes
  /// a rectangle issues up to four setter calls, with no atomic update across them.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_RectangleProxy_Height_get")]
  public static extern int CSharp_RectangleProxy_Height_get(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_RectangleProxy_Height_set")]
  public static extern void CSharp_RectangleProxy_Height_set(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_RectangleProxy_Width_get")]
  public static extern int CSharp_RectangleProxy_Width_get(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_RectangleProxy_Width_set")]
  public static extern void CSharp_RectangleProxy_Width_set(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_RectangleProxy_X_get")]
  public static extern int CSharp_RectangleProxy_X_get(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_RectangleProxy_X_set")]
  public static extern void CSharp_RectangleProxy_X_set(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_RectangleProxy_Y_get")]
  public static extern int CSharp_RectangleProxy_Y_get(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_RectangleProxy_Y_set")]
  public static extern void CSharp_RectangleProxy_Y_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Returns the observation carried by a search event as a bare pointer. A caller wanting the
  /// observation after the event is released can take a separate pointer through
  /// ITSObservationProxy_clone.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_SearchObservationsEventProxy_getObservation")]
  public static extern IntPtr CSharp_SearchObservationsEventProxy_getObservation(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_SearchParameterTypeVector_getitem")]
  public static extern int CSharp_SearchParameterTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_SearchParameterTypeVector_size")]
  public static extern uint CSharp_SearchParameterTypeVector_size(HandleRef jarg1);

  /// <summary>
  /// Adds a parameter to the vector by handle. The signature does not say whether the vector copies
  /// the parameter or keeps its address. In the cautious case, the parameter's wrapper is kept
  /// alive at least as long as the vector.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_SearchParameterVector_Add")]
  public static extern void CSharp_SearchParameterVector_Add(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Progress is a double. Its scale is fixed by the native event and not adjusted here.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_SearchProgressEventProxy_getSearchProgress")]
  public static extern double CSharp_SearchProgressEventProxy_getSearchProgress(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_SearchStateChangedEventProxy_getSearchState")]
  public static extern int CSharp_SearchStateChangedEventProxy_getSearchState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_StatusLightConfigurationVector_Add")]
  public static extern void CSharp_StatusLightConfigurationVector_Add(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// This vector returns configuration objects as bare pointers, while its sibling vectors return
  /// ints. No ownership passes with an element, so its lifetime follows whatever the native side
  /// gives it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_StatusLightConfigurationVector_getitem")]
  public static extern IntPtr CSharp_StatusLightConfigurationVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_StatusLightConfigurationVector_size")]
  public static extern uint CSharp_StatusLightConfigurationVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_StatusLightStateVector_getitem")]
  public static extern int CSharp_StatusLightStateVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_StatusLightStateVector_size")]
  public static extern uint CSharp_StatusLightStateVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_StatusLightTypeVector_getitem")]
  public static extern int CSharp_StatusLightTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_StatusLightTypeVector_size")]
  public static extern uint CSharp_StatusLightTypeVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TargetAimingParameterTypeVector_getitem")]
  public static extern int CSharp_TargetAimingParameterTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TargetAimingParameterTypeVector_size")]
  public static extern uint CSharp_TargetAimingParameterTypeVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TargetChangedEventProxy_getTarget")]
  public static extern IntPtr CSharp_TargetChangedEventProxy_getTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TargetStateVector_getitem")]
  public static extern int CSharp_TargetStateVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TargetStateVector_size")]
  public static extern uint CSharp_TargetStateVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TargetTypeVector_getitem")]
  public static extern int CSharp_TargetTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TargetTypeVector_size")]
  public static extern uint CSharp_TargetTypeVector_size(HandleRef jarg1);

  /// <summary>
  /// The tilt-changed event returns its tilt as a bare pointer, while the tilt-state event below
  /// returns its state directly as an int.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TiltChangedEventProxy_getTilt")]
  public static extern IntPtr CSharp_TiltChangedEventProxy_getTilt(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TiltStateChangedEventProxy_getTiltState")]
  public static extern int CSharp_TiltStateChangedEventProxy_getTiltState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TiltStateVector_getitem")]
  public static extern int CSharp_TiltStateVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TiltStateVector_size")]
  public static extern uint CSharp_TiltStateVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TrackingModeVector_getitem")]
  public static extern int CSharp_TrackingModeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TrackingModeVector_size")]
  public static extern uint CSharp_TrackingModeVector_size(HandleRef jarg1);

  /// <summary>
  /// getException returns the exception object as a bare pointer, read through the
  /// InvalidTrackingObservationsExceptionProxy entries after wrapping.
  /// getObservationContainerNoThrow sits beside getObservationContainer as a variant whose name
  /// says it does not throw.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TrackingObservationsEventProxy_getException")]
  public static extern IntPtr CSharp_TrackingObservationsEventProxy_getException(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TrackingObservationsEventProxy_getObservationContainer")]
  public static extern IntPtr CSharp_TrackingObservationsEventProxy_getObservationContainer(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TrackingObservationsEventProxy_getObservationContainerNoThrow")]
  public static extern IntPtr CSharp_TrackingObservationsEventProxy_getObservationContainerNoThrow(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TrackingStateChangedEventProxy_getTrackingState")]
  public static extern int CSharp_TrackingStateChangedEventProxy_getTrackingState(HandleRef jarg1);

  /// <summary>
  /// The turn-to settings give up their features and their parameter through separate calls, each a
  /// bare pointer. CSharp_new_TurnToSettingsProxy__SWIG_1 builds settings from two handles.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TurnToSettingsProxy_getFeatures")]
  public static extern IntPtr CSharp_TurnToSettingsProxy_getFeatures(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TurnToSettingsProxy_getParameter")]
  public static extern IntPtr CSharp_TurnToSettingsProxy_getParameter(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_TurnToStateChangedEventProxy_getTurnToState")]
  public static extern int CSharp_TurnToStateChangedEventProxy_getTurnToState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_WorkingModeVector_getitem")]
  public static extern int CSharp_WorkingModeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_WorkingModeVector_size")]
  public static extern uint CSharp_WorkingModeVector_size(HandleRef jarg1);

  /// <summary>
  /// Delete entries take a HandleRef, free the native object and return nothing. Each owned pointer
  /// must be passed exactly once, because nothing in the declaration guards against a second call
  /// with the same pointer. A wrapper therefore clears its pointer after calling. The HandleRef
  /// keeps the wrapper reachable during the call.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IAngleAccuracyObservationProxy")]
  public static extern void CSharp_delete_IAngleAccuracyObservationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IAngleObservationProxy")]
  public static extern void CSharp_delete_IAngleObservationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IAnglePrecisionObservationProxy")]
  public static extern void CSharp_delete_IAnglePrecisionObservationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IAutolockAutomaticCalibrationProxy")]
  public static extern void CSharp_delete_IAutolockAutomaticCalibrationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IAutolockCalibrationProxy")]
  public static extern void CSharp_delete_IAutolockCalibrationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IBoolServiceInfo")]
  public static extern void CSharp_delete_IBoolServiceInfo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IBrimeto360MiniTargetProxy")]
  public static extern void CSharp_delete_IBrimeto360MiniTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IBrimeto360PassiveTargetProxy")]
  public static extern void CSharp_delete_IBrimeto360PassiveTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IBrimeto360TargetProxy")]
  public static extern void CSharp_delete_IBrimeto360TargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IBrimetoActiveTrack360TargetProxy")]
  public static extern void CSharp_delete_IBrimetoActiveTrack360TargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IBrimetoMultiTrackMachineControlTargetProxy")]
  public static extern void CSharp_delete_IBrimetoMultiTrackMachineControlTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IBrimetoMultiTrackPassiveTargetProxy")]
  public static extern void CSharp_delete_IBrimetoMultiTrackPassiveTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IBrimetoMultiTrackTargetProxy")]
  public static extern void CSharp_delete_IBrimetoMultiTrackTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ICateye360DegreeTargetProxy")]
  public static extern void CSharp_delete_ICateye360DegreeTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ICateyeStickerTargetProxy")]
  public static extern void CSharp_delete_ICateyeStickerTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ICollimationAndTrunnionAxisErrorCalibrationProxy")]
  public static extern void CSharp_delete_ICollimationAndTrunnionAxisErrorCalibrationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ICollimationErrorCalibrationProxy")]
  public static extern void CSharp_delete_ICollimationErrorCalibrationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ICollimationErrorProxy")]
  public static extern void CSharp_delete_ICollimationErrorProxy(HandleRef jarg1);

  /// <summary>
  /// Deletes a native listener. Releasing the managed delegate only after this call returns avoids
  /// leaving native code holding a function pointer to a collected delegate.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IDataListenerProxy")]
  public static extern void CSharp_delete_IDataListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IDirectReflexAdvancedTargetProxy")]
  public static extern void CSharp_delete_IDirectReflexAdvancedTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IDirectReflexHighPowerLaserTargetProxy")]
  public static extern void CSharp_delete_IDirectReflexHighPowerLaserTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IDirectReflexTargetProxy")]
  public static extern void CSharp_delete_IDirectReflexTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IDistanceAccuracyObservationProxy")]
  public static extern void CSharp_delete_IDistanceAccuracyObservationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IDistanceObservationProxy")]
  public static extern void CSharp_delete_IDistanceObservationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IDistancePrecisionObservationProxy")]
  public static extern void CSharp_delete_IDistancePrecisionObservationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IGreenHighPowerLaserCalibrationProxy")]
  public static extern void CSharp_delete_IGreenHighPowerLaserCalibrationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IGreenHighPowerLaserCollimationErrorProxy")]
  public static extern void CSharp_delete_IGreenHighPowerLaserCollimationErrorProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IGreenHighPowerLaserTargetProxy")]
  public static extern void CSharp_delete_IGreenHighPowerLaserTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IJoystickTurnPresetDirectionProxy")]
  public static extern void CSharp_delete_IJoystickTurnPresetDirectionProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IJoystickTurnProxy")]
  public static extern void CSharp_delete_IJoystickTurnProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ILaserHighPowerRuntimeInfoProxy")]
  public static extern void CSharp_delete_ILaserHighPowerRuntimeInfoProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ILaserLowPowerRuntimeInfoProxy")]
  public static extern void CSharp_delete_ILaserLowPowerRuntimeInfoProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ILaserNeedsServiceInfoProxy")]
  public static extern void CSharp_delete_ILaserNeedsServiceInfoProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ILinkQualityListenerProxy")]
  public static extern void CSharp_delete_ILinkQualityListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ILongLongServiceInfo")]
  public static extern void CSharp_delete_ILongLongServiceInfo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ILongServiceInfo")]
  public static extern void CSharp_delete_ILongServiceInfo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IMeasurementParameterDistancePrecisionProxy")]
  public static extern void CSharp_delete_IMeasurementParameterDistancePrecisionProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IMeasurementParameterEdmTimeoutProxy")]
  public static extern void CSharp_delete_IMeasurementParameterEdmTimeoutProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IMeasurementParameterModeProxy")]
  public static extern void CSharp_delete_IMeasurementParameterModeProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IMeasurementParameterPointListProxy")]
  public static extern void CSharp_delete_IMeasurementParameterPointListProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IMeasurementParameterProxy")]
  public static extern void CSharp_delete_IMeasurementParameterProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IMeasurementStateChangedListenerProxy")]
  public static extern void CSharp_delete_IMeasurementStateChangedListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_INextServiceDateInfoProxy")]
  public static extern void CSharp_delete_INextServiceDateInfoProxy(HandleRef jarg1);

  /// <summary>
  /// Deletes the observation vector. If the pointers earlier returned by
  /// CSharp_IObservationVector_getitem point into its storage, wrappers built on them stop being
  /// usable from this call on.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IObservationVector")]
  public static extern void CSharp_delete_IObservationVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IOpticalCollimationErrorProxy")]
  public static extern void CSharp_delete_IOpticalCollimationErrorProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IPrism360DegreeTargetProxy")]
  public static extern void CSharp_delete_IPrism360DegreeTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IPrismAdvancedTargetProxy")]
  public static extern void CSharp_delete_IPrismAdvancedTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IPrismFinelockLongRangeTargetProxy")]
  public static extern void CSharp_delete_IPrismFinelockLongRangeTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IPrismFinelockTargetProxy")]
  public static extern void CSharp_delete_IPrismFinelockTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IPrismIdTargetProxy")]
  public static extern void CSharp_delete_IPrismIdTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IPrismLongRangeTargetProxy")]
  public static extern void CSharp_delete_IPrismLongRangeTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IPrismTargetProxy")]
  public static extern void CSharp_delete_IPrismTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IPrismWithSizeTargetProxy")]
  public static extern void CSharp_delete_IPrismWithSizeTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IRadioConfigurationTSProxy")]
  public static extern void CSharp_delete_IRadioConfigurationTSProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IReflectiveFoilStickerTargetProxy")]
  public static extern void CSharp_delete_IReflectiveFoilStickerTargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IRuntimeInfoProxy")]
  public static extern void CSharp_delete_IRuntimeInfoProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IRuntimeLeftInfoProxy")]
  public static extern void CSharp_delete_IRuntimeLeftInfoProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISearchObservationsListenerProxy")]
  public static extern void CSharp_delete_ISearchObservationsListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISearchParameterAbsoluteAnglesProxy")]
  public static extern void CSharp_delete_ISearchParameterAbsoluteAnglesProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISearchParameterHorizontalAngleProxy")]
  public static extern void CSharp_delete_ISearchParameterHorizontalAngleProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISearchParameterModeProxy")]
  public static extern void CSharp_delete_ISearchParameterModeProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISearchParameterProxy")]
  public static extern void CSharp_delete_ISearchParameterProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISearchParameterRelativeAnglesProxy")]
  public static extern void CSharp_delete_ISearchParameterRelativeAnglesProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISearchParameterTargetModeProxy")]
  public static extern void CSharp_delete_ISearchParameterTargetModeProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISearchParameterViewProxy")]
  public static extern void CSharp_delete_ISearchParameterViewProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISearchProgressListenerProxy")]
  public static extern void CSharp_delete_ISearchProgressListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISearchStateChangedListenerProxy")]
  public static extern void CSharp_delete_ISearchStateChangedListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IServiceInfoProxy")]
  public static extern void CSharp_delete_IServiceInfoProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IServiceRequiredInfoProxy")]
  public static extern void CSharp_delete_IServiceRequiredInfoProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiMultiTargetSearchProxy")]
  public static extern void CSharp_delete_ISsiMultiTargetSearchProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiPpmCorrectionParameterProxy")]
  public static extern void CSharp_delete_ISsiPpmCorrectionParameterProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiPressureProxy")]
  public static extern void CSharp_delete_ISsiPressureProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiRadioConfigurationTSProxy")]
  public static extern void CSharp_delete_ISsiRadioConfigurationTSProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiServiceInfoProxy")]
  public static extern void CSharp_delete_ISsiServiceInfoProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiServoFocusProxy")]
  public static extern void CSharp_delete_ISsiServoFocusProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiStatusLightProxy")]
  public static extern void CSharp_delete_ISsiStatusLightProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiTargetAimingProxy")]
  public static extern void CSharp_delete_ISsiTargetAimingProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiTargetIdScanningProxy")]
  public static extern void CSharp_delete_ISsiTargetIdScanningProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiTargetsProxy")]
  public static extern void CSharp_delete_ISsiTargetsProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiTemperatureProxy")]
  public static extern void CSharp_delete_ISsiTemperatureProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiTiltCompensatorProxy")]
  public static extern void CSharp_delete_ISsiTiltCompensatorProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiTiltProxy")]
  public static extern void CSharp_delete_ISsiTiltProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiTrackLightProxy")]
  public static extern void CSharp_delete_ISsiTrackLightProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ISsiTrackingProxy")]
  public static extern void CSharp_delete_ISsiTrackingProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IStatusLightConfigurationProxy")]
  public static extern void CSharp_delete_IStatusLightConfigurationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ITargetAimingParameterKnobSpeedProxy")]
  public static extern void CSharp_delete_ITargetAimingParameterKnobSpeedProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ITargetAimingParameterLostTargetFollowTimeProxy")]
  public static extern void CSharp_delete_ITargetAimingParameterLostTargetFollowTimeProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ITrackingObservationsListenerProxy")]
  public static extern void CSharp_delete_ITrackingObservationsListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ITrackingStateChangedListenerProxy")]
  public static extern void CSharp_delete_ITrackingStateChangedListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ITrunnionAxisErrorCalibrationProxy")]
  public static extern void CSharp_delete_ITrunnionAxisErrorCalibrationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ITrunnionAxisErrorProxy")]
  public static extern void CSharp_delete_ITrunnionAxisErrorProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ITurnToFeatureProxy")]
  public static extern void CSharp_delete_ITurnToFeatureProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ITurnToParameterProxy")]
  public static extern void CSharp_delete_ITurnToParameterProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ITurnToParameterVerticalAngleProxy")]
  public static extern void CSharp_delete_ITurnToParameterVerticalAngleProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_ITurnToStateChangedListenerProxy")]
  public static extern void CSharp_delete_ITurnToStateChangedListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_InstrumentFaceVector")]
  public static extern void CSharp_delete_InstrumentFaceVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_IntVectorTS")]
  public static extern void CSharp_delete_IntVectorTS(HandleRef jarg1);

  /// <summary>
  /// Releases an exception object, for example one created through either
  /// CSharp_new_InvalidTrackingObservationsExceptionProxy constructor.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_InvalidTrackingObservationsExceptionProxy")]
  public static extern void CSharp_delete_InvalidTrackingObservationsExceptionProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_JoystickTurnTypeVector")]
  public static extern void CSharp_delete_JoystickTurnTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_LevelTiltProxy")]
  public static extern void CSharp_delete_LevelTiltProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_LinkQualityEventProxy")]
  public static extern void CSharp_delete_LinkQualityEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_MeasurementModeVector")]
  public static extern void CSharp_delete_MeasurementModeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_RectangleProxy")]
  public static extern void CSharp_delete_RectangleProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_SearchObservationsEventProxy")]
  public static extern void CSharp_delete_SearchObservationsEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_SearchParameterTypeVector")]
  public static extern void CSharp_delete_SearchParameterTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_SearchParameterVector")]
  public static extern void CSharp_delete_SearchParameterVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_SearchProgressEventProxy")]
  public static extern void CSharp_delete_SearchProgressEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_SearchStateChangedEventProxy")]
  public static extern void CSharp_delete_SearchStateChangedEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_Spherical3DPointVector")]
  public static extern void CSharp_delete_Spherical3DPointVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_StatusLightConfigurationVector")]
  public static extern void CSharp_delete_StatusLightConfigurationVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_StatusLightStateVector")]
  public static extern void CSharp_delete_StatusLightStateVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_StatusLightTypeVector")]
  public static extern void CSharp_delete_StatusLightTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TargetAimingParameterTypeVector")]
  public static extern void CSharp_delete_TargetAimingParameterTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TargetChangedEventProxy")]
  public static extern void CSharp_delete_TargetChangedEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TargetStateVector")]
  public static extern void CSharp_delete_TargetStateVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TargetTypeVector")]
  public static extern void CSharp_delete_TargetTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TiltChangedEventProxy")]
  public static extern void CSharp_delete_TiltChangedEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TiltStateChangedEventProxy")]
  public static extern void CSharp_delete_TiltStateChangedEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TiltStateVector")]
  public static extern void CSharp_delete_TiltStateVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TrackingModeVector")]
  public static extern void CSharp_delete_TrackingModeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TrackingObservationsEventProxy")]
  public static extern void CSharp_delete_TrackingObservationsEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TrackingStateChangedEventProxy")]
  public static extern void CSharp_delete_TrackingStateChangedEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TurnToFeatureVector")]
  public static extern void CSharp_delete_TurnToFeatureVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TurnToSettingsProxy")]
  public static extern void CSharp_delete_TurnToSettingsProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_TurnToStateChangedEventProxy")]
  public static extern void CSharp_delete_TurnToStateChangedEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_delete_WorkingModeVector")]
  public static extern void CSharp_delete_WorkingModeVector(HandleRef jarg1);

  /// <summary>
  /// Creates a native listener with no arguments and returns a bare pointer. A managed wrapper
  /// takes it, connects its delegate through CSharp_IDataListenerProxy_director_connect, and later
  /// releases it through CSharp_delete_IDataListenerProxy.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_IDataListenerProxy")]
  public static extern IntPtr CSharp_new_IDataListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_ILinkQualityListenerProxy")]
  public static extern IntPtr CSharp_new_ILinkQualityListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_IMeasurementStateChangedListenerProxy")]
  public static extern IntPtr CSharp_new_IMeasurementStateChangedListenerProxy();

  /// <summary>
  /// Creates a new observation vector and returns a bare pointer. For an empty vector,
  /// CSharp_IObservationVector_size returns 0.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_IObservationVector")]
  public static extern IntPtr CSharp_new_IObservationVector();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_ISearchObservationsListenerProxy")]
  public static extern IntPtr CSharp_new_ISearchObservationsListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_ISearchProgressListenerProxy")]
  public static extern IntPtr CSharp_new_ISearchProgressListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_ISearchStateChangedListenerProxy")]
  public static extern IntPtr CSharp_new_ISearchStateChangedListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_ITrackingObservationsListenerProxy")]
  public static extern IntPtr CSharp_new_ITrackingObservationsListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_ITrackingStateChangedListenerProxy")]
  public static extern IntPtr CSharp_new_ITrackingStateChangedListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_ITurnToStateChangedListenerProxy")]
  public static extern IntPtr CSharp_new_ITurnToStateChangedListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_InstrumentFaceVector")]
  public static extern IntPtr CSharp_new_InstrumentFaceVector();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_IntVectorTS")]
  public static extern IntPtr CSharp_new_IntVectorTS();

  /// <summary>
  /// The four bools travel as four-byte BOOLs. The string uses the default ANSI rule: the
  /// marshaller copies it into a temporary null-terminated buffer, in the system code page on
  /// Windows or UTF-8 elsewhere under .NET Core and later, and frees it after the call. Native code
  /// must copy the text to keep it, and a null string arrives as a null pointer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_InvalidTrackingObservationsExceptionProxy__SWIG_0")]
  public static extern IntPtr CSharp_new_InvalidTrackingObservationsExceptionProxy__SWIG_0(bool jarg1, bool jarg2, bool jarg3, bool jarg4, string jarg5, int jarg6);

  /// <summary>
  /// This constructor takes another object's handle and returns a new pointer. That pointer is
  /// freed through its own delete call, independently of the source object.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_InvalidTrackingObservationsExceptionProxy__SWIG_1")]
  public static extern IntPtr CSharp_new_InvalidTrackingObservationsExceptionProxy__SWIG_1(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_JoystickTurnTypeVector")]
  public static extern IntPtr CSharp_new_JoystickTurnTypeVector();

  /// <summary>
  /// The parameterless rectangle constructor and the four-int one bind two native overloads by
  /// their suffixed export names. The four ints follow the native parameter order, while the
  /// RectangleProxy getters and setters above read one field at a time.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_RectangleProxy__SWIG_0")]
  public static extern IntPtr CSharp_new_RectangleProxy__SWIG_0();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_RectangleProxy__SWIG_1")]
  public static extern IntPtr CSharp_new_RectangleProxy__SWIG_1(int jarg1, int jarg2, int jarg3, int jarg4);

  /// <summary>
  /// Builds an event object from a handle and returns a new bare pointer. The event is released
  /// with CSharp_delete_SearchObservationsEventProxy, independently of the handle it was built
  /// from.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_SearchObservationsEventProxy")]
  public static extern IntPtr CSharp_new_SearchObservationsEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_SearchParameterTypeVector")]
  public static extern IntPtr CSharp_new_SearchParameterTypeVector();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_SearchParameterVector")]
  public static extern IntPtr CSharp_new_SearchParameterVector();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_StatusLightConfigurationVector")]
  public static extern IntPtr CSharp_new_StatusLightConfigurationVector();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_StatusLightTypeVector")]
  public static extern IntPtr CSharp_new_StatusLightTypeVector();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_TargetAimingParameterTypeVector")]
  public static extern IntPtr CSharp_new_TargetAimingParameterTypeVector();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_TargetChangedEventProxy")]
  public static extern IntPtr CSharp_new_TargetChangedEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_TargetStateVector")]
  public static extern IntPtr CSharp_new_TargetStateVector();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_TargetTypeVector")]
  public static extern IntPtr CSharp_new_TargetTypeVector();

  /// <summary>
  /// Two distinct C# names bind two native constructor overloads: __SWIG_0 takes one handle and
  /// __SWIG_1 takes two. Because the managed names differ, overload resolution never chooses
  /// between them, and the wrapper names the one it needs.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_TurnToSettingsProxy__SWIG_0")]
  public static extern IntPtr CSharp_new_TurnToSettingsProxy__SWIG_0(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_TurnToSettingsProxy__SWIG_1")]
  public static extern IntPtr CSharp_new_TurnToSettingsProxy__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Builds an event carrying a state given as a 32-bit int.
  /// CSharp_TurnToStateChangedEventProxy_getTurnToState returns an int from the same object.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_TurnToStateChangedEventProxy")]
  public static extern IntPtr CSharp_new_TurnToStateChangedEventProxy(int jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_new_WorkingModeVector")]
  public static extern IntPtr CSharp_new_WorkingModeVector();

  /// <summary>
  /// Returns the observation inside a DataUpdate as a bare pointer. DataUpdate objects are built by
  /// new_DataUpdate from a handle and released through delete_DataUpdate.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="DataUpdate_getObservation")]
  public static extern IntPtr DataUpdate_getObservation(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="DisplayElementTypeVector_getitem")]
  public static extern int DisplayElementTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="DisplayElementTypeVector_size")]
  public static extern uint DisplayElementTypeVector_size(HandleRef jarg1);

  /// <summary>
  /// Connects three delegates at once, one per button event, and each becomes its own function
  /// pointer. All three must stay referenced by managed code until the listener is deleted, since
  /// native storage roots none of them.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="IButtonListenerProxy_director_connect")]
  public static extern void IButtonListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.IButtonListenerProxy.SwigDelegateIButtonListenerProxy_0 jarg2, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.IButtonListenerProxy.SwigDelegateIButtonListenerProxy_1 jarg3, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.IButtonListenerProxy.SwigDelegateIButtonListenerProxy_2 jarg4);

  /// <summary>
  /// Each of the three button entries passes one button value as a 32-bit int to the listener
  /// object that jarg1 points at.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="IButtonListenerProxy_onButtonDown")]
  public static extern void IButtonListenerProxy_onButtonDown(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="IButtonListenerProxy_onButtonLongPressed")]
  public static extern void IButtonListenerProxy_onButtonLongPressed(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="IButtonListenerProxy_onButtonUp")]
  public static extern void IButtonListenerProxy_onButtonUp(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Named SWIGSmartPtrUpcast rather than SWIGUpcast. Both forms take and return a bare IntPtr, so
  /// only the entry name says which kind of pointer is expected, and the calibration-requirement
  /// wrappers must use this one.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ICalibrationRequirementSlopeDistanceProxy_SWIGSmartPtrUpcast")]
  public static extern IntPtr ICalibrationRequirementSlopeDistanceProxy_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ICalibrationRequirementSlopeDistanceProxy_getCalibrationRequirementSlopeDistance")]
  public static extern IntPtr ICalibrationRequirementSlopeDistanceProxy_getCalibrationRequirementSlopeDistance(HandleRef jarg1);

  /// <summary>
  /// The slope-distance requirement is a maximum and a minimum, each a double from its own call. A
  /// distance is tested against both values read together.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ICalibrationRequirementSlopeDistanceProxy_getSlopeDistanceMax")]
  public static extern double ICalibrationRequirementSlopeDistanceProxy_getSlopeDistanceMax(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ICalibrationRequirementSlopeDistanceProxy_getSlopeDistanceMin")]
  public static extern double ICalibrationRequirementSlopeDistanceProxy_getSlopeDistanceMin(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ICalibrationRequirementVerticalAngleProxy_SWIGSmartPtrUpcast")]
  public static extern IntPtr ICalibrationRequirementVerticalAngleProxy_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ICalibrationRequirementVerticalAngleProxy_getCalibrationRequirementVerticalAngle")]
  public static extern IntPtr ICalibrationRequirementVerticalAngleProxy_getCalibrationRequirementVerticalAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ICalibrationRequirementVerticalAngleProxy_getVerticalAngleMax")]
  public static extern double ICalibrationRequirementVerticalAngleProxy_getVerticalAngleMax(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ICalibrationRequirementVerticalAngleProxy_getVerticalAngleMin")]
  public static extern double ICalibrationRequirementVerticalAngleProxy_getVerticalAngleMin(HandleRef jarg1);

  /// <summary>
  /// Returns a separate pointer from an existing observation. If it is a new object, as the name
  /// says, it needs its own delete_ITSObservationProxy call, independent of the source.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITSObservationProxy_clone")]
  public static extern IntPtr ITSObservationProxy_clone(HandleRef jarg1);

  /// <summary>
  /// The observation offers typed views for angle, distance, their accuracy and precision, and tilt
  /// and time. Each view is a bare pointer that the matching SWIGUpcast entry can adjust to its
  /// base type. getObservationType returns the observation's kind as an int.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITSObservationProxy_getAngleAccuracyObservation")]
  public static extern IntPtr ITSObservationProxy_getAngleAccuracyObservation(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITSObservationProxy_getAngleObservation")]
  public static extern IntPtr ITSObservationProxy_getAngleObservation(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITSObservationProxy_getAnglePrecisionObservation")]
  public static extern IntPtr ITSObservationProxy_getAnglePrecisionObservation(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITSObservationProxy_getDistanceAccuracyObservation")]
  public static extern IntPtr ITSObservationProxy_getDistanceAccuracyObservation(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITSObservationProxy_getDistanceObservation")]
  public static extern IntPtr ITSObservationProxy_getDistanceObservation(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITSObservationProxy_getDistancePrecisionObservation")]
  public static extern IntPtr ITSObservationProxy_getDistancePrecisionObservation(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITSObservationProxy_getObservationType")]
  public static extern int ITSObservationProxy_getObservationType(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITSObservationProxy_getTiltObservation")]
  public static extern IntPtr ITSObservationProxy_getTiltObservation(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITSObservationProxy_getTimeObservation")]
  public static extern IntPtr ITSObservationProxy_getTimeObservation(HandleRef jarg1);

  /// <summary>
  /// Takes a generic aiming-parameter handle and returns a bare pointer for the knob-speed type.
  /// The signature cannot signal a mismatch, so the caller checks
  /// ITargetAimingParameterProxy_getTargetAimingParameterType first.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetAimingParameterProxy2ITargetAimingParameterKnobSpeedProxy")]
  public static extern IntPtr ITargetAimingParameterProxy2ITargetAimingParameterKnobSpeedProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetAimingParameterProxy2ITargetAimingParameterLostTargetFollowTimeProxy")]
  public static extern IntPtr ITargetAimingParameterProxy2ITargetAimingParameterLostTargetFollowTimeProxy(HandleRef jarg1);

  /// <summary>
  /// Returns the parameter kind as an int, so a caller can pick between the two conversion entries
  /// above. A conversion chosen for the wrong kind still returns a pointer, and nothing in the
  /// signature marks it as invalid.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetAimingParameterProxy_getTargetAimingParameterType")]
  public static extern int ITargetAimingParameterProxy_getTargetAimingParameterType(HandleRef jarg1);

  /// <summary>
  /// Registers a delegate like a director_connect entry despite its different name. The delegate is
  /// marshalled to a function pointer and must stay referenced by managed code for the listener's
  /// whole native lifetime.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetChangedListenerProxy_director_callback")]
  public static extern void ITargetChangedListenerProxy_director_callback(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetChangedListenerProxy.SwigDelegateITargetChangedListenerProxy_0 jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetChangedListenerProxy_targetChanged")]
  public static extern void ITargetChangedListenerProxy_targetChanged(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The target interface has one typed accessor per target kind. ITargetProxy_getTargetType below
  /// reports which kind a target is, and a caller uses the accessor that matches it.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getBrimeto360MiniTarget")]
  public static extern IntPtr ITargetProxy_getBrimeto360MiniTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getBrimeto360PassiveTarget")]
  public static extern IntPtr ITargetProxy_getBrimeto360PassiveTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getBrimeto360Target")]
  public static extern IntPtr ITargetProxy_getBrimeto360Target(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getBrimetoActiveTrack360Target")]
  public static extern IntPtr ITargetProxy_getBrimetoActiveTrack360Target(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getBrimetoMultiTrackMachineControlTarget")]
  public static extern IntPtr ITargetProxy_getBrimetoMultiTrackMachineControlTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getBrimetoMultiTrackPassiveTarget")]
  public static extern IntPtr ITargetProxy_getBrimetoMultiTrackPassiveTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getBrimetoMultiTrackTarget")]
  public static extern IntPtr ITargetProxy_getBrimetoMultiTrackTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getCateye360DegreeTarget")]
  public static extern IntPtr ITargetProxy_getCateye360DegreeTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getCateyeStickerTarget")]
  public static extern IntPtr ITargetProxy_getCateyeStickerTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getDirectReflexAdvancedTarget")]
  public static extern IntPtr ITargetProxy_getDirectReflexAdvancedTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getDirectReflexHighPowerLaserTarget")]
  public static extern IntPtr ITargetProxy_getDirectReflexHighPowerLaserTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getDirectReflexTarget")]
  public static extern IntPtr ITargetProxy_getDirectReflexTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getGreenHighPowerLaserTarget")]
  public static extern IntPtr ITargetProxy_getGreenHighPowerLaserTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getPrism360DegreeTarget")]
  public static extern IntPtr ITargetProxy_getPrism360DegreeTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getPrismAdvancedTarget")]
  public static extern IntPtr ITargetProxy_getPrismAdvancedTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getPrismFinelockLongRangeTarget")]
  public static extern IntPtr ITargetProxy_getPrismFinelockLongRangeTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getPrismFinelockTarget")]
  public static extern IntPtr ITargetProxy_getPrismFinelockTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getPrismIdTarget")]
  public static extern IntPtr ITargetProxy_getPrismIdTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getPrismLongRangeTarget")]
  public static extern IntPtr ITargetProxy_getPrismLongRangeTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getPrismTarget")]
  public static extern IntPtr ITargetProxy_getPrismTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getPrismWithSizeTarget")]
  public static extern IntPtr ITargetProxy_getPrismWithSizeTarget(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getReflectiveFoilStickerTarget")]
  public static extern IntPtr ITargetProxy_getReflectiveFoilStickerTarget(HandleRef jarg1);

  /// <summary>
  /// Returns the target kind as a 32-bit int, the same managed type taken by
  /// ISsiTargetsProxy_createTarget and ISsiTargetsProxy_isTargetSupported.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITargetProxy_getTargetType")]
  public static extern int ITargetProxy_getTargetType(HandleRef jarg1);

  /// <summary>
  /// Connects a single delegate to the tilt-changed listener. Keep it referenced until
  /// delete_ITiltChangedListenerProxy has returned.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITiltChangedListenerProxy_director_connect")]
  public static extern void ITiltChangedListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITiltChangedListenerProxy.SwigDelegateITiltChangedListenerProxy_0 jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITiltChangedListenerProxy_tiltChanged")]
  public static extern void ITiltChangedListenerProxy_tiltChanged(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITiltCompensatorCalibrationProxy_SWIGUpcast")]
  public static extern IntPtr ITiltCompensatorCalibrationProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITiltObservationProxy_SWIGUpcast")]
  public static extern IntPtr ITiltObservationProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Sighting and trunnion are two doubles read in separate calls, the same pair that
  /// LevelTiltProxy and ITiltOffsetProxy report. The three types are distinct native objects, and
  /// each needs its own handle.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITiltObservationProxy_getSighting")]
  public static extern double ITiltObservationProxy_getSighting(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITiltObservationProxy_getTrunnion")]
  public static extern double ITiltObservationProxy_getTrunnion(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITiltOffsetProxy_SWIGUpcast")]
  public static extern IntPtr ITiltOffsetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITiltOffsetProxy_getSighting")]
  public static extern double ITiltOffsetProxy_getSighting(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITiltOffsetProxy_getTrunnion")]
  public static extern double ITiltOffsetProxy_getTrunnion(HandleRef jarg1);

  /// <summary>
  /// Delegates for this listener are attached through
  /// csharp_override_tiltStateChangedFromSWIGStorageToSWIGhandler rather than through a
  /// director_connect entry.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITiltStateChangedListenerProxy_tiltStateChanged")]
  public static extern void ITiltStateChangedListenerProxy_tiltStateChanged(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITimeObservationProxy_SWIGUpcast")]
  public static extern IntPtr ITimeObservationProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The tick count comes back as a 64-bit long, so it does not wrap at 32 bits on this side.
  /// getTimeUtc returns a double whose epoch and unit are defined natively.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITimeObservationProxy_getTickCount")]
  public static extern long ITimeObservationProxy_getTickCount(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITimeObservationProxy_getTimeUtc")]
  public static extern double ITimeObservationProxy_getTimeUtc(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITrackerCollimationErrorProxy_SWIGUpcast")]
  public static extern IntPtr ITrackerCollimationErrorProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITurnToFeatureDualSpeedProxy_SWIGUpcast")]
  public static extern IntPtr ITurnToFeatureDualSpeedProxy_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Dual-speed turn-to keeps separate horizontal and vertical speeds plus a maximum. Each setter
  /// passes its double unchanged, so keeping either speed within getMaximumSpeed is the caller's
  /// job.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITurnToFeatureDualSpeedProxy_getHorizontalAngleSpeed")]
  public static extern double ITurnToFeatureDualSpeedProxy_getHorizontalAngleSpeed(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITurnToFeatureDualSpeedProxy_getMaximumSpeed")]
  public static extern double ITurnToFeatureDualSpeedProxy_getMaximumSpeed(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITurnToFeatureDualSpeedProxy_getVerticalAngleSpeed")]
  public static extern double ITurnToFeatureDualSpeedProxy_getVerticalAngleSpeed(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITurnToFeatureDualSpeedProxy_setHorizontalAngleSpeed")]
  public static extern void ITurnToFeatureDualSpeedProxy_setHorizontalAngleSpeed(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITurnToFeatureDualSpeedProxy_setVerticalAngleSpeed")]
  public static extern void ITurnToFeatureDualSpeedProxy_setVerticalAngleSpeed(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITurningStateChangedListenerProxy_director_connect")]
  public static extern void ITurningStateChangedListenerProxy_director_connect(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITurningStateChangedListenerProxy.TurningStateChangedCallback jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ITurningStateChangedListenerProxy_onTurningStateChanged")]
  public static extern void ITurningStateChangedListenerProxy_onTurningStateChanged(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="MeasurementStateChangedEventProxy_getMeasurementState")]
  public static extern int MeasurementStateChangedEventProxy_getMeasurementState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="MeasurementTypeVector_getitem")]
  public static extern int MeasurementTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="MeasurementTypeVector_size")]
  public static extern uint MeasurementTypeVector_size(HandleRef jarg1);

  /// <summary>
  /// PointProxy has X and Y integer fields, read and written by separate calls. new_PointProxy
  /// below comes in two overloads, one of which sets both at construction.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="PointProxy_X_get")]
  public static extern int PointProxy_X_get(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="PointProxy_X_set")]
  public static extern void PointProxy_X_set(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="PointProxy_Y_get")]
  public static extern int PointProxy_Y_get(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="PointProxy_Y_set")]
  public static extern void PointProxy_Y_set(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="Prism360DegreeTargetLockModeVector_getitem")]
  public static extern int Prism360DegreeTargetLockModeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="Prism360DegreeTargetLockModeVector_size")]
  public static extern uint Prism360DegreeTargetLockModeVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="RadioModeVector_getitem")]
  public static extern int RadioModeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="RadioModeVector_size")]
  public static extern uint RadioModeVector_size(HandleRef jarg1);

  /// <summary>
  /// Returns the container's observation list as a bare pointer. No ownership passes with it, so it
  /// is read while the container is alive.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="TSObservationContainerProxy_getObservations")]
  public static extern IntPtr TSObservationContainerProxy_getObservations(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="TurnToFeatureTypeVector_getitem")]
  public static extern int TurnToFeatureTypeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="TurnToFeatureTypeVector_size")]
  public static extern uint TurnToFeatureTypeVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="TurningStateChangedEventProxy_getTurningState")]
  public static extern int TurningStateChangedEventProxy_getTurningState(HandleRef jarg1);

  /// <summary>
  /// The entries from abg through ach are bound by their export names exactly as written. They come
  /// in groups of four signatures: a uint from one handle, an int from a handle and an int, a bare
  /// pointer from no arguments, and a void taking one handle.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="abg")]
  public static extern uint abg(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="abh")]
  public static extern int abh(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="abi")]
  public static extern IntPtr abi();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="abj")]
  public static extern void abj(HandleRef jarg1);

  /// <summary>
  /// This is the second group of the same four signatures. Its exports differ only by name, so the
  /// compiler cannot tell a pointer meant for one group from one meant for another.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="abk")]
  public static extern uint abk(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="abl")]
  public static extern int abl(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="abm")]
  public static extern IntPtr abm();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="abn")]
  public static extern void abn(HandleRef jarg1);

  /// <summary>
  /// The third group is again bound verbatim. The int argument of acf is passed by value as 32
  /// bits, and the result of acg is a bare pointer carrying no ownership information.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ace")]
  public static extern uint ace(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="acf")]
  public static extern int acf(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="acg")]
  public static extern IntPtr acg();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="ach")]
  public static extern void ach(HandleRef jarg1);

  /// <summary>
  /// Attaches the tilt-state delegate to a listener handle under an export name unlike the
  /// director_connect entries. The delegate is marshalled to a function pointer and must stay
  /// referenced while the listener can fire.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="csharp_override_tiltStateChangedFromSWIGStorageToSWIGhandler")]
  public static extern void csharp_override_tiltStateChangedFromSWIGStorageToSWIGhandler(HandleRef jarg1, global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITiltStateChangedListenerProxy.SwigDelegateITiltStateChangedListenerProxy_0 jarg2);

  /// <summary>
  /// The delete entries without the CSharp_ prefix behave like those with it: one handle in,
  /// nothing back, and one call per owned pointer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ButtonTypeVector")]
  public static extern void delete_ButtonTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_DataUpdate")]
  public static extern void delete_DataUpdate(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_DisplayElementTypeVector")]
  public static extern void delete_DisplayElementTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_IButtonListenerProxy")]
  public static extern void delete_IButtonListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ICalibrationRequirementSlopeDistanceProxy")]
  public static extern void delete_ICalibrationRequirementSlopeDistanceProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ICalibrationRequirementVerticalAngleProxy")]
  public static extern void delete_ICalibrationRequirementVerticalAngleProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITSObservationProxy")]
  public static extern void delete_ITSObservationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITargetAimingParameterProxy")]
  public static extern void delete_ITargetAimingParameterProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITargetChangedListenerProxy")]
  public static extern void delete_ITargetChangedListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITargetProxy")]
  public static extern void delete_ITargetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITiltChangedListenerProxy")]
  public static extern void delete_ITiltChangedListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITiltCompensatorCalibrationProxy")]
  public static extern void delete_ITiltCompensatorCalibrationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITiltObservationProxy")]
  public static extern void delete_ITiltObservationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITiltOffsetProxy")]
  public static extern void delete_ITiltOffsetProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITiltStateChangedListenerProxy")]
  public static extern void delete_ITiltStateChangedListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITimeObservationProxy")]
  public static extern void delete_ITimeObservationProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITrackerCollimationErrorProxy")]
  public static extern void delete_ITrackerCollimationErrorProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITurnToFeatureDualSpeedProxy")]
  public static extern void delete_ITurnToFeatureDualSpeedProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_ITurningStateChangedListenerProxy")]
  public static extern void delete_ITurningStateChangedListenerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_MeasurementStateChangedEventProxy")]
  public static extern void delete_MeasurementStateChangedEventProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_MeasurementTypeVector")]
  public static extern void delete_MeasurementTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_PointProxy")]
  public static extern void delete_PointProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_Prism360DegreeTargetLockModeVector")]
  public static extern void delete_Prism360DegreeTargetLockModeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_RadioModeVector")]
  public static extern void delete_RadioModeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_TSObservationContainerProxy")]
  public static extern void delete_TSObservationContainerProxy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_TurnToFeatureTypeVector")]
  public static extern void delete_TurnToFeatureTypeVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="delete_TurningStateChangedEventProxy")]
  public static extern void delete_TurningStateChangedEventProxy(HandleRef jarg1);

  /// <summary>
  /// These three free functions take a handle and return a bare pointer, with no interface prefix
  /// in their export names. Only the EntryPoint string ties each one to its native function.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="getTiltCompensatorCalibration")]
  public static extern IntPtr getTiltCompensatorCalibration(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="getTiltOffset")]
  public static extern IntPtr getTiltOffset(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="getTrackerCollimationError")]
  public static extern IntPtr getTrackerCollimationError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_ButtonTypeVector")]
  public static extern IntPtr new_ButtonTypeVector();

  /// <summary>
  /// Builds an update from an existing handle. The result is a separate pointer released through
  /// delete_DataUpdate, whatever happens to the handle passed in.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_DataUpdate")]
  public static extern IntPtr new_DataUpdate(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_DisplayElementTypeVector")]
  public static extern IntPtr new_DisplayElementTypeVector();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_IButtonListenerProxy")]
  public static extern IntPtr new_IButtonListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_ITargetChangedListenerProxy")]
  public static extern IntPtr new_ITargetChangedListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_ITiltChangedListenerProxy")]
  public static extern IntPtr new_ITiltChangedListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_ITiltStateChangedListenerProxy")]
  public static extern IntPtr new_ITiltStateChangedListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_ITurningStateChangedListenerProxy")]
  public static extern IntPtr new_ITurningStateChangedListenerProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_MeasurementStateChangedEventProxy")]
  public static extern IntPtr new_MeasurementStateChangedEventProxy(int jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_MeasurementTypeVector")]
  public static extern IntPtr new_MeasurementTypeVector();

  /// <summary>
  /// Two C# overloads share the name new_PointProxy but bind different exports, __SWIG_0 and
  /// __SWIG_1, through EntryPoint. C# overload resolution picks by argument count, so
  /// new_PointProxy() calls the first and new_PointProxy(x, y) the second.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_PointProxy__SWIG_0")]
  public static extern IntPtr new_PointProxy();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_PointProxy__SWIG_1")]
  public static extern IntPtr new_PointProxy(int jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_Prism360DegreeTargetLockModeVector")]
  public static extern IntPtr new_Prism360DegreeTargetLockModeVector();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_RadioModeVector")]
  public static extern IntPtr new_RadioModeVector();

  /// <summary>
  /// __SWIG_0 and __SWIG_2 both take exactly one HandleRef, so their signatures are identical. Only
  /// the managed method name decides which native constructor runs, and choosing the wrong one
  /// compiles and links without error.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_TSObservationContainerProxy__SWIG_0")]
  public static extern IntPtr new_TSObservationContainerProxy__SWIG_0(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_TSObservationContainerProxy__SWIG_1")]
  public static extern IntPtr new_TSObservationContainerProxy__SWIG_1();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_TSObservationContainerProxy__SWIG_2")]
  public static extern IntPtr new_TSObservationContainerProxy__SWIG_2(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_TurnToFeatureTypeVector")]
  public static extern IntPtr new_TurnToFeatureTypeVector();

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="new_TurningStateChangedEventProxy")]
  public static extern IntPtr new_TurningStateChangedEventProxy(int jarg1);

  /// <summary>
  /// The laser mode is an int with a getter and setter. getDistance and setDistance below carry a
  /// double, and getState returns a read-only int.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IGreenHighPowerLaserTargetProxy_getLaserMode")]
  public static extern int CSharp_IGreenHighPowerLaserTargetProxy_getLaserMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IGreenHighPowerLaserTargetProxy_setLaserMode")]
  public static extern void CSharp_IGreenHighPowerLaserTargetProxy_setLaserMode(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IGreenHighPowerLaserTargetProxy_getDistance")]
  public static extern double CSharp_IGreenHighPowerLaserTargetProxy_getDistance(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IGreenHighPowerLaserTargetProxy_setDistance")]
  public static extern void CSharp_IGreenHighPowerLaserTargetProxy_setDistance(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IGreenHighPowerLaserTargetProxy_getState")]
  public static extern int CSharp_IGreenHighPowerLaserTargetProxy_getState(HandleRef jarg1);

  /// <summary>
  /// The working mode of the advanced prism target is a 32-bit int in both getWorkingMode and
  /// setWorkingMode. listSupportedWorkingModes returns the accepted values as a native list
  /// pointer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismAdvancedTargetProxy_getWorkingMode")]
  public static extern int CSharp_IPrismAdvancedTargetProxy_getWorkingMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismAdvancedTargetProxy_setWorkingMode")]
  public static extern void CSharp_IPrismAdvancedTargetProxy_setWorkingMode(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismAdvancedTargetProxy_getState")]
  public static extern int CSharp_IPrismAdvancedTargetProxy_getState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismAdvancedTargetProxy_listSupportedWorkingModes")]
  public static extern IntPtr CSharp_IPrismAdvancedTargetProxy_listSupportedWorkingModes(HandleRef jarg1);

  /// <summary>
  /// The target ID is a 32-bit int. listSupportedTargetIds returns the accepted IDs as a native
  /// list pointer, so a caller checks membership there before setTargetId, which returns no status.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismIdTargetProxy_getTargetId")]
  public static extern int CSharp_IPrismIdTargetProxy_getTargetId(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismIdTargetProxy_setTargetId")]
  public static extern void CSharp_IPrismIdTargetProxy_setTargetId(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismIdTargetProxy_listSupportedTargetIds")]
  public static extern IntPtr CSharp_IPrismIdTargetProxy_listSupportedTargetIds(HandleRef jarg1);

  /// <summary>
  /// The target size is a double, passed by value in both directions.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismWithSizeTargetProxy_getTargetSize")]
  public static extern double CSharp_IPrismWithSizeTargetProxy_getTargetSize(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrismWithSizeTargetProxy_setTargetSize")]
  public static extern void CSharp_IPrismWithSizeTargetProxy_setTargetSize(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The lock mode follows the same get, set and list pattern as the working mode above.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrism360DegreeTargetProxy_getTargetLockMode")]
  public static extern int CSharp_IPrism360DegreeTargetProxy_getTargetLockMode(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrism360DegreeTargetProxy_setTargetLockMode")]
  public static extern void CSharp_IPrism360DegreeTargetProxy_setTargetLockMode(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IPrism360DegreeTargetProxy_listSupportedTargetLockModes")]
  public static extern IntPtr CSharp_IPrism360DegreeTargetProxy_listSupportedTargetLockModes(HandleRef jarg1);

  /// <summary>
  /// The trunnion axis error is a single double, unlike the collimation error, which has horizontal
  /// and vertical parts.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ITrunnionAxisErrorProxy_getAngle")]
  public static extern double CSharp_ITrunnionAxisErrorProxy_getAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IGreenHighPowerLaserCollimationErrorProxy_getHorizontalAngle")]
  public static extern double CSharp_IGreenHighPowerLaserCollimationErrorProxy_getHorizontalAngle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IGreenHighPowerLaserCollimationErrorProxy_getVerticalAngle")]
  public static extern double CSharp_IGreenHighPowerLaserCollimationErrorProxy_getVerticalAngle(HandleRef jarg1);

  /// <summary>
  /// Each calibration result gives two accessors, both returning bare pointers: one for the result
  /// interface itself and one for the error object it carries.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICalibrationResultCollimationErrorProxy_getCalibrationResultCollimationError")]
  public static extern IntPtr CSharp_ICalibrationResultCollimationErrorProxy_getCalibrationResultCollimationError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICalibrationResultCollimationErrorProxy_getCollimationError")]
  public static extern IntPtr CSharp_ICalibrationResultCollimationErrorProxy_getCollimationError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICalibrationResultTrunnionAxisErrorProxy_getCalibrationResultTrunnionAxisError")]
  public static extern IntPtr CSharp_ICalibrationResultTrunnionAxisErrorProxy_getCalibrationResultTrunnionAxisError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICalibrationResultTrunnionAxisErrorProxy_getTrunnionAxisError")]
  public static extern IntPtr CSharp_ICalibrationResultTrunnionAxisErrorProxy_getTrunnionAxisError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICalibrationResultGHPLCollimationErrorProxy_getCalibrationResultGHPLCollimationError")]
  public static extern IntPtr CSharp_ICalibrationResultGHPLCollimationErrorProxy_getCalibrationResultGHPLCollimationError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ICalibrationResultGHPLCollimationErrorProxy_getGHPLCollimationError")]
  public static extern IntPtr CSharp_ICalibrationResultGHPLCollimationErrorProxy_getGHPLCollimationError(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiIdleAnglesProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiIdleAnglesProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiIdleAnglesProxy_getSsiIdleAngles")]
  public static extern IntPtr CSharp_ISsiIdleAnglesProxy_getSsiIdleAngles(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiIdleAnglesProxy_getIdleAngles")]
  public static extern IntPtr CSharp_ISsiIdleAnglesProxy_getIdleAngles(HandleRef jarg1);

  /// <summary>
  /// Starting and stopping idle-angle streaming take only the handle. As with tilt streaming, the
  /// calls carry no state, so a second start or stop goes to native code unchanged.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiIdleAnglesProxy_startStreamingIdleAngles")]
  public static extern void CSharp_ISsiIdleAnglesProxy_startStreamingIdleAngles(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiIdleAnglesProxy_stopStreamingIdleAngles")]
  public static extern void CSharp_ISsiIdleAnglesProxy_stopStreamingIdleAngles(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiFaceProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiFaceProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiFaceProxy_getSsiFace")]
  public static extern IntPtr CSharp_ISsiFaceProxy_getSsiFace(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiFaceProxy_listSupportedInstrumentFaces")]
  public static extern IntPtr CSharp_ISsiFaceProxy_listSupportedInstrumentFaces(HandleRef jarg1);

  /// <summary>
  /// The face is an int. changeFace takes only the handle and no target face, so the face reached
  /// is decided natively, and getFace reads it afterwards.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiFaceProxy_getFace")]
  public static extern int CSharp_ISsiFaceProxy_getFace(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiFaceProxy_changeFace")]
  public static extern void CSharp_ISsiFaceProxy_changeFace(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiJoystickProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiJoystickProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiJoystickProxy_getSsiJoystick")]
  public static extern IntPtr CSharp_ISsiJoystickProxy_getSsiJoystick(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiJoystickProxy_getTurningState")]
  public static extern int CSharp_ISsiJoystickProxy_getTurningState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiJoystickProxy_listSupportedTurnTypes")]
  public static extern IntPtr CSharp_ISsiJoystickProxy_listSupportedTurnTypes(HandleRef jarg1);

  /// <summary>
  /// createTurn builds a turn object for the given int and returns it bare. startJoystick takes
  /// that object by handle, and stopJoystick needs only the joystick handle.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiJoystickProxy_createTurn")]
  public static extern IntPtr CSharp_ISsiJoystickProxy_createTurn(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiJoystickProxy_startJoystick")]
  public static extern void CSharp_ISsiJoystickProxy_startJoystick(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiJoystickProxy_stopJoystick")]
  public static extern void CSharp_ISsiJoystickProxy_stopJoystick(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurementProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiMeasurementProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurementProxy_getSsiMeasurement")]
  public static extern IntPtr CSharp_ISsiMeasurementProxy_getSsiMeasurement(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurementProxy_getMeasurementState")]
  public static extern int CSharp_ISsiMeasurementProxy_getMeasurementState(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurementProxy_listSupportedMeasurementTypes")]
  public static extern IntPtr CSharp_ISsiMeasurementProxy_listSupportedMeasurementTypes(HandleRef jarg1);

  /// <summary>
  /// Unlike the single-int checks elsewhere, this isSupported takes two ints. Both are passed by
  /// value, and the answer comes back as a four-byte BOOL.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurementProxy_isSupported")]
  public static extern bool CSharp_ISsiMeasurementProxy_isSupported(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurementProxy_createMeasurementParameter")]
  public static extern IntPtr CSharp_ISsiMeasurementProxy_createMeasurementParameter(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The IntPtr[] is pinned for the call and passed as a pointer to its first element. An array
  /// carries no length across the boundary, so the trailing int travels beside it. Native code must
  /// not keep the array pointer after returning, because the array may move once unpinned. A null
  /// array arrives as a null pointer, and this variant returns a bare pointer.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurementProxy_measure")]
  public static extern IntPtr CSharp_ISsiMeasurementProxy_measure(HandleRef jarg1, int jarg2, IntPtr[] jarg3, int jarg4);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurementProxy_cancelMeasure")]
  public static extern void CSharp_ISsiMeasurementProxy_cancelMeasure(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurePointsProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiMeasurePointsProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurePointsProxy_getSsiMeasurePoints")]
  public static extern IntPtr CSharp_ISsiMeasurePointsProxy_getSsiMeasurePoints(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurePointsProxy_isSupported")]
  public static extern bool CSharp_ISsiMeasurePointsProxy_isSupported(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurePointsProxy_createMeasurementParameter")]
  public static extern IntPtr CSharp_ISsiMeasurePointsProxy_createMeasurementParameter(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Same array rule as ISsiMeasurementProxy_measure: the array is pinned only during the call and
  /// passed as a pointer to its first element, with an int beside it. This variant returns nothing.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurePointsProxy_measure")]
  public static extern void CSharp_ISsiMeasurePointsProxy_measure(HandleRef jarg1, IntPtr[] jarg2, int jarg3);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiMeasurePointsProxy_cancelMeasure")]
  public static extern void CSharp_ISsiMeasurePointsProxy_cancelMeasure(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiSearchProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiSearchProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiSearchProxy_getSsiSearch")]
  public static extern IntPtr CSharp_ISsiSearchProxy_getSsiSearch(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiSearchProxy_addSearchStateChangedListener")]
  public static extern void CSharp_ISsiSearchProxy_addSearchStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiSearchProxy_removeSearchStateChangedListener")]
  public static extern void CSharp_ISsiSearchProxy_removeSearchStateChangedListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiSearchProxy_listSupportedSearchParameterTypes")]
  public static extern IntPtr CSharp_ISsiSearchProxy_listSupportedSearchParameterTypes(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiSearchProxy_createParameter")]
  public static extern IntPtr CSharp_ISsiSearchProxy_createParameter(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Takes a target handle, so a target object must already exist, for example one from
  /// ISsiTargetsProxy_createTarget, before this check can run.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiSearchProxy_isTargetSupported")]
  public static extern bool CSharp_ISsiSearchProxy_isTargetSupported(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiSearchProxy_search")]
  public static extern void CSharp_ISsiSearchProxy_search(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiSearchProxy_cancelSearch")]
  public static extern void CSharp_ISsiSearchProxy_cancelSearch(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiServoProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoProxy_getSsiServo")]
  public static extern IntPtr CSharp_ISsiServoProxy_getSsiServo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoProxy_isSupported")]
  public static extern bool CSharp_ISsiServoProxy_isSupported(HandleRef jarg1, int jarg2);

  /// <summary>
  /// isFeatureSupported takes two ints, while createTurnToFeature and createTurnToParameter take
  /// one each. turnTo then receives a single object by handle.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoProxy_isFeatureSupported")]
  public static extern bool CSharp_ISsiServoProxy_isFeatureSupported(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoProxy_createTurnToParameter")]
  public static extern IntPtr CSharp_ISsiServoProxy_createTurnToParameter(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoProxy_createTurnToFeature")]
  public static extern IntPtr CSharp_ISsiServoProxy_createTurnToFeature(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoProxy_turnTo")]
  public static extern void CSharp_ISsiServoProxy_turnTo(HandleRef jarg1, HandleRef jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoProxy_cancelTurnTo")]
  public static extern void CSharp_ISsiServoProxy_cancelTurnTo(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiReticleProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiReticleProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiReticleProxy_getSsiReticle")]
  public static extern IntPtr CSharp_ISsiReticleProxy_getSsiReticle(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiReticleProxy_getReticleBrightness")]
  public static extern int CSharp_ISsiReticleProxy_getReticleBrightness(HandleRef jarg1);

  /// <summary>
  /// Reticle and plummet brightness are plain ints with a getter and setter. These entries carry no
  /// range, so any limit is enforced on the native side, if at all.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiReticleProxy_setReticleBrightness")]
  public static extern void CSharp_ISsiReticleProxy_setReticleBrightness(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiLaserPlummetProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiLaserPlummetProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiLaserPlummetProxy_getSsiLaserPlummet")]
  public static extern IntPtr CSharp_ISsiLaserPlummetProxy_getSsiLaserPlummet(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiLaserPlummetProxy_getBrightness")]
  public static extern int CSharp_ISsiLaserPlummetProxy_getBrightness(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiLaserPlummetProxy_setBrightness")]
  public static extern void CSharp_ISsiLaserPlummetProxy_setBrightness(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiHorizontalAngleAdjustmentProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiHorizontalAngleAdjustmentProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiHorizontalAngleAdjustmentProxy_getSsiHorizontalAngleAdjustment")]
  public static extern IntPtr CSharp_ISsiHorizontalAngleAdjustmentProxy_getSsiHorizontalAngleAdjustment(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiHorizontalAngleAdjustmentProxy_getHorizontalAngleOffset")]
  public static extern double CSharp_ISsiHorizontalAngleAdjustmentProxy_getHorizontalAngleOffset(HandleRef jarg1);

  /// <summary>
  /// The horizontal angle offset is a double, set and read through separate calls and passed
  /// through unchanged.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiHorizontalAngleAdjustmentProxy_setHorizontalAngleOffset")]
  public static extern void CSharp_ISsiHorizontalAngleAdjustmentProxy_setHorizontalAngleOffset(HandleRef jarg1, double jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiDisplayProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiDisplayProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiDisplayProxy_getSsiDisplay")]
  public static extern IntPtr CSharp_ISsiDisplayProxy_getSsiDisplay(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiCommunicationQualityProxy_SWIGUpcast")]
  public static extern IntPtr CSharp_ISsiCommunicationQualityProxy_SWIGUpcast(IntPtr jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiCommunicationQualityProxy_getSsiCommunicationQuality")]
  public static extern IntPtr CSharp_ISsiCommunicationQualityProxy_getSsiCommunicationQuality(HandleRef jarg1);

  /// <summary>
  /// turnToAngles passes two doubles directly, without the parameter objects that turnTo takes by
  /// handle. The pair follows the native parameter order.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_ISsiServoProxy_turnToAngles")]
  public static extern void CSharp_ISsiServoProxy_turnToAngles(HandleRef jarg1, double jarg2, double jarg3);

  /// <summary>
  /// Slope distance, its accuracy and its precision are separate doubles, each read from its own
  /// observation view. The view pointers come from the ITSObservationProxy accessors above.
  /// </summary>
  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDistanceObservationProxy_getSlopeDistance")]
  public static extern double CSharp_IDistanceObservationProxy_getSlopeDistance(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDistanceAccuracyObservationProxy_getSlopeDistanceAccuracy")]
  public static extern double CSharp_IDistanceAccuracyObservationProxy_getSlopeDistanceAccuracy(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.TotalStation", EntryPoint="CSharp_IDistancePrecisionObservationProxy_getSlopeDistancePrecision")]
  public static extern double CSharp_IDistancePrecisionObservationProxy_getSlopeDistancePrecision(HandleRef jarg1);
}
}
