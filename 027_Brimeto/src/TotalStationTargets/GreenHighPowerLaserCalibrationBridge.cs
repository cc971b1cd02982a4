/*
 * Adapts a green high-power laser calibration proxy to the GreenHighPowerLaserCalibration API.
 * Parameters and requirements are not supported. A run maps the supplied parameters and calls the
 * proxy's blocking run. Steps come from the proxy once, are converted by a CalibrationStepMapper,
 * and are cached. The same mapper is given to the step-changed listener, so event subscribers and
 * Steps use one mapper.
 */
using Brimeto.Ssi.DriverCommon;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace TotalStationTargets
{
  class GreenHighPowerLaserCalibrationBridge : GreenHighPowerLaserCalibration
  {
    /// <summary>
    /// Null until Steps is first read, then reused on every later read.
    /// </summary>
    private List<ICalibrationStep> mSteps;
    private IGreenHighPowerLaserCalibrationProxy mGreenHighPowerLaserCalibration;
    private ICalibrationStepVector mCalibrationSteps;
    /// <summary>
    /// Converts proxy steps both for Steps and for the step-changed listener.
    /// </summary>
    private readonly CalibrationStepMapper _cHandler;
    private ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener> stepBridge;

    public GreenHighPowerLaserCalibrationBridge(ProxySensor proxySensor, IGreenHighPowerLaserCalibrationProxy proxyObject)
    {
        mGreenHighPowerLaserCalibration = proxyObject;
        _cHandler = new CalibrationStepMapper(proxySensor);
        stepBridge = new ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener>(proxySensor);
    }

    public override event System.EventHandler<CalibrationStepChangedEventArgs> CalibrationStepChanged
    {
      add
      {
        stepBridge.Add(value);

        // After registering the handler, the container's listener receives the mapper, repeated
        // for every subscriber.
        var listener = stepBridge.GetListener();
        listener.SetStepMapper(_cHandler);
      }
      remove
      {
        stepBridge.Remove(value);
      }
    }

    public sealed override IEnumerable<ICalibrationStep> Steps
    {
      get
      {
        // A cached list, even an empty one, is returned without asking the proxy again.
        if (mSteps != null) return mSteps;

        mSteps = new List<ICalibrationStep>();

        // The proxy step vector is kept in a field alongside the mapped list.
        mCalibrationSteps = mGreenHighPowerLaserCalibration.getSteps();
        foreach (ICalibrationStepProxy mStep in mCalibrationSteps)
        {
          mSteps.Add(_cHandler.MapStep(mStep));
        }

        return mSteps;
      }
    }

    public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes()
    {
      return Enumerable.Empty<CalibrationParameterType>();
    }

    public override ICalibrationParameter CreateParameter(CalibrationParameterType type)
    {
      // No parameter types are listed, so every type is rejected here.
      throw new System.ArgumentException("Unsupported parameter", "type");
    }

    public override IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes()
    {
      // An empty list, since GetCalibrationRequirement accepts no type.
      return Enumerable.Empty<CalibrationRequirementType>();
    }

    public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type)
    {
      // Thrown for every type, with "type" as the parameter name.
      throw new System.ArgumentException("Unsupported CalibrationRequirement", "type");

    }

    public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type, IEnumerable<ICalibrationParameter> parameters)
    {
      // The parameters are ignored; this overload also always throws.
      return GetCalibrationRequirement(type);
    }

    public override void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters)
    {
      // Parameters are mapped to their proxy types before the proxy's blocking run.
      mGreenHighPowerLaserCalibration.runCalibrationBlocking(MappingTable<CalibrationParameterMap, CalibrationParameterType, CalibrationParameterTypeProxy>.Map.MapCalibrationParameters(parameters));
    }

    public override void EndRunCalibration(System.IAsyncResult asyncResult)
    {
      // Finishes an asynchronous run by passing the result to AsyncHelper.EndMethod.
      AsyncHelper.EndMethod(asyncResult);
    }
  }
}
