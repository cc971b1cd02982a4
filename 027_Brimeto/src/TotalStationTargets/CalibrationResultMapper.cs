/*
 * Converts calibration results from the driver proxy into the calibration result objects of the
 * Brimeto.Ssi calibration interfaces. The constructor only hands the sensor and step proxy to the
 * base calibration step result. The overridden MapResults reads a raw result vector, checks each
 * element's type tag and yields a matching result object.
 */
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.Calibration;

namespace TotalStationTargets
{
    internal class CalibrationResultMapper : Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration.CalibrationStepResult
    {
        public CalibrationResultMapper(ProxySensor proxySensor, ICalibrationStepProxy proxyObject) : base(proxySensor, proxyObject)
        {
        }

        /// <summary>
        /// This is a lazy iterator, so nothing is read from the vector until the caller enumerates
        /// it, and input order is kept. Elements whose type matches none of the three checks are
        /// skipped, so the output can be shorter than the input, or empty.
        /// </summary>
        protected override IEnumerable<ICalibrationResult> MapResults(ICalibrationResultVector calibrationResults)
        {
            foreach (var calibrationResult in calibrationResults)
            {
                // The type tag picks the matching static getter, which returns the same element as
                // its specific result interface before its angles are read.
                if (calibrationResult.getCalibrationResultType() == CalibrationResultTypeProxy.CALIBRATION_RESULT_TYPE_COLLIMATION_ERROR)
                {
                    var crCe = ICalibrationResultCollimationErrorProxy.getCalibrationResultCollimationError(calibrationResult);
                    // Both angles are passed through unchanged; no unit conversion happens here.
                    yield return new CalibrationResultCollimationError(crCe.getCollimationError().getHorizontalAngle(), crCe.getCollimationError().getVerticalAngle());
                }
                else if (calibrationResult.getCalibrationResultType() == CalibrationResultTypeProxy.CALIBRATION_RESULT_TYPE_TRUNNION_AXIS_ERROR)
                {
                    var crTAe = ICalibrationResultTrunnionAxisErrorProxy.getCalibrationResultTrunnionAxisError(calibrationResult);
                    // A trunnion axis error carries a single angle, unlike the two collimation
                    // cases.
                    yield return new CalibrationResultTrunnionAxisError(crTAe.getTrunnionAxisError().getAngle());
                }
                else if (calibrationResult.getCalibrationResultType() == CalibrationResultTypeProxy.CALIBRATION_RESULT_TYPE_GHPL_COLLIMATION_ERROR)
                {
                    var crGhPlCe = ICalibrationResultGHPLCollimationErrorProxy.getCalibrationResultGHPLCollimationError(calibrationResult);
                    yield return new CalibrationResultGreenHighPowerLaserCollimationError(crGhPlCe.getGHPLCollimationError().getHorizontalAngle(), crGhPlCe.getGHPLCollimationError().getVerticalAngle());
                }
            }
        }
    }
}
