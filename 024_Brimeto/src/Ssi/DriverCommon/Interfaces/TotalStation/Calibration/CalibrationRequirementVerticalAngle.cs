/*
 * Holds a minimum and maximum vertical angle as a calibration requirement tagged with the
 * total-station vertical angle requirement type.
 */
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration
{
    public class CalibrationRequirementVerticalAngle : ICalibrationRequirementVerticalAngle
    {
        /// <summary>
        /// Both bounds are stored without validation, and the constructor does not compare them.
        /// </summary>
        public CalibrationRequirementVerticalAngle(double verticalAngleMin,
                                                   double verticalAngleMax)
        {
            VerticalAngleMin = verticalAngleMin;

            VerticalAngleMax = verticalAngleMax;
        }

        public CalibrationRequirementType Type => CalibrationRequirementTypeTotalstation.VerticalAngle;

        public double VerticalAngleMin { get; private set; }

        public double VerticalAngleMax { get; private set; }
    }
}
