/*
 * Declares the stakeout service. StakeoutAsync guides toward a destination array, reports
 * IStakeoutProgressInfo snapshots through the IProgress argument and completes with a double
 * array. Its CancellationToken lets a caller stop it. The other members compute a point's station,
 * offset or shortest distance against lines, arcs, transitions and whole alignments, and manage
 * the guide type.
 */
using App.Services.Poco;
using App.Services.Roads;
using App.Services.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Base;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    public interface IStakeoutService : IService
    {
        Task<double[]> StakeoutAsync(double[] destination, SinglePointOffset singlePointOffset,
            double hTolerance, CancellationToken ct, IProgress<IStakeoutProgressInfo> progress);

        double CalcNearestStation(LinePoco line, PointPoco point);

        double GetShortestDistanceToLine(LinePoco line, PointPoco point);

        /// <summary>
        /// Returns the distance, and through closestPoint, the point on the segment the distance is
        /// measured to.
        /// </summary>
        double GetShortestDistanceToLineSegment(LinePoco line, PointPoco point, out PointPoco closestPoint);

        double GetLineRealtimeStation(LinePoco line, PointPoco point);

        PointPoco CalculatePointOnLineByPerpendicularFromPoint(LinePoco line, PointPoco point);

        double GetShortestDistanceToArc(ArcPoco arc, PointPoco point);

        double GetArcRealtimeStation(ArcPoco arc, PointPoco point);

        StakeoutGuideType GetGuideType();

        bool SetGuideType(StakeoutGuideType guideType);

        void GetTransitionRealtimeStationAndOffset(TransitionPoco transitionPoco, PointPoco point,
            out double station, out double offset, out Coordinate crossPoint, out double distance);

        /// <summary>
        /// Takes the central-pillar calculation as a delegate with the same shape as
        /// IRoadService.CalcAlignmentStationCentralPillar, so that method can be passed in.
        /// </summary>
        void GetAlignmentRealtimeStationAndOffset(AlignmentHorizontal alignmentPoco, PointPoco point,
          Func<AlignmentHorizontal, double, double[]> calcAlignmentStationCentralPillar, out double station, out double offset);

        /// <summary>
        /// The offset from the route of a point seen by the camera near a route target.
        /// </summary>
        double GetCameraOffset(PointPoco cameraPoint, AlignmentCoordInfo alignmentPoint, StakeoutTargetInfo target);
    }
}
