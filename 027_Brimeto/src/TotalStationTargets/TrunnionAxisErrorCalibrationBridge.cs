/*
 * Exposes a proxy-layer trunnion axis error calibration as a TrunnionAxisErrorCalibration. Steps
 * are fetched once from the proxy and mapped through one CalibrationStepMapper. That mapper is
 * also handed to the step-changed listener, so events and Steps use the same mapper. Requirement
 * types and parameters are translated through MappingTable lookups, and no calibration parameters
 * are offered.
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
	internal class
		TrunnionAxisErrorCalibrationBridge : TrunnionAxisErrorCalibration
	{
		private readonly ITrunnionAxisErrorCalibrationProxy _trunnionAxisErrorCalibrationProxy;
		private readonly CalibrationStepMapper _stepMapperProxy;
		private readonly ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener> _calibrationStepChangedEventListener;
		/// <summary>
		/// Null until Steps is first read, and reused on every later read.
		/// </summary>
		private List<ICalibrationStep> _steps;
		/// <summary>
		/// Set together with _steps on the first read of Steps.
		/// </summary>
		private ICalibrationStepVector _stepVector;

		public sealed override System.Collections.Generic.IEnumerable<ICalibrationStep> Steps
		{
			get
			{
				// On first access, every proxy step is mapped in the proxy's order. Later reads
				// return the same list even if the proxy would now report other steps.
				if (_steps == null)
				{
					_stepVector = _trunnionAxisErrorCalibrationProxy.getSteps();

					_steps = new List<ICalibrationStep>();
					foreach (var step in _stepVector)
					{
						_steps.Add(_stepMapperProxy.MapStep(step));
					}
				}
				return _steps;
			}
		}

		public TrunnionAxisErrorCalibrationBridge(ProxySensor proxySensor, ITrunnionAxisErrorCalibrationProxy trunnionAxisErrorCalibrationProxy)
			: base(proxySensor)
		{
			_trunnionAxisErrorCalibrationProxy = trunnionAxisErrorCalibrationProxy;
			_stepMapperProxy = new CalibrationStepMapper(proxySensor);
			_calibrationStepChangedEventListener =
				new ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener>(proxySensor);
		}

		public override event EventHandler<CalibrationStepChangedEventArgs> CalibrationStepChanged
		{
			add
			{
				_calibrationStepChangedEventListener.Add(value);
				// Each subscription sets the mapper on the shared listener again, so changed-step
				// events use the same mapper as Steps.
				_calibrationStepChangedEventListener.GetListener().SetStepMapper(_stepMapperProxy);
			}

			remove
			{
				_calibrationStepChangedEventListener.Remove(value);
			}
		}

		/// <summary>
		/// Empty, which matches CreateParameter rejecting every type.
		/// </summary>
		public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes()
		{
			return Enumerable.Empty<CalibrationParameterType>();
		}

		public override ICalibrationParameter CreateParameter(CalibrationParameterType type)
		{
			throw new ArgumentException("Unsupported parameter", "type");
		}

		public override IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes()
		{
			// Because this is an iterator, the proxy is queried only when the result is
			// enumerated, and each proxy code is then mapped back to its requirement type.
			var types = _trunnionAxisErrorCalibrationProxy.listSupportedCalibrationRequirementTypes();
            foreach (var type in types)
            {
                yield return MappingTable<CalibrationRequirementMap, CalibrationRequirementType, CalibrationRequirementTypeProxy>.Map.MapValueToKey(type);
            }
		}

		public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type)
		{
			// Maps the type to its proxy code, asks the proxy for that requirement, and converts
			// the answer back with ToRequirement.
			var typeProxy = MappingTable<CalibrationRequirementMap, CalibrationRequirementType, CalibrationRequirementTypeProxy>.Map.MapKeyToValue(type);
			return MappingTable<CalibrationRequirementMap, CalibrationRequirementType, CalibrationRequirementTypeProxy>.Map.ToRequirement(_trunnionAxisErrorCalibrationProxy.getCalibrationRequirement(typeProxy));
		}

		/// <summary>
		/// The parameters are ignored, so the result equals the one-argument overload.
		/// </summary>
		public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type,
			IEnumerable<ICalibrationParameter> parameters)
		{
			return GetCalibrationRequirement(type);
		}

		/// <summary>
		/// The parameters are mapped to proxy parameters, then the call waits on the proxy's
		/// blocking run.
		/// </summary>
		public override void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters)
		{
			_trunnionAxisErrorCalibrationProxy.runCalibrationBlocking(MappingTable<CalibrationParameterMap, CalibrationParameterType, CalibrationParameterTypeProxy>.Map.MapCalibrationParameters(parameters));
		}

		/// <summary>
		/// Finishes an asynchronous run by handing the IAsyncResult to AsyncHelper.EndMethod.
		/// </summary>
		public override void EndRunCalibration(IAsyncResult asyncResult)
		{
			AsyncHelper.EndMethod(asyncResult);
		}

	}
}
