using App.Services.Poco;

namespace App.Services.Interface
{
    /// <summary>
    /// Target minus current position in grid terms. Accuracy is the horizontal distance between
    /// them, which the stakeout screens compare with the tolerance.
    /// </summary>
    public class DiffCoordinateInfo
    {
        public double North { get; set; }
        public double East { get; set; }
        public double Up { get; set; }
        public double Accuracy { get; set; }
    }

    /// <summary>
    /// Distance to the target split into forward (positive ahead) and leftward (positive left)
    /// parts, seen along the direction last walked.
    /// </summary>
    public class StakeoutDistanceInfo
    {
        public double ForwardBackward { get; set; }
        public double LeftRight { get; set; }
    }

    /// <summary>
    /// A point on a route: its station, its offset from the centre line and its coordinates.
    /// </summary>
    public class AlignmentCoordInfo
    {
        public double Station { get; set; }
        public double Offset { get; set; }
        public double North { get; set; }
        public double East { get; set; }
        public double Elevation { get; set; }
    }

    /// <summary>
    /// The target of a route stakeout: its station, its offset and the design point there.
    /// </summary>
    public class StakeoutTargetInfo
    {
        public double Station { get; set; }
        public double Offset { get; set; }
        public PointPoco TargetPoint { get; set; }
    }

    /// <summary>
    /// The current position's offset from a road's centre line, handed with the matching
    /// alignment point to the navigation view.
    /// </summary>
    public class CenterLineOffsetInfo
    {
    }
}
