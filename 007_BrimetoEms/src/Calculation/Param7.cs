using Brimeto.Ems.Units;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// 7参数
    /// </summary>
    [Code(Developers.Joshua)]
    public struct Param7
    {
        /// <summary>
        /// Immutable copy of seven-parameter results, in the same order and units as
        /// DatumTrans7ParamCalculator.
        /// </summary>
        public Param7(double dx, double dy, double dz, double dk, Radian ex, Radian ey, Radian ez)
            : this()
        {
            this.DX = dx;
            this.DY = dy;
            this.DZ = dz;
            this.DK = dk;
            this.EX = ex;
            this.EY = ey;
            this.EZ = ez;
        }
        /// <summary>
        /// 北方向平移量。
        /// </summary>
        public double DX { get; private set; }
        /// <summary>
        /// 东发向平移量。
        /// </summary>
        public double DY { get; private set; }
        /// <summary>
        /// 垂直方向平移量。
        /// </summary>
        public double DZ { get; private set; }
        /// <summary>
        /// 尺度系数
        /// </summary>
        public double DK { get; private set; }
        /// <summary>
        /// 绕X轴旋转角
        /// </summary>
        public Radian EX { get; private set; }
        /// <summary>
        /// 绕Y轴旋转角
        /// </summary>
        public Radian EY { get; private set; }
        /// <summary>
        /// 绕Z轴旋转角
        /// </summary>
        public Radian EZ { get; private set; }
    }
}
