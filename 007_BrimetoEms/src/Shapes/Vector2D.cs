using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Shapes
{
    /// <summary>
    /// A displacement of the plane.
    /// </summary>
    [Code(Developers.Joshua)]
    public struct Vector2D
    {
        public Vector2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public double Length
        {
            get { return Math.Sqrt(X * X + Y * Y); }
        }

        /// <summary>
        /// The unit vector of the same direction; the zero vector stays zero.
        /// </summary>
        public Vector2D Normalize()
        {
            var length = Length;
            return length == 0 ? this : new Vector2D(X / length, Y / length);
        }

        /// <summary>
        /// Unsigned angle between two vectors, in degrees.
        /// </summary>
        public static double Angle(Vector2D v1, Vector2D v2)
        {
            var cos = (v1.X * v2.X + v1.Y * v2.Y) / (v1.Length * v2.Length);
            return Radian.ToDegree(Math.Acos(Math.Max(-1, Math.Min(1, cos))));
        }

        public static Vector2D operator *(Vector2D vector, double factor)
        {
            return new Vector2D(vector.X * factor, vector.Y * factor);
        }
    }
}
