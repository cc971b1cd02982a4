namespace Brimeto.Ems.Cross.Mathematic
{
    using System;

    /// <summary>
    /// Numeric helpers of the survey core: matrices, distances, angles and modulo.
    /// </summary>
    [Code(Developers.Peter | Developers.Joshua)]
    public static class MathTool
    {
        /// <summary>
        /// A new rows x cols matrix; every matrix type is served by Math.Net.
        /// </summary>
        public static IMatrix CreateMatrix(int rows, int cols, MatrixInitType initType = MatrixInitType.Zero, MatrixType type = MatrixType.MathNetMatrix)
        {
            return new MathNetMatrix(rows, cols, initType);
        }

        public static IMatrix CreateMatrix(double[,] values)
        {
            return new MathNetMatrix(values);
        }

        /// <summary>
        /// value modulo divisor in [0, divisor), e.g. ModPositive(-30, 360) = 330.
        /// </summary>
        public static double ModPositive(this double value, double divisor)
        {
            var result = value % divisor;
            return result < 0 ? result + divisor : result;
        }

        public static double Distance(double x1, double y1, double x2, double y2)
        {
            var dx = x2 - x1;
            var dy = y2 - y1;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public static double Distance(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            var dx = x2 - x1;
            var dy = y2 - y1;
            var dz = z2 - z1;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Signed angle in radians, in (-π, π], that turns vector 1 onto vector 2.
        /// </summary>
        public static double Angle(double x1, double y1, double x2, double y2)
        {
            return Math.Atan2(x1 * y2 - y1 * x2, x1 * x2 + y1 * y2);
        }

        /// <summary>
        /// True when two angles in radians differ by at most tolerance, modulo a full turn.
        /// </summary>
        public static bool AngleEqual(double angle1, double angle2, double tolerance)
        {
            var diff = ModPositive(angle1 - angle2, 2 * Math.PI);
            return Math.Min(diff, 2 * Math.PI - diff) <= tolerance;
        }

        /// <summary>
        /// value limited to [min, max].
        /// </summary>
        public static double Clip(this double value, double min, double max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static T Max<T>(T a, T b) where T : IComparable<T>
        {
            return a.CompareTo(b) >= 0 ? a : b;
        }

        public static T Min<T>(T a, T b) where T : IComparable<T>
        {
            return a.CompareTo(b) <= 0 ? a : b;
        }
    }
}
