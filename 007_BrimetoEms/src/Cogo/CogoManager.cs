namespace Brimeto.Ems.Cogo
{
    using Cross;
    using Cross.Mathematic;

    /// <summary>
    /// Coordinate geometry on grid coordinates: angles in degrees, distances in metres.
    /// </summary>
    [Code(Developers.Peter)]
    public static class CogoManager
    {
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
