/*
 * Immutable value holding the three shifts of a translation. The constructor chains to this() so
 * all backing fields are initialised before the property setters run, as a C# struct constructor
 * requires, and a default instance has every shift at zero.
 */
using Brimeto.Ems.Cross;
using Coord = Brimeto.Ems.Calculation.Point3D;

namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// 3参数
    /// 椭球转投影坐标系3参数，独立模块
    /// </summary>
    [Code(Developers.Joshua)]
    public struct Param3
    {
        #region public member
        public Param3(double dx, double dy, double dz)
            : this()
        {
            this.DX = dx;
            this.DY = dy;
            this.DZ = dz;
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
        #endregion public member
    }
}
