/*
 * Transition curve geometry between a start and an end point, described by its type, direction,
 * azimuth, length and the radius at each end.
 */
namespace App.Services.Poco
{
    using Brimeto.Ems.Definition;

    public class GeometryTransitionPoco : GeometryPoco
    {
        public TransitionType TransitionType { get; set; }

        public LineDirection Direction { get; set; }

        public GeometryPointPoco StartPointGeometry { get; set; }

        public GeometryPointPoco EndPointGeometry { get; set; }

        public double Azimuth { get; set; }

        public double Length { get; set; }

        public double StartRadius { get; set; }

        public double EndRadius { get; set; }
    }
}
