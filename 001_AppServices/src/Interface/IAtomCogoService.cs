using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Units;
using System.Collections.Generic;
using App.Services.Poco;
using App.Services.Utils;

namespace App.Services.Interface
{
    /// <summary>
    /// atom cogo service.
    /// </summary>
    public interface IAtomCogoService:IService
    {
        #region 2D/3D计算

        /// <summary>
        /// 通过起始点、水平距离和方位角计算点的坐标.
        /// </summary>
        GeometryPointPoco CalcPoint(GeometryPointPoco startPt, double hDistance, double vDistance,
            double azimuth);

        /// <summary>
        /// 通过起始点、偏移点、水平距离和夹角计算点的坐标.
        /// </summary>
        GeometryPointPoco CalcPoint(GeometryPointPoco startPt, GeometryPointPoco refPt, double hDistance, double vDistance, double turnAngle);

        /// <summary>
        /// 通过已知两点，以已知半径做圆，
        ///    （1）如果相交求出其交点，得到两个；
        ///    （2）如果相切，只有一个交点；
        ///    （3）如果不相交，打印距离。
        /// </summary>
        bool CalcPoint(GeometryPointPoco pt0, double radius0, GeometryPointPoco pt1, double radius1, out GeometryPointPoco pt2, out GeometryPointPoco pt3);

        /// <summary>
        /// 已知两点通过距离公式算出两点距离.
        /// </summary>
        double CalcSlopDistance(GeometryPointPoco startPt, GeometryPointPoco refPt);

        /// <summary>
        /// 通过两点计算出距离和方位.
        /// </summary>
        void CalcDistanceAndAzimuth(GeometryPointPoco startPt, GeometryPointPoco refPt,
            out double gridHorizontalDistance, out double gridVerticalDistance, out double gridAzimuth,
            out double slopDistance, out double slope);

        /// <summary>
        /// 通过两点计算出距离和方位.
        /// </summary>
        void CalcDistanceAndAzimuth(GeometryPointPoco startPt, GeometryPointPoco refPt,
            out double gridHorizontalDistance, out double gridVerticalDistance, out double gridAzimuth);

        /// <summary>
        /// 通过两点计算出距离和方位.
        /// </summary>
        void CalcDistanceAndAzimuth(GeometryPointPoco startPt, GeometryPointPoco refPt,
            out double gridHorizontalDistance, out double gridAzimuth);

        /// <summary>
        /// 通过已知两点计算出距离.
        /// </summary>
        double CalcHorizontalDistanceByTwoPoints(GeometryPointPoco startPt, GeometryPointPoco refPt);

        /// <summary>
        /// 通过已知两点计算出距离.
        /// </summary>
        double CalcHorizontalDistanceByTwoPoints(double xStart, double yStart, double xEnd, double yEnd);


        /// <summary>
        /// 通过已知两点计算出方位.
        /// </summary>
        double CalcAzimuthByTwoPoints(GeometryPointPoco startPt, GeometryPointPoco refPt);


        /// <summary>
        /// 计算2D面积.
        /// </summary>
        double Calc2DArea(List<GeometryPointPoco> ptList);

        /// <summary>
        /// 计算2D周长.
        /// </summary>
        double Calc2DPerimeter(List<GeometryPointPoco> ptList);

        /// <summary>
        /// 计算线偏移, 坐标偏移.
        /// </summary>
        double[] CalcLineCustomizedOffset(double[] en,
          Degree azimuth, double offset);

        /// <summary>
        /// 通过里程计算线上某一点的坐标.
        /// </summary>
        GeometryPointPoco CalcLineCoordinateByStation(LinePoco line, double station);

        /// <summary>
        /// 通过距离计算弧上某一点的坐标.
        /// </summary>
        /// <param name="arc">补全的圆弧</param>
        /// <param name="distance">距离</param>
        GeometryPointPoco CalcArcCoordinateByStation(ArcPoco arc, double distance);

        /// <summary>
        /// 将笛卡尔角度转换为地理角度.
        /// </summary>
        double TransformCartesianAngleAndGeographicAngle(double angle);

        /// <summary>
        /// 计算弧长.
        /// </summary>
        double CalcArcLength(ArcPoco arc);

        /// <summary>
        /// 计算坐标直线弧弧.
        /// </summary>
        GeometryArcPoco CalcGeometryArcPoco(ArcType arcType, LineDirection direction, ArcCenterLiesAtChord arcCenterLiesAtChord, GeometryPointPoco startPoint, GeometryPointPoco endPoint,
            GeometryPointPoco centerPoint, GeometryPointPoco arcPoint, double radius);

        /// <summary>
        /// Tells whether the arc that starts at startPoint, passes through arcPoint and ends at
        /// endPoint turns clockwise. The answer depends only on the order of the three points:
        /// swapping startPoint and endPoint reverses it. Three points on one straight line define
        /// no turning sense, so callers should not rely on the result for collinear input.
        /// CalcGeometryArcPoco takes both a LineDirection and an arc point, and this gives a way to
        /// get that direction from the three points.
        /// </summary>
        bool IsClockwise(GeometryPointPoco startPoint, GeometryPointPoco endPoint, GeometryPointPoco arcPoint);

        /// <summary>
        /// 计算缓和曲线指定里程的坐标.
        /// </summary>
        GeometryPointPoco CalcTransitionCoordinateByStation(TransitionPoco transition, double distance);

        /// <summary>
        /// 计算缓和曲线切线方位角
        /// </summary>
        /// <param name="transitionPoco">缓和曲线</param>
        /// <param name="length">计算当前里程</param>
        /// <returns>当前缓和曲线计算方位角</returns>
        double CalcTransitionTangentAzimuth(TransitionPoco transitionPoco, double length);

        /// <summary>
        /// 点到直线的最短距离.
        /// 
        /// Find a single point on the given line which is the closest to the given point
        /// </summary>
        double GetShortestDistanceToLine(double xLineStart, double yLineStart, double xLineEnd, double yLineEnd, double xPoint, double yPoint);

        /// <summary>
        /// 判断线是否相交.
        /// </summary>
        bool LinesIntersect(IHasXYZ A, IHasXYZ B, IHasXYZ C, IHasXYZ D, out IHasXYZ crossPoint);

        /// <summary>
        /// Compute the nearest point on the arc from the given point.
        /// </summary>
        PointPoco GetNearestPointOnArc(ArcPoco arc, PointPoco point);
        #endregion

    }
}
