/*
 * Immutable value holding a four-parameter plane conversion: two shifts, scale M and rotation Ag.
 * It also carries the calibration start point and the horizontal fit residuals with their RMS. A
 * default instance has a null residual array and zeros elsewhere.
 */
using Coord = Brimeto.Ems.Calculation.Point2D;
using Brimeto.Ems.Units;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// 4参数
    /// </summary>
    [Code(Developers.Joshua)]
    public struct Param4
    {
        public Param4(double dx, double dy, double m, Radian ag, Coord calibration_start_point, double[] horizontal_rezidual, double rms)
            : this()
        {
            this.DX = dx;
            this.DY = dy;
            this.M = m;
            this.Ag = ag;
            this.CalibrationStartPoint = calibration_start_point;
            // Stores a copy, so later changes to the caller's array don't alter this value; null
            // stays null.
            this.HorizontalRezidual = horizontal_rezidual == null ? null : (double[])horizontal_rezidual.Clone();
            this.HorizontalRMS = rms;
        }
        /// <summary>
        /// 北方向平移量，按照论坛的说法就是校正点到起始控制点的平移量
        /// </summary>
        public double DX { get; private set; }
        /// <summary>
        /// 东发向平移量，按照论坛的说法就是校正点到起始控制点的平移量
        /// </summary>
        public double DY { get; private set; }
        /// <summary>
        /// 4参数的校正起始点
        /// </summary>
        public Coord CalibrationStartPoint { get; private set; }
        /// <summary>
        /// 水平坐标拟合残差均方差
        /// </summary>
        public double HorizontalRMS { get; private set; }
        /// <summary>
        /// 水平坐标拟合的残差
        /// </summary>
        public double[] HorizontalRezidual { get; private set; }
        /// <summary>
        /// 尺度系数
        /// </summary>
        public double M { get; private set; }
        /// <summary>
        /// 旋转角
        /// </summary>
        public Radian Ag { get; private set; }
    }
}
