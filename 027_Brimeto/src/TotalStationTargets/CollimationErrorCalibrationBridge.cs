/*
 * Adapts a collimation-error calibration proxy to the CollimationErrorCalibration API. Requirement
 * types and requirements are translated in both directions through the CalibrationRequirementMap
 * table. Run parameters go through CalibrationParameterMap. Proxy steps are converted by a
 * CalibrationStepMapper, which is built from the same ProxySensor as the step-changed listener
 * container. Steps are fetched from the proxy once and cached, and the container's listener is
 * handed that same mapper whenever a subscriber is added.
 */
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;

namespace TotalStationTargets
{
  class CollimationErrorCalibrationBridge : CollimationErrorCalibration
  {
    private readonly ICollimationErrorCalibrationProxy _wrappedCollimationErrorCalibration;
    /// <summary>
    /// Shared by Steps and the event listener, so both convert proxy steps with this one mapper
    /// instance.
    /// </summary>
    private readonly CalibrationStepMapper _parameterMap;
    private readonly ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener> _stepEventBridge;

    /// <summary>
    /// Null until Steps is first read; after that the same cached list is returned on every read.
    /// </summary>
    private List<ICalibrationStep> _steps;
    /// <summary>
    /// Proxy step vector, kept alongside the mapped list once Steps has been read.
    /// </summary>
    private ICalibrationStepVector _calibrationSteps;

    public CollimationErrorCalibrationBridge(ProxySensor proxySensor, ICollimationErrorCalibrationProxy proxyObject)
    {
        _wrappedCollimationErrorCalibration = proxyObject;
        _parameterMap = new CalibrationStepMapper(proxySensor);
        _stepEventBridge = new ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener>(proxySensor);
    }

    public override void EndRunCalibration(System.IAsyncResult asyncResult)
    {
      AsyncHelper.EndMethod(asyncResult);
    }

    public override IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes()
    {
      // This is an iterator, so the proxy is only queried when the caller starts enumerating, and
      // each proxy type is mapped back to its interface key.
      foreach (CalibrationRequirementTypeProxy type in _wrappedCollimationErrorCalibration.listSupportedCalibrationRequirementTypes())
      {
        yield return MappingTable<CalibrationRequirementMap, CalibrationRequirementType, CalibrationRequirementTypeProxy>.Map.MapValueToKey(type);
      }
    }

    public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type)
    {
      // Maps the interface key to its proxy value, asks the proxy, then converts the proxy's
      // answer with ToRequirement.
      return MappingTable<CalibrationRequirementMap, CalibrationRequirementType, CalibrationRequirementTypeProxy>.Map.ToRequirement(_wrappedCollimationErrorCalibration.getCalibrationRequirement(MappingTable<CalibrationRequirementMap, CalibrationRequirementType, CalibrationRequirementTypeProxy>.Map.MapKeyToValue(type)));
    }

    public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type, IEnumerable<ICalibrationParameter> parameters)
    {
      // The parameters are ignored, so the result depends on type alone.
      return GetCalibrationRequirement(type);
    }

    public override void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters)
    {
      // Parameters are converted to their proxy form before being forwarded to the proxy's
      // blocking run.
      _wrappedCollimationErrorCalibration.runCalibrationBlocking(MappingTable<CalibrationParameterMap, CalibrationParameterType, CalibrationParameterTypeProxy>.Map.MapCalibrationParameters(parameters));
    }

    public sealed override IEnumerable<ICalibrationStep> Steps
    {
      get
      {
        // Later reads return the cached list, even when the proxy had no steps and the list is
        // empty.
        if (_steps != null) return _steps;
        _steps = new List<ICalibrationStep>();

        _calibrationSteps = _wrappedCollimationErrorCalibration.getSteps();
        // Each proxy step is converted in vector order, so the mapped list keeps the proxy's step
        // order.
        foreach (ICalibrationStepProxy _step in _calibrationSteps)
        {
          _steps.Add(_parameterMap.MapStep(_step));
        }
        return _steps;
      }
    }

    public override event System.EventHandler<CalibrationStepChangedEventArgs> CalibrationStepChanged
    {
      add
      {
        _stepEventBridge.Add(value);

        // The listener is fetched only after Add, and the mapper is set again on every
        // subscription.
        var listener = _stepEventBridge.GetListener();
        listener.SetStepMapper(_parameterMap);
      }
      remove
      {
        _stepEventBridge.Remove(value);
      }
    }

    public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes()
    {
      // No parameter types are offered, which matches CreateParameter rejecting every type.
      return Enumerable.Empty<CalibrationParameterType>();
    }

    public override ICalibrationParameter CreateParameter(CalibrationParameterType type)
    {
      // Thrown for every type, with "type" as the parameter name.
      throw new System.ArgumentException("Unsupported parameter", "type");
    }
  }
}
