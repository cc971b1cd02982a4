/*
 * Exposes exactly one autolock calibration for a mock sensor through the calibration base class.
 * The constructor passes this provider to the calibration as its base, so the calibration can set
 * the provider's active calibration type while it runs.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.Driver.MockTotalStation;
using Brimeto.Ssi.Driver.MockTotalStation.Features;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.Calibration;

namespace App.SensorCalibration
{
    internal class AutolockCalibrationProvider : SsiCalibrationBase
    {
        private readonly MockSensor mockSensor;
        private AutolockCalibration autolockCalibration;

        public AutolockCalibrationProvider(MockSensor sensor) : base()
        {
            mockSensor = sensor;
            // Built once per provider, so every enumeration of Calibrations yields this same
            // instance.
            this.autolockCalibration = new AutolockCalibration(sensor, this);
        }

        protected override IEnumerable<CalibrationContainer> Calibrations
        {
            get
            {
                yield return autolockCalibration;
            }
        }
    }
}
