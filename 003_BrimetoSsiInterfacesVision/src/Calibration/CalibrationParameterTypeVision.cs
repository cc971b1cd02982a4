using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.Vision.Calibration
{
    /// <summary>
    /// List of supported Vision calibration parameter types.
    /// </summary>
    public class CalibrationParameterTypeVision : CalibrationParameterType
    {
        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"></param>
        public CalibrationParameterTypeVision(string name) : base(name)
        {
        }
        #endregion

        /// <summary>
        /// Camera info.
        /// </summary>
        public static readonly CalibrationParameterTypeVision<ICalibrationParameterCameraInformation> CameraInformation = new CalibrationParameterTypeVision<ICalibrationParameterCameraInformation>("Camera Information");
    }

    /// <summary>
    /// Calibration parameter of specific type.
    /// </summary>
    /// <typeparam name="TCalibrationParameter"> The type of the calibration parameter. </typeparam>
    public class CalibrationParameterTypeVision<TCalibrationParameter> : CalibrationParameterTypeVision
        where TCalibrationParameter : ICalibrationParameter
    {
        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"> The name of the type. </param>
        public CalibrationParameterTypeVision(string name) : base(name)
        {
        }
        #endregion
    }
}
