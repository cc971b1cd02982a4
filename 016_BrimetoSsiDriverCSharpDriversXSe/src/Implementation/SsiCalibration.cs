/*
 * Exposes the instrument's calibrations to the shared calibration base as a sequence with a single
 * compensator calibration. That calibration is created once per instance from the sensor and this
 * object, so every enumeration yields the same instance.
 */
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class SsiCalibration : SsiCalibrationBase
    {
        private readonly CompensatorCalibration _compensatorCalibration;

        public SsiCalibration(XSeriesSensorImpl sensor)
        {
            _compensatorCalibration = new CompensatorCalibration(sensor, this);
        }

        protected override IEnumerable<CalibrationContainer> Calibrations
        {
            get
            {
                yield return _compensatorCalibration;
            }
        }
    }
}
