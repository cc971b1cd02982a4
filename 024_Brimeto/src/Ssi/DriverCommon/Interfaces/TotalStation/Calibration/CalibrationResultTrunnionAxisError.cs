/*
 * Reuses the single angle of TrunnionAxisError as a calibration result tagged with the
 * total-station trunnion axis error type.
 */
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.InstrumentErrors;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration
{
    public class CalibrationResultTrunnionAxisError : TrunnionAxisError, ICalibrationResultTrunnionAxisError
    {
        /// <summary>
        /// Unlike the collimation results, the inherited Angle has a public setter, so this
        /// result's value can change after construction.
        /// </summary>
        public CalibrationResultTrunnionAxisError(double angle) : base(angle)
        {
        }

        public CalibrationResultType CalibrationResultType => CalibrationResultTypeTotalStation.TrunnionAxisError;
    }
}
