/*
 * Names total station calibration requirements: each instance keeps its own display name for
 * ToString, and the two shared requirement kinds, vertical angle and slope distance, are static
 * fields.
 */
using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    public class CalibrationRequirementTypeTotalstation : CalibrationRequirementType
    {
        private readonly string _name;

        /// <summary>
        /// ToString returns the name given here, not the value passed to the base constructor.
        /// </summary>
        public CalibrationRequirementTypeTotalstation(string name) : base("name") { _name = name; }

        #region Overrides

        public override string ToString() { return _name; }

        #endregion

        #region Requirements

        /// <summary>
        /// These fields are generic CalibrationRequirementType instances, not instances of this
        /// class.
        /// </summary>
        public static readonly CalibrationRequirementType<ICalibrationRequirementVerticalAngle> VerticalAngle = new CalibrationRequirementType<ICalibrationRequirementVerticalAngle>("Vertical Angle");
        public static readonly CalibrationRequirementType<ICalibrationRequirementSlopeDistance> SlopeDistance = new CalibrationRequirementType<ICalibrationRequirementSlopeDistance>("Slope distance");
        #endregion
    }
}
