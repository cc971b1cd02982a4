/*
 * Transition geometry extended with a start point, a station interval and the station at the
 * start.
 */
namespace App.Services.Poco
{
    using Utils;
    using Brimeto.Ems;

    public class TransitionPoco : GeometryTransitionPoco
    {
        public PointPoco StartPoint { get; set; }

        public double Interval { get; set; }

        public double StartStation { get; set; }
    }
}
