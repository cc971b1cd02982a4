/*
 * Hands out the feature interfaces of a driver-proxy sensor as adapter objects that are built on
 * first request and then cached. The constructor passes the Android driver proxy and the shared
 * type mapping to the base class. GetInterface<T> first checks support, then the cache, then
 * builds an adapter around the native interface that _sensorProxy.getInterface returns for the
 * matching SsiInterfaceTypeProxy value, and stores it under typeof(T). Adapters receive this
 * sensor as well. TrackLightBridge, for one, keeps it to check that ConnectionState is Open on
 * construction and before every call.
 */
using TotalStationTargets;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.DriverProxy.Vision.Bridge.Features.Vision;
using Brimeto.Ssi.DriverProxy.Scanner.Bridge.Features.Scan;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.CommunicationQuality;
using Brimeto.Ssi.Interfaces.Display;
using Brimeto.Ssi.Interfaces.Joystick;
using Brimeto.Ssi.Interfaces.Servo;
using Brimeto.Ssi.Interfaces.ServiceInfo;
using Brimeto.Ssi.Interfaces.StatusLight;
using Brimeto.Ssi.Interfaces.Tilt;
using Brimeto.Ssi.Interfaces.Vision;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Corrections;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Search;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;
using Brimeto.Ssi.Interfaces.TotalStation.TargetAiming;
using Brimeto.Ssi.Interfaces.TotalStation.RadioConfigurationTS;
using Brimeto.Ssi.Interfaces.Scanner;
namespace TotalStationTargets
{
  #line default
  /// <summary>
  /// Default implementation of a SSI Driver on Android for interface based driver.
  /// </summary>
  internal class InterfaceProvidingSensor : ProxySensor
  {
    /// <summary>
    /// Creates a new instance of the driver proxy.
    /// </summary>
    /// <param name="driverProxy">Android driver proxy.</param>
    protected internal InterfaceProvidingSensor(IDriverProxy driverProxy)
      : base(driverProxy, InterfaceTypeMapping.Instance)
    {
    }
    #line 1 "_generated/proxytmpl-postimpl.android.txt"
    /// <summary>
    /// Gets a supported interface of the sensor proxy. 
    /// </summary>
    /// <typeparam name="T">The type of the interface. Usually the same as the type defined in driver.json "interface_map". </typeparam>
    /// <returns>The proxy interface object or the interface defined in @Proxy (or Default.@Proxy, etc.)</returns>
    public override T GetInterface<T>()
    {
      // Support is checked before the cache, so a type the sensor does not report as supported
      // never gets an adapter, even if a branch below exists for it.
      if (!IsSupported<T>())
      {
        // For the interface types requested here, default(T) is null, so callers get null rather
        // than an exception for an unsupported feature.
        return default(T);
      }
      // This check must come before the branches below, because Dictionary.Add throws
      // ArgumentException on a duplicate key. Without it, a second request for, say, ISsiServo
      // would throw instead of reusing the first ServoAdapter.
      if (_interfaceDictionary.ContainsKey(typeof(T)))
      {
        // A type already in the cache is delegated to the base implementation instead of building
        // a second adapter around a second native interface object.
        return base.GetInterface<T>();
      }

      // Every branch below follows the same steps: an exact typeof comparison, fetching the native
      // interface, wrapping it, adding it to the cache and returning it. Because the comparison is
      // by exact type, a request for a derived or base interface type matches none of them and
      // falls through to the end.
      if (typeof(T) == typeof(ISsiIdleAngles))
      {
        // If an adapter constructor throws, as TrackLightBridge does when the connection is not
        // Open, the Add below is never reached. Nothing is cached, so a later call tries again.
        IdleAnglesAdapter res = new IdleAnglesAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiIdleAnglesInterface));
        // The key must be the same type the branch tested. Otherwise the cache check above would
        // miss on the next call and Add would throw for the duplicate.
        _interfaceDictionary.Add(typeof(ISsiIdleAngles), res);
        // The cast goes through object because C# cannot convert a concrete adapter class directly
        // to an unconstrained type parameter. The cast succeeds only if the adapter actually
        // implements T.
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiFace))
      {
        FaceAdapter res = new FaceAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiFaceInterface));
        _interfaceDictionary.Add(typeof(ISsiFace), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiJoystick))
      {
        JoystickAdapter res = new JoystickAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiJoystickInterface));
        _interfaceDictionary.Add(typeof(ISsiJoystick), res);
        return (T)(object)res;
      }
      // Class names do not follow the interface names here or in several later branches, for
      // example ObservationContainerConverter serving ISsiMeasurement. When editing, keep each
      // key, SsiInterfaceTypeProxy value and adapter class paired by reading the branch, not by
      // the naming pattern.
      if (typeof(T) == typeof(ISsiMeasurement))
      {
        ObservationContainerConverter res = new ObservationContainerConverter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiMeasurementInterface));
        _interfaceDictionary.Add(typeof(ISsiMeasurement), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiMeasurePoints))
      {
        MeasurePointsAdapter res = new MeasurePointsAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiMeasurePointsInterface));
        _interfaceDictionary.Add(typeof(ISsiMeasurePoints), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiSearch))
      {
        SearchAdapter res = new SearchAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiSearchInterface));
        _interfaceDictionary.Add(typeof(ISsiSearch), res);
        return (T)(object)res;
      }
      // Multi-target search has its own key and native interface, separate from ISsiSearch above.
      // Requesting one does not create or cache the other.
      if (typeof(T) == typeof(ISsiMultiTargetSearch))
      {
        MultiTargetSearch res = new MultiTargetSearch(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiMultiTargetSearchInterface));
        _interfaceDictionary.Add(typeof(ISsiMultiTargetSearch), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiServo))
      {
        ServoAdapter res = new ServoAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiServoInterface));
        _interfaceDictionary.Add(typeof(ISsiServo), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiServoFocus))
      {
        ServoFocusAdapter res = new ServoFocusAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiServoFocusInterface));
        _interfaceDictionary.Add(typeof(ISsiServoFocus), res);
        return (T)(object)res;
      }
      // TargetsProvider is cached under ISsiTargets like the other adapters, so every caller
      // shares one instance and any state it holds.
      if (typeof(T) == typeof(ISsiTargets))
      {
        TargetsProvider res = new TargetsProvider(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiTargetsInterface));
        _interfaceDictionary.Add(typeof(ISsiTargets), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiTracking))
      {
        SsiTracking res = new SsiTracking(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiTrackingInterface));
        _interfaceDictionary.Add(typeof(ISsiTracking), res);
        return (T)(object)res;
      }
      // TrackLightBridge's constructor throws NotConnectedException unless the sensor's
      // ConnectionState is Open. Requesting this interface while disconnected therefore throws
      // here instead of returning null.
      if (typeof(T) == typeof(ISsiTrackLight))
      {
        // The bridge keeps this sensor and rechecks the connection before every track-light call,
        // so a cached instance still throws after the connection closes.
        TrackLightBridge res = new TrackLightBridge(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiTrackLightInterface));
        _interfaceDictionary.Add(typeof(ISsiTrackLight), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiTilt))
      {
        TiltSensor res = new TiltSensor(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiTiltInterface));
        _interfaceDictionary.Add(typeof(ISsiTilt), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiServiceInfo))
      {
        ServiceInfoAdapter res = new ServiceInfoAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiServiceInfoInterface));
        _interfaceDictionary.Add(typeof(ISsiServiceInfo), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiPpmCorrectionParameter))
      {
        PpmCorrectionParameterAdapter res = new PpmCorrectionParameterAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiPpmCorrectionParameterInterface));
        _interfaceDictionary.Add(typeof(ISsiPpmCorrectionParameter), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiPressure))
      {
        PressureAdapter res = new PressureAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiPressureInterface));
        _interfaceDictionary.Add(typeof(ISsiPressure), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiTiltCompensator))
      {
        TiltCompensator res = new TiltCompensator(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiTiltCompensatorInterface));
        _interfaceDictionary.Add(typeof(ISsiTiltCompensator), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiReticle))
      {
        ReticleAdapter res = new ReticleAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiReticleInterface));
        _interfaceDictionary.Add(typeof(ISsiReticle), res);
        return (T)(object)res;
      }
      // Beta interfaces are keyed by their Beta interface type and fetched with the Beta enum
      // value. The same pairing applies to the display and communication-quality branches below.
      if (typeof(T) == typeof(ISsiTargetAimingBeta))
      {
        TargetAimingAdapter res = new TargetAimingAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiTargetAimingInterfaceBeta));
        _interfaceDictionary.Add(typeof(ISsiTargetAimingBeta), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiTargetIdScanning))
      {
        TargetIdScanner res = new TargetIdScanner(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiTargetIdScanningInterface));
        _interfaceDictionary.Add(typeof(ISsiTargetIdScanning), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiCalibration))
      {
        SensorCalibrationBridge res = new SensorCalibrationBridge(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiCalibrationInterface));
        _interfaceDictionary.Add(typeof(ISsiCalibration), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiCorrectionValues))
      {
        CorrectionValuesAdapter res = new CorrectionValuesAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiCorrectionValuesInterface));
        _interfaceDictionary.Add(typeof(ISsiCorrectionValues), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiRadioConfigurationTS))
      {
        RadioConfigurationAdapter res = new RadioConfigurationAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiRadioConfigurationTSInterface));
        _interfaceDictionary.Add(typeof(ISsiRadioConfigurationTS), res);
        return (T)(object)res;
      }
      // Vision and scanner adapters are built with the same constructor shape as the total-station
      // adapters: this sensor plus the native interface object.
      if (typeof(T) == typeof(ISsiVision))
      {
        SsiVision res = new SsiVision(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiVisionInterface));
        _interfaceDictionary.Add(typeof(ISsiVision), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiScanner))
      {
        SsiScanner res = new SsiScanner(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiScannerInterface));
        _interfaceDictionary.Add(typeof(ISsiScanner), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiDisplayBeta))
      {
        DisplayAdapter res = new DisplayAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiDisplayInterfaceBeta));
        _interfaceDictionary.Add(typeof(ISsiDisplayBeta), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiStatusLight))
      {
        StatusLightAdapter res = new StatusLightAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiStatusLightInterface));
        _interfaceDictionary.Add(typeof(ISsiStatusLight), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiLaserPlummet))
      {
        LaserPlummetAdapter res = new LaserPlummetAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiLaserPlummetInterface));
        _interfaceDictionary.Add(typeof(ISsiLaserPlummet), res);
        return (T)(object)res;
      }
      if (typeof(T) == typeof(ISsiHorizontalAngleAdjustment))
      {
        HorizontalAngleAdjustmentAdapter res = new HorizontalAngleAdjustmentAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiHorizontalAngleAdjustmentInterface));
        _interfaceDictionary.Add(typeof(ISsiHorizontalAngleAdjustment), res);
        return (T)(object)res;
      }
      // This is the last explicit mapping. Adding a new feature means adding another branch of the
      // same shape above the fall-through.
      if (typeof(T) == typeof(ISsiCommunicationQualityBeta))
      {
        CommunicationQualityAdapter res = new CommunicationQualityAdapter(this, _sensorProxy.getInterface(SsiInterfaceTypeProxy.SsiCommunicationQualityInterfaceBeta));
        _interfaceDictionary.Add(typeof(ISsiCommunicationQualityBeta), res);
        return (T)(object)res;
      }
      // Reached only for types that pass IsSupported but have no branch above. The base
      // implementation decides what those return.
      return base.GetInterface<T>();
    }
    #line default
  }
}
