/*
 * Holds a minimum and maximum slope distance as a calibration requirement tagged with the
 * total-station slope distance requirement type.
 */
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration
{
    public class CalibrationRequirementSlopeDistance : ICalibrationRequirementSlopeDistance
    {
        /// <summary>
        /// Neither bound is checked, so a minimum above the maximum is stored as given.
        /// </summary>
        public CalibrationRequirementSlopeDistance(double slopeDistanceMin,
                                                   double slopeDistanceMax)
        {
            SlopeDistanceMax = slopeDistanceMax;

            SlopeDistanceMin = slopeDistanceMin;
        }

        /// <summary>
        /// This tag tells this requirement apart from the vertical angle requirement.
        /// </summary>
        public CalibrationRequirementType Type => CalibrationRequirementTypeTotalstation.SlopeDistance;

        public double SlopeDistanceMin { get; private set; }

        public double SlopeDistanceMax { get; private set; }
    }
}
