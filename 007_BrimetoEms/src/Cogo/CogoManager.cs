namespace Brimeto.Ems.Cogo
{
    using Cross;
    using System;
    using Cross.Mathematic;

    /// <summary>
    /// Coordinate geometry on grid coordinates: angles in degrees, distances in metres.
    /// </summary>
    [Code(Developers.Peter)]
    public static class CogoManager
    {
        public static Base.Interfaces.IHasXYZ CreateXYZ(double x, double y, double z = 0)
        {
            return new XYZ(x, y, z);
        }

        public static double CalcHorizontalDistanceByTwoPoints(Base.Interfaces.IHasXYZ point1, Base.Interfaces.IHasXYZ point2)
        {
            return MathTool.Distance(point1.X, point1.Y, point2.X, point2.Y);
        }

        /// <summary>
        /// Turns a cartesian angle (counter-clockwise from east) into an azimuth (clockwise from
        /// north) and back, in [0, 360): 0 gives 90 and 90 gives 0.
        /// </summary>
        public static double TransformCartesianAngleAndGeographicAngle(this double angle)
        {
            return MathTool.ModPositive(90 - angle, 360);
        }
    }
}
