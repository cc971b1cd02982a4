/*
 * Arc geometry given by a center point, a radius, and start and end angles.
 */
namespace App.Services.Poco
{
    public class GeometryArcPoco : GeometryPoco
    {
        public GeometryPointPoco Center { get; set; }

        public double Radius { get; set; }

        public double StartAngle { get; set; }

        public double EndAngle { get; set; }
    }
}
