/*
 * Data holder for an arc element. It adds start, end, center and arc points, the arc type,
 * direction, chord-center option, station interval, start station and length to the radius and
 * angles inherited from GeometryArcPoco.
 */
namespace App.Services.Poco
{
    using Utils;
    using Brimeto.Ems.Definition;

    public class ArcPoco : GeometryArcPoco
    {
        public PointPoco StartPoint { get; set; }

        public PointPoco EndPoint { get; set; }

        public PointPoco CenterPoint { get; set; }

        public PointPoco ArcPoint { get; set; }

        public ArcType ArcType { get; set; }

        public LineDirection Direction { get; set; }

        public ArcCenterLiesAtChord ArcCenterLiesAtChord { get; set; }

        public double Interval { get; set; }

        public double StartStation { get; set; }

        public double Length { get; set; }
    }
}
