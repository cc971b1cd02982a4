namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// class of residual
    /// </summary>
    public class Residuals
    {
        /// <summary>
        /// if the control is in use
        /// </summary>
        public bool IsInUse { get; set; }
        /// <summary>
        /// the type of the control
        /// </summary>
        public ControlRange ControlRange { get; set; }
        /// <summary>
        /// the residual of the FORCED_3D_SOLUTION from the site calibrate 
        /// </summary>
        public double Forced3DResidual { get; set; }
        /// <summary>
        /// the residual of the FORCE_2D_SOLUTION from the site calibrate 
        /// </summary>
        public double Forced2DResidual { get; set; }
        /// <summary>
        /// the residual from the site calibrate 
        /// </summary>
        public double Residual { get; set; }
        /// <summary>
        /// the residual of n direction form the site calibrate
        /// </summary>
        public double XError { get; set; }
        /// <summary>
        /// the residual of e direction from the site calibrate
        /// </summary>
        public double YError { get; set; }
        /// <summary>
        /// the residual of z direction from the site calibrate
        /// </summary>
        public double ZError { get; set; }
    }
}
