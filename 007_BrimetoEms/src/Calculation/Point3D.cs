using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// 3D坐标，包含X，Y，Z字段
    /// </summary>
    [Code(Developers.Peter | Developers.Joshua,
        "2014-10-30 Sam change class to struct")]
    public struct Point3D
    {
        /// <summary>
        /// Chaining to this() is required in a struct constructor before it sets auto-properties.
        /// </summary>
        public Point3D(double x, double y, double z)
            : this()
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
        /// <summary>
        /// 坐标X, 依次参照东,北,上的定义
        /// </summary>
        public double X { get; set; }
        /// <summary>
        /// 坐标Y, 依次参照东,北,上的定义
        /// </summary>
        public double Y { get; set; }
        /// <summary>
        /// 坐标Z, 依次参照东,北,上的定义
        /// </summary>
        public double Z { get; set; }
    }
}
