/*
 * Adapts a collimation and trunnion-axis calibration proxy to the base calibration class. Steps
 * are read from the proxy on first request, mapped by a step mapper and cached. Step-change
 * subscribers go into a listener container whose listener uses that same mapper. Requirement types
 * and requirements are translated between public and proxy enums through a mapping table. No
 * calibration parameters are supported.
 */
using System;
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
	internal class CollimationCalibration : CollimationAndTrunnionAxisErrorCalibration
	{
		private readonly ICollimationAndTrunnionAxisErrorCalibrationProxy _wrapper;
		private readonly CalibrationStepMapper _stepMapper;
		private readonly ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener> _calibrationStepChangedListener;

		/// <summary>
		/// Holds the mapped steps; stays null until Steps is first read.
		/// </summary>
		private List<ICalibrationStep> _steps;
		private ICalibrationStepVector _calibrationSteps;

		public CollimationCalibration(ProxySensor proxySensor, ICollimationAndTrunnionAxisErrorCalibrationProxy proxyObject)
		{
			_wrapper = proxyObject;
			_stepMapper = new CalibrationStepMapper(proxySensor);
			_calibrationStepChangedListener = new ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener>(proxySensor);
		}

		public sealed override IEnumerable<ICalibrationStep> Steps
		{
			get
			{
				// Later reads return the cached list, so the proxy is asked for its steps only
				// once per instance.
				if(_steps != null)
				{
					return _steps;
				}

				_steps = new List<ICalibrationStep>();
				_calibrationSteps = _wrapper.getSteps();

				foreach(ICalibrationStepProxy calibrationStepProxy in _calibrationSteps)
				{
					_steps.Add(_stepMapper.MapStep(calibrationStepProxy));
				}

				return _steps;
			}
		}

		public override event EventHandler<CalibrationStepChangedEventArgs> CalibrationStepChanged
		{
			add
			{
				_calibrationStepChangedListener.Add(value);
				// Runs on every subscription, after the handler is added, so step-change events
				// are mapped with the same mapper that Steps uses.
				_calibrationStepChangedListener.GetListener().SetStepMapper(_stepMapper);
			}
			remove { _calibrationStepChangedListener.Remove(value); }
		}

		public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes()
		{
			return Enumerable.Empty<CalibrationParameterType>();
		}

		/// <summary>
		/// Throws for every type, matching the empty list returned by ListSupportedParameterTypes.
		/// </summary>
		public override ICalibrationParameter CreateParameter(CalibrationParameterType type)
		{
			throw new ArgumentException("Unsupported parameter", nameof(type));
		}

		public override IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes()
		{
			ICalibrationRequirementTypeVector requirementTypes = _wrapper.listSupportedCalibrationRequirementTypes();

			// This is a lazy iterator, so the proxy is queried only when the result is enumerated,
			// and again on each enumeration.
			foreach(CalibrationRequirementTypeProxy value in requirementTypes)
			{
				yield return MappingTable<CalibrationRequirementMap, CalibrationRequirementType, CalibrationRequirementTypeProxy>.Map.MapValueToKey(value);
			}
		}

		public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type)
		{
			// Maps the public type to its proxy value, queries the proxy, then converts the proxy
			// result back into a public requirement.
			return MappingTable<CalibrationRequirementMap, CalibrationRequirementType, CalibrationRequirementTypeProxy>.Map
					.ToRequirement(_wrapper.getCalibrationRequirement(MappingTable<CalibrationRequirementMap, CalibrationRequirementType, CalibrationRequirementTypeProxy>.Map.MapKeyToValue(type)));
		}

		public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type, IEnumerable<ICalibrationParameter> parameters)
		{
			// The parameters are ignored, and the call behaves the same as the single-argument
			// overload.
			return GetCalibrationRequirement(type);
		}

		public override void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters)
		{
			// The parameters are translated to proxy parameter types before the blocking proxy
			// call.
			_wrapper.runCalibrationBlocking(MappingTable<CalibrationParameterMap, CalibrationParameterType, CalibrationParameterTypeProxy>.Map.MapCalibrationParameters(parameters));
		}

		public override void EndRunCalibration(IAsyncResult asyncResult)
		{
			AsyncHelper.EndMethod(asyncResult);
		}
	}
}
