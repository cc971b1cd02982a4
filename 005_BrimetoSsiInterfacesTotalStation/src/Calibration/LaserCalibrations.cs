/*
 * Declares abstract calibration containers for total-station calibrations. Each one fixes Type to
 * a single CalibrationTypeTotalStation value. Subclasses supply everything else of
 * CalibrationContainer. The trunnion-axis base also keeps the sensor it runs on.
 */
using Brimeto.Ssi;
using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    /// <summary>
    /// Bases of the total-station calibrations whose steps the driver supplies in full.
    /// </summary>
    public abstract class TrunnionAxisErrorCalibration : CalibrationContainer
    {
        /// <summary>
        /// Leaves Sensor unset (null), so a subclass using this constructor must not rely on
        /// Sensor.
        /// </summary>
        protected TrunnionAxisErrorCalibration()
        {
        }

        /// <summary>A calibration run on the given sensor.</summary>
        protected TrunnionAxisErrorCalibration(ISensor sensor)
        {
            // The private setter means Sensor is assigned only here and cannot be replaced later
            // by a subclass.
            Sensor = sensor;
        }

        protected ISensor Sensor { get; private set; }

        /// <summary>
        /// Fixed per class, so every subclass reports the same calibration type regardless of its
        /// sensor.
        /// </summary>
        public override CalibrationType Type { get { return CalibrationTypeTotalStation.TrunnionAxisError; } }
    }

    public abstract class GreenHighPowerLaserCalibration : CalibrationContainer
    {
        public override CalibrationType Type { get { return CalibrationTypeTotalStation.GreenHighPowerLaser; } }
    }

    public abstract class LaserCalibration : CalibrationContainer
    {
        public override CalibrationType Type { get { return CalibrationTypeTotalStation.LaserCalibration; } }
    }

    public abstract class LaserFocusCalibration : CalibrationContainer
    {
        public override CalibrationType Type { get { return CalibrationTypeTotalStation.LaserFocus; } }
    }
}
