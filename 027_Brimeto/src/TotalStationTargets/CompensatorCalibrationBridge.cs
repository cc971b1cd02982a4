/*
 * Adapts a tilt-compensator calibration proxy to the CompensatorCalibration API, which offers no
 * parameter types and no requirement types. A run forwards the mapped parameters to the proxy.
 * Steps are read from the proxy once, converted through a CalibrationStepMapper, and cached.
 * Step-change subscriptions go through a listener container whose listener is given that same
 * mapper.
 */
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace TotalStationTargets
{
  class CompensatorCalibrationBridge : CompensatorCalibration
  {
    private readonly ITiltCompensatorCalibrationProxy _wrappedCompensatorCalibration;
    /// <summary>
    /// Also handed to the event listener, so Steps and step-change events share one mapper.
    /// </summary>
    private readonly CalibrationStepMapper _parameterMap;
    private readonly ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener> _stepEventBridge;

    /// <summary>
    /// Stays null until Steps is first read, then holds the mapped steps for every later read.
    /// </summary>
    private List<ICalibrationStep> _steps;
    private ICalibrationStepVector _calibrationSteps;

    public CompensatorCalibrationBridge(ProxySensor proxySensor, ITiltCompensatorCalibrationProxy proxyObject)
    {
        _wrappedCompensatorCalibration = proxyObject;
        _parameterMap = new CalibrationStepMapper(proxySensor);
        _stepEventBridge = new ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener>(proxySensor);
    }

    public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes()
    {
      return Enumerable.Empty<CalibrationParameterType>();
    }

    public override ICalibrationParameter CreateParameter(CalibrationParameterType type)
    {
      // Every type is rejected, consistent with the empty list from ListSupportedParameterTypes.
      throw new System.ArgumentException("Unsupported parameter", "type");
    }

    public override IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes()
    {
      // No requirement types are reported, so the lookups below have no valid key.
      return Enumerable.Empty<CalibrationRequirementType>();
    }

    public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type)
    {
      // Throws for every requirement type, with "type" as the parameter name.
      throw new System.ArgumentException("Unsupported CalibrationRequirement", "type");
    }

    public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type, IEnumerable<ICalibrationParameter> parameters)
    {
      // Ignores the parameters and delegates, so this overload also always throws.
      return GetCalibrationRequirement(type);
    }

    public override void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters)
    {
      // The parameter sequence is mapped to proxy types before the proxy's blocking run is called.
      _wrappedCompensatorCalibration.runCalibrationBlocking(MappingTable<CalibrationParameterMap, CalibrationParameterType, CalibrationParameterTypeProxy>.Map.MapCalibrationParameters(parameters));
    }

    public sealed override IEnumerable<ICalibrationStep> Steps
    {
      get
      {
        // Returns the cached list; the proxy is asked only on the first read, even if it returned
        // no steps.
        if (_steps != null) return _steps;
        _steps = new List<ICalibrationStep>();

        _calibrationSteps = _wrappedCompensatorCalibration.getSteps();
        // Each proxy step goes through the shared mapper in the proxy's order.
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

        // Fetched after Add, so the mapper is set on the container's listener each time a handler
        // subscribes.
        var listener = _stepEventBridge.GetListener();
        listener.SetStepMapper(_parameterMap);
      }
      remove
      {
        _stepEventBridge.Remove(value);
      }
    }

    public override void EndRunCalibration(System.IAsyncResult asyncResult)
    {
      // Hands the async result to AsyncHelper.EndMethod to finish an asynchronous calibration run.
      AsyncHelper.EndMethod(asyncResult);
    }
  }
}
