namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// A pair of corresponding points in the source and the target system.
    /// </summary>
    public class CalibrationPointPair
    {
        /// <summary>
        /// WGS84坐标系坐标点
        /// </summary>
        public CalibrationPoint PointSource { get; set; }
        /// <summary>
        /// 当地坐标系坐标点
        /// </summary>
        public CalibrationPoint PointTarget { get; set; }


        /// <summary>
        /// Get the value of point
        /// </summary>
        /// <param name="dNorth1">The North value of calibration point before perform.</param>
        /// <param name="dEast1">The East value of calibration point before perform.</param>
        /// <param name="dElev1">The Elevation value of calibration point before perform.</param>
        /// <param name="dNorth2">The North value of calibration point after perform.</param>
        /// <param name="dEast2">The East value of calibration poin after perform.</param>
        /// <param name="dElev2">The Elevation value of calibration poin after perform.</param>
        public void Get(out double dNorth1, out double dEast1, out double dElev1, out double dNorth2, out double dEast2,
                        out double dElev2)
        {
            dNorth1 = PointSource.North;
            dEast1 = PointSource.East;
            dElev1 = PointSource.Elev;

            dNorth2 = PointTarget.North;
            dEast2 = PointTarget.East;
            dElev2 = PointTarget.Elev;
        }

        /// <summary>
        /// Set the value of point
        /// </summary>
        /// <param name="dNorth1">The North value of calibration point before perform.</param>
        /// <param name="dEast1">The East value of calibration point before perform.</param>
        /// <param name="dElev1">The Elevation value of calibration point before perform.</param>
        /// <param name="dNorth2">The North value of calibration point after perform.</param>
        /// <param name="dEast2">The East value of calibration poin after perform.</param>
        /// <param name="dElev2">The Elevation value of calibration poin after perform.</param>
        public void Set(double dNorth1, double dEast1, double dElev1, double dNorth2, double dEast2, double dElev2)
        {
            PointSource.North = dNorth1;
            PointSource.East = dEast1;
            PointSource.Elev = dElev1;

            PointTarget.North = dNorth2;
            PointTarget.East = dEast2;
            PointTarget.Elev = dElev2;
        }

        /// <summary>
        /// Which part of the calibration the pair controls
        /// </summary>
        public ControlRange ControlRange { get; set; }
        /// <summary>
        /// Whether the pair takes part in the calibration
        /// </summary>
        public bool IsInUse { get; set; }

        /// <summary>
        /// New pairs control both horizontal and vertical fitting and are used by default.
        /// </summary>
        public CalibrationPointPair()
        {
            ControlRange = ControlRange.HorizontalAndVerticalInclined;
            IsInUse = true;
        }

    }
}
