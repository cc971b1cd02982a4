/*
 * Carries two autofocus offsets, one for face 1 and one for face 2, as a calibration result tagged
 * with the total-station autofocus offset type.
 */
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration
{
    public class CalibrationResultAutoFocusOffset : ICalibrationResultAutoFocusOffset
    {
        /// <summary>
        /// Both values are stored unchanged and can only be set here, since the setters are
        /// private.
        /// </summary>
        public CalibrationResultAutoFocusOffset(double offsetFace1, double offsetFace2)
        {
            OffsetFace1 = offsetFace1;

            OffsetFace2 = offsetFace2;
        }

        public double OffsetFace1 { get; private set; }

        public double OffsetFace2 { get; private set; }

        public CalibrationResultType CalibrationResultType => CalibrationResultTypeTotalStation.AutoFocusOffset;
    }
}
