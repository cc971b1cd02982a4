using System.Collections.Generic;
using App.Services.Poco;

namespace App.Services.Interface
{
    /// <summary>
    /// Tracks progress toward a destination point as positions arrive one at a time.
    /// </summary>
    public interface IStakeoutCalculator : IStakeoutProgressInfo
    {
        double[] DestPoint { get; }
        double[] CurrPosition { get; }
        double[] PrePostion { get; }
        /// <summary>
        /// Horizontal distance within which the destination counts as reached.
        /// </summary>
        double HTolerance { get; }
        /// <summary>
        /// Feed each new position here. The result reports whether the target has been reached.
        /// </summary>
        bool Step(double x, double y, double z);
    }

    /// <summary>
    /// Guidance values shown to the user while walking to a stakeout point.
    /// </summary>
    public interface IStakeoutProgressInfo
    {
        double ToFront { get; }
        double ToLeft { get; }
        double HoriDist { get; }
        double SlopeDist { get; }
        double TurnAngle { get; }
        double VertOffset { get; }
        double GridXOffset { get; }
        double GridYOffset { get; }
        bool Reached { get; }
        /// <summary>
        /// Horizontal distance within which the target counts as reached.
        /// </summary>
        double Tolerance { get; }
        /// <summary>
        /// Target minus current position (north, east, up) and the horizontal distance between them.
        /// </summary>
        DiffCoordinateInfo DiffDisplayCoordinateInfo { get; }
        /// <summary>
        /// Forward and leftward distance to the target, seen along the direction walked.
        /// </summary>
        StakeoutDistanceInfo DistanceInfo { get; }
        /// <summary>
        /// Station, offset and design point of the target on a route; null when the target is a
        /// bare point.
        /// </summary>
        StakeoutTargetInfo TargetInfo { get; }
        /// <summary>
        /// The current position with its station and offset on the route (NaN without a route).
        /// </summary>
        AlignmentCoordInfo CurrentAlignmentStationInfo { get; }
        /// <summary>
        /// The current position's offset from the road centre line; null without a road.
        /// </summary>
        CenterLineOffsetInfo CenterLineOffsetInfo { get; }
        /// <summary>
        /// The cross-section polyline at the current station; null without a road.
        /// </summary>
        List<PointPoco> CrossSectinInfo { get; }
    }
}
