/*
 * Circle geometry given by a center point and a radius.
 */
namespace App.Services.Poco
{
    using Brimeto.Ems;

    public class GeometryCirclePoco : GeometryPoco
    {
        public GeometryPointPoco Center { get; set; }

        public double Radius { get; set; }
    }
}
