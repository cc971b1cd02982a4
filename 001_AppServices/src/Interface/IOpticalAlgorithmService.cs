/*
 * Declares the optical survey calculations as a service, with no properties or events, so nothing
 * in it holds state between calls. Every member takes doubles, lists of doubles or PointPoco
 * values and returns a double, a list, a point, a tuple or out values. Several members pair face-1
 * and face-2 readings (haF1/haF2, vaF1/vaF2, sdF1/sdF2), and several reduce per-round lists. The
 * traverse members fit together by shape. CalcTraverseDeltaCoordinate returns a tuple of two
 * lists, and the closure-error and coordinate members take two lists, deltaNorth and deltaEast.
 */
using App.Services.Poco;
using App.Services.Utils;
using System.Collections.Generic;
using Brimeto.Ems.Algorithms.Optical;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    public interface IOpticalAlgorithmService : IService
    {
        /// <summary>
        /// Chooses the instrument face from one vertical angle alone and returns it as a FaceType.
        /// </summary>
        FaceType GetFace(double verticalAngle);

        double CalcPpm(double pressure, double temperature, double carrierWaveLength, double refractiveIndex);

        /// <summary>
        /// Returns a corrected vertical angle from va0 and sd0, using the prism constant and the
        /// StationCorrections object. CalcSDByPrismCurvatureAndRefraction takes the same four
        /// arguments and returns the slope distance instead.
        /// </summary>
        double CalcVAByPrismCurvatureAndRefraction(double va0, double sd0,
            double prismconst, StationCorrections stationCorrections);

        /// <summary>
        /// Has the same parameter list as CalcSDByInstrumentAndTargetHeight, so one set of values
        /// can be passed to both.
        /// </summary>
        double CalcVaByInstrumentAndTargetHeight(double va1, double sd2,
            double instrumentHeight, double targetHeight);

        double CalcSDByPrismCurvatureAndRefraction(double va0, double sd0,
           double prismconst, StationCorrections stationCorrections);

        double CalcSDByInstrumentAndTargetHeight(double va1, double sd2,
            double instrumentHeight, double targetHeight);

        double CalcVAMultipleRounds(List<double> vas);

        double TransformHAF2ToHAF1(double ha);

        double CalcHAByF1F2(double haF1, double haF2);

        /// <summary>
        /// Takes the face-1 and face-2 horizontal angles as two separate lists and returns one
        /// combined angle.
        /// </summary>
        double CalcHAF1F2MultipleRounds(List<double> hasF1, List<double> hasF2);

        /// <summary>
        /// Pairs with CalcForesightHAByBacksight. Both use the backsight azimuth and backsight
        /// angle: this one turns a horizontal angle into an azimuth, and that one turns an azimuth
        /// into a horizontal angle.
        /// </summary>
        double CalcForesightAzimuthByBacksight(double ha, double azimuthBs, double haBs);

        double CalcForesightHAByBacksight(double azimuthFs, double azimuthBs, double haBs);

        double CalcSDByF1F2(double sdF1, double sdF2);

        double TransformVAF2ToVAF1(double va);

        double CalcVAByF1F2(double vaF1, double vaF2);

        double CalcHorizontalDistance(double sd, double va);

        double CalcVerticalDistance(double sd, double va);

        /// <summary>
        /// Builds a PointPoco from a station point, a horizontal distance, a vertical distance and
        /// an azimuth.
        /// </summary>
        PointPoco CalcNee(PointPoco station, double hd, double vd, double azimuth);

        /// <summary>
        /// The argument order puts face 2 first and face 1 second.
        /// </summary>
        double Calc2C(double haF2, double haF1);

        double Calc2CDiscrepancy(List<double> twoCs);

        List<double> CalcAngleOffsetBetweenRounds(double ha, List<double> haAngles);

        double CalcVerticalAngleIndexError(double vaF1, double vaF2);

        double CalcSlopDistanceOffsetInRound(double sdF1, double sdF2);

        List<double> CalcSlopDistanceOffsetBetweenRounds(double slopDistance, List<double> slopDistances);

        double CalcStd(List<double> values);

        /// <summary>
        /// Returns both values through out parameters. CalcDistanceByTwoPoints and
        /// CalcAzimuthByTwoPoints each return one of them on its own.
        /// </summary>
        void CalcDistanceAndAzimuth(PointPoco point0, PointPoco point1, out double distance, out double azimuth);

        double CalcDistanceByTwoPoints(PointPoco point0, PointPoco point1);

        double CalcAzimuthByTwoPoints(PointPoco point0, PointPoco point1);

        double CalcLeftInteriorByTwoAzimuth(double azimuth0, double azimuth1);

        double CalcRightInteriorByTwoAzimuth(double azimuth0, double azimuth1);

        double CalcTraverseAngleClosureErrorTolerance(double coefficient, double number);

        /// <summary>
        /// Returns void, so its result can reach the caller only through the lists it is given.
        /// </summary>
        void CorrectTraverseInteriors(List<double> interiors, double angleClosureError, List<System.Tuple<PointPoco, PointPoco>> points);

        /// <summary>
        /// The left flag chooses between left and right interiors, the two kinds that
        /// CalcLeftInteriorByTwoAzimuth and CalcRightInteriorByTwoAzimuth produce.
        /// </summary>
        List<double> CalcTraverseAzimuths(bool left, double azimuthFirst, List<double> interiors);

        /// <summary>
        /// Returns two lists in a tuple. The closure members below take two such lists as
        /// deltaNorth and deltaEast.
        /// </summary>
        System.Tuple<List<double>, List<double>> CalcTraverseDeltaCoordinate(List<double> hds, List<double> azimuths);

        double CalcTraverseDistanceRelativeClosureError(List<double> distances, double fd);

        PointPoco CalcTraversePoint(PointPoco station, double hd, double azimuth, bool left, double interior);

        double CalcClosureTraverseAngleClosureError(List<double> interiors);

        double CalcClosureTravreseDistanceClosureError(List<double> deltaNorth, List<double> deltaEast);

        List<PointPoco> CalcClosureTraverseCoordinates(PointPoco startPoint,
            List<double> deltaNorth, List<double> deltaEast, List<double> distances);

        double CalcConnectingTraverseAngleClosureError(List<double> interiors, bool left, double azimuthStart, double azimuthEnd);

        double CalcConnectingTravreseDistanceClosureError(List<double> deltaNorth, List<double> deltaEast,
            double northStart, double northEnd, double eastStart, double eastEnd);

        /// <summary>
        /// Unlike the closed variant, this one also takes known north and east values for both the
        /// start and the end.
        /// </summary>
        List<PointPoco> CalcConnectingTraverseCoordinates(PointPoco startPoint,
            List<double> deltaNorth, List<double> deltaEast, List<double> distances,
            double northStart, double northEnd, double eastStart, double eastEnd);

        /// <summary>
        /// Returns the algorithm library's OpticalManager.OpticalPoint rather than a PointPoco,
        /// unlike the other point members.
        /// </summary>
        OpticalManager.OpticalPoint CalcOccupiedPointByResection(List<PointPoco> points);

        void CalcPointByDistanceOffset(PointPoco station, PointPoco refPoint,
            double leftRight, double backwordForward, double downUp,
            out double north, out double east, out double elevation);

        void CalcPointByVerticalAngleOffset(PointPoco refPoint,
            double sdFirst, double vaFirst, double vaSecond,
            out double north, out double east, out double elevation);

        /// <summary>
        /// Returns the point as three out values rather than as a PointPoco, like the other offset
        /// members.
        /// </summary>
        void CalcPointByHorizontalAngleOffset(PointPoco station, double elevationFirst, double vaFirst, double sdFirst, double haSecond, double azimuthBs, double haBs, double combineScaleFactor, out double north, out double east, out double elevation);

        void CalcPointByAngleOffset(PointPoco station, double sdFirst, double vaFirst,
            double haSecond, double vaSecond, double azimuthBs, double haBs, double combineScaleFactor,
            out double north, out double east, out double elevation);
    }
}
