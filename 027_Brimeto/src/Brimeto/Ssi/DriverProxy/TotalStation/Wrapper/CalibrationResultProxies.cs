// The SWIG proxies of the total station's calibration results: each is a calibration result of the
// common wrapper, reached from it through its static cast getter, and hands out the error it found.
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using System.Runtime.InteropServices;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;

/// <summary>
/// Holds a calibration result that carries a collimation error; the pointer and the ownership flag
/// pass unchanged to the common calibration result proxy.
/// </summary>
public class ICalibrationResultCollimationErrorProxy : ICalibrationResultProxy {
  public ICalibrationResultCollimationErrorProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  /// <summary>
  /// Casts a common calibration result to this kind through the native binding: iObj's pointer goes
  /// in, and a zero pointer coming back gives null instead of a proxy, so callers must check for
  /// null before use.
  /// </summary>
  public static ICalibrationResultCollimationErrorProxy getCalibrationResultCollimationError(ICalibrationResultProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ICalibrationResultCollimationErrorProxy_getCalibrationResultCollimationError(ICalibrationResultProxy.getCPtr(iObj));
    // The proxy made here is given cMemoryOwn false, unlike the flag a caller may pass to the
    // constructor.
    ICalibrationResultCollimationErrorProxy ret = (cPtr == IntPtr.Zero) ? null : new ICalibrationResultCollimationErrorProxy(cPtr, false);
    // Checked only once the native call has returned: an error the native side left pending is
    // thrown here, and the proxy built on the line above is dropped with it, so no half-valid
    // result escapes.
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Reads this result's collimation error through this object's own pointer, with the same
  /// zero-pointer-to-null and pending-error rules as the cast getter; virtual, so a derived proxy
  /// can override it.
  /// </summary>
  public virtual ICollimationErrorProxy getCollimationError() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ICalibrationResultCollimationErrorProxy_getCollimationError(ICalibrationResultProxy.getCPtr(this));
    // The error proxy is likewise created with cMemoryOwn false.
    ICollimationErrorProxy ret = (cPtr == IntPtr.Zero) ? null : new ICollimationErrorProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>
/// Same shape as the collimation error result, for a result that carries a trunnion axis error.
/// </summary>
public class ICalibrationResultTrunnionAxisErrorProxy : ICalibrationResultProxy {
  public ICalibrationResultTrunnionAxisErrorProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  /// <summary>
  /// Gives null when the native cast hands back a zero pointer; a pending native error is thrown
  /// before anything is returned.
  /// </summary>
  public static ICalibrationResultTrunnionAxisErrorProxy getCalibrationResultTrunnionAxisError(ICalibrationResultProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ICalibrationResultTrunnionAxisErrorProxy_getCalibrationResultTrunnionAxisError(ICalibrationResultProxy.getCPtr(iObj));
    ICalibrationResultTrunnionAxisErrorProxy ret = (cPtr == IntPtr.Zero) ? null : new ICalibrationResultTrunnionAxisErrorProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Reads the trunnion axis error through this object's pointer; null for a zero pointer.
  /// </summary>
  public virtual ITrunnionAxisErrorProxy getTrunnionAxisError() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ICalibrationResultTrunnionAxisErrorProxy_getTrunnionAxisError(ICalibrationResultProxy.getCPtr(this));
    ITrunnionAxisErrorProxy ret = (cPtr == IntPtr.Zero) ? null : new ITrunnionAxisErrorProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

/// <summary>
/// Same shape again, for a result whose error is an IGreenHighPowerLaserCollimationErrorProxy.
/// </summary>
public class ICalibrationResultGHPLCollimationErrorProxy : ICalibrationResultProxy {
  public ICalibrationResultGHPLCollimationErrorProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  /// <summary>
  /// Casts iObj to this kind, with null for a zero pointer and a pending native error thrown after
  /// the call.
  /// </summary>
  public static ICalibrationResultGHPLCollimationErrorProxy getCalibrationResultGHPLCollimationError(ICalibrationResultProxy iObj) {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ICalibrationResultGHPLCollimationErrorProxy_getCalibrationResultGHPLCollimationError(ICalibrationResultProxy.getCPtr(iObj));
    ICalibrationResultGHPLCollimationErrorProxy ret = (cPtr == IntPtr.Zero) ? null : new ICalibrationResultGHPLCollimationErrorProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }

  /// <summary>
  /// Reads the error through this object's pointer; its return type is
  /// IGreenHighPowerLaserCollimationErrorProxy, while the method name keeps the short GHPL form.
  /// </summary>
  public virtual IGreenHighPowerLaserCollimationErrorProxy getGHPLCollimationError() {
    IntPtr cPtr = global::TotalStationTargets.NativeBindings.CSharp_ICalibrationResultGHPLCollimationErrorProxy_getGHPLCollimationError(ICalibrationResultProxy.getCPtr(this));
    IGreenHighPowerLaserCollimationErrorProxy ret = (cPtr == IntPtr.Zero) ? null : new IGreenHighPowerLaserCollimationErrorProxy(cPtr, false);
    if (global::TotalStationTargets.NativeBindings.PendingException.IsPending) throw global::TotalStationTargets.NativeBindings.PendingException.TakePendingException();
    return ret;
  }
}

}
