/*
 * Maps steps from the proxy layer to calibration steps. Only the direct-forward telescope step
 * type is handled here, and every other type goes to the base StepMapper.
 */
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.Interfaces.Calibration;

namespace TotalStationTargets
{
    internal class CalibrationStepMapper : StepMapper
    {
        public CalibrationStepMapper(ProxySensor proxySensor)
            : base(proxySensor)
        {
        }

        public override ICalibrationStep MapStep(ICalibrationStepProxy step)
        {
            switch (step.getType())
            {
                // This step wrapper gets the sensor and the raw proxy step, as the other step
                // wrappers do.
                case CalibrationStepTypeProxy.CST_SetTelescopeInDirectForwardPosition:
                    return new SetInstrumentInDirectForwardPositionStepProxy(ProxySensor, step);
                default:
                    return base.MapStep(step);
            }
        }
    }
}
