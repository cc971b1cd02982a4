/*
 * Exposes coordinate-geometry calculations on grid points by wrapping CogoManager. Most methods
 * turn each GeometryPointPoco's East, North and Elevation into an IHasXYZ with CreateXYZ, pass
 * distances as Meter and angles as Degree, and unwrap the results with .Value. New points come
 * back marked CoordinateType.Grid, except where noted. Several distance and azimuth methods make
 * the same full CalcDistanceAndAzimuth call and keep only the outputs they need. The station
 * methods place points along lines, arcs and transitions, and the arc version reuses the
 * turn-angle CalcPoint overload. The class declares no fields, and [Shared] makes the composition
 * container hand out a single instance.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cogo;
using Brimeto.Ems.Cross.Mathematic;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using Brimeto.Ems.Base;

namespace App.Services.Services
{
    [Shared]
    [Export(typeof(IAtomCogoService))]
    public class CogoService : ServiceBase,IAtomCogoService
    {
        #region CalcPoint
        /// <summary>
        /// Cacls the point.
        /// 根据起点，方位角和该点到线的距离算出该点坐标
        /// </summary>
        /// <param name="startPt">The start pt.</param>
        /// <param name="hDistance">The horizontal distance.</param>
        /// <param name="vDistance">The z distance.</param>
        /// <param name="azimuth">The azimuth.</param>
        /// <returns></returns>
        public GeometryPointPoco CalcPoint(GeometryPointPoco startPt, double hDistance, double vDistance, double azimuth)
        {
            // Azimuth and both distances go straight into the library as degrees and metres, with
            // no conversion. The input point is only read, and the result is a new Grid point.
            var coordinate = CogoManager.CalcPoint(CogoManager.CreateXYZ(startPt.East, startPt.North, startPt.Elevation),
                new Degree(azimuth), new Meter(hDistance), new Meter(vDistance));
            return new GeometryPointPoco { East = coordinate.X, North = coordinate.Y, Elevation = coordinate.Z, CoordinateType = CoordinateType.Grid };
        }

        /// <summary>
        /// 根据三点一线计算点,refPt为参考点
        /// </summary>
        /// <param name="startPt">The start pt.</param>
        /// <param name="refPt">The reference pt.</param>
        /// <param name="hDistance">The horizontal distance.</param>
        /// <param name="vDistance">The vertical distance.</param>
        /// <param name="turnAngle">The turn angle.</param>
        /// <returns></returns>
        public GeometryPointPoco CalcPoint(GeometryPointPoco startPt, GeometryPointPoco refPt, double hDistance, double vDistance, double turnAngle)
        {
            // The library receives the start point, the reference point and a turn angle instead
            // of an absolute azimuth. CalcArcCoordinateByStation depends on this overload: it
            // passes the arc centre as the start, the arc start point as the reference and the
            // radius as the horizontal distance.
            var coordinate = CogoManager.CalcPoint(CogoManager.CreateXYZ(startPt.East, startPt.North, startPt.Elevation),
                 CogoManager.CreateXYZ(refPt.East, refPt.North, refPt.Elevation), new Degree(turnAngle), new Meter(hDistance), new Meter(vDistance));
            return new GeometryPointPoco { East = coordinate.X, North = coordinate.Y, Elevation = coordinate.Z, CoordinateType = CoordinateType.Grid };
        }

        /// <summary>
        /// 根据目标点来源点的D1,D2.算出目标点（Http://math.stackexchange.com/questions/256100/how-can-i-find-the-points-at-which-two-circles-intersect）
        /// </summary>
        /// <param name="pt0">The PT0.</param>
        /// <param name="radius0">The D0.</param>
        /// <param name="pt1">The PT1.</param>
        /// <param name="radius1">The D1.</param>
        /// <param name="pt2">The PT2.</param>
        /// <param name="pt3">The PT3.</param>
        /// <returns></returns>
        public bool CalcPoint(GeometryPointPoco pt0, double radius0, GeometryPointPoco pt1, double radius1, out GeometryPointPoco pt2, out GeometryPointPoco pt3)
        {
            IHasXYZ coordinate1;
            IHasXYZ coordinate2;
            // The library returns false when the two circles around pt0 and pt1 give no solution,
            // and both outputs are then null.
            if (CogoManager.CalcPoint(CogoManager.CreateXYZ(pt0.East, pt0.North, pt0.Elevation), new Meter(radius0),
                CogoManager.CreateXYZ(pt1.East, pt1.North, pt1.Elevation), new Meter(radius1), out coordinate1, out coordinate2))
            {
                // Only East and North are copied to the intersection points, so Elevation and
                // CoordinateType keep whatever defaults GeometryPointPoco has.
                pt2 = new GeometryPointPoco();
                pt2.East = coordinate1.X;
                pt2.North = coordinate1.Y;
                // The test is exact equality, so pt3 is null only when both solutions match bit
                // for bit, as in the tangent case. Callers must null-check pt3 even when the
                // method returns true.
                if (!coordinate1.X.Equals(coordinate2.X) || !coordinate1.Y.Equals(coordinate2.Y))
                {
                    pt3 = new GeometryPointPoco();
                    pt3.East = coordinate2.X;
                    pt3.North = coordinate2.Y;
                }
                else
                {
                    pt3 = null;
                }
                return true;
            }
            pt2 = null;
            pt3 = null;
            return false;
        }
        #endregion



        #region Calculate distance and azimuth
        /// <summary>
        /// Calculate slop distance by starting point and reference point .
        /// 根据起点和终点的N坐标，E坐标，计算出slopDistance
        /// </summary>
        /// <param name="startPt"></param>
        /// <param name="refPt"></param>
        /// <returns></returns>
        public double CalcSlopDistance(GeometryPointPoco startPt, GeometryPointPoco refPt)
        {
            Meter gridHorizontalDistance;
            Meter gridVerticalDistance;
            Degree gridAzimuth;
            Meter slopDistance;
            double slope;
            // Every output of the full calculation is requested, but only the slope distance is
            // returned. The other values are thrown away.
            CogoManager.CalcDistanceAndAzimuth(CogoManager.CreateXYZ(startPt.East, startPt.North, startPt.Elevation),
                                               CogoManager.CreateXYZ(refPt.East, refPt.North, refPt.Elevation),
                                               out gridHorizontalDistance, out gridVerticalDistance, out gridAzimuth, out slopDistance, out slope);
            return slopDistance.Value;
        }

        /// <summary>
        /// Calculates the distance and azimuth.
        /// The result is distance of grid and azimuth of grid 
        /// </summary>
        /// <param name="startPt">The start pt.</param>
        /// <param name="refPt">The reference pt.</param>
        /// <param name="gridHorizontalDistance">The grid horizontal distance.</param>
        /// <param name="gridVerticalDistance">The grid vertical distance.</param>
        /// <param name="gridAzimuth">The grid azimuth.</param>
        /// <param name="slopDistance">The slop distance.</param>
        /// <param name="slope">The slope.</param>
        public void CalcDistanceAndAzimuth(GeometryPointPoco startPt, GeometryPointPoco refPt,
            out double gridHorizontalDistance, out double gridVerticalDistance, out double gridAzimuth, out double slopDistance, out double slope)
        {
            // These Meter and Degree locals receive the library's typed outputs before they are
            // unwrapped into the caller's doubles. The slope output is a plain double, so it goes
            // straight to the caller's out parameter.
            Meter gridHorizontalDistance2, gridVerticalDistance2, slopDistance2;
            Degree gridAzimuth2;
            CogoManager.CalcDistanceAndAzimuth(CogoManager.CreateXYZ(startPt.East, startPt.North, startPt.Elevation),
                                               CogoManager.CreateXYZ(refPt.East, refPt.North, refPt.Elevation),
                                               out gridHorizontalDistance2, out gridVerticalDistance2, out gridAzimuth2, out slopDistance2, out slope);
            gridHorizontalDistance = gridHorizontalDistance2.Value;
            gridVerticalDistance = gridVerticalDistance2.Value;
            gridAzimuth = gridAzimuth2.Value;
            slopDistance = slopDistance2.Value;
        }

        /// <summary>
        /// Does the same as the overload above but drops the slope distance and the slope, which
        /// stay in locals.
        /// </summary>
        public void CalcDistanceAndAzimuth(GeometryPointPoco startPt, GeometryPointPoco refPt,
           out double gridHorizontalDistance, out double gridVerticalDistance, out double gridAzimuth)
        {
            Meter gridHorizontalDistance2, gridVerticalDistance2, slopDistance;
            Degree gridAzimuth2;
            double slope;
            CogoManager.CalcDistanceAndAzimuth(CogoManager.CreateXYZ(startPt.East, startPt.North, startPt.Elevation),
                                               CogoManager.CreateXYZ(refPt.East, refPt.North, refPt.Elevation),
                                               out gridHorizontalDistance2, out gridVerticalDistance2, out gridAzimuth2, out slopDistance, out slope);
            gridHorizontalDistance = gridHorizontalDistance2.Value;
            gridVerticalDistance = gridVerticalDistance2.Value;
            gridAzimuth = gridAzimuth2.Value;
        }

        /// <summary>
        /// Keeps only the horizontal distance and the azimuth. The vertical distance, slope
        /// distance and slope are computed and discarded.
        /// </summary>
        public void CalcDistanceAndAzimuth(GeometryPointPoco startPt, GeometryPointPoco refPt,
           out double gridHorizontalDistance, out double gridAzimuth)
        {
            Meter gridHorizontalDistance2, gridVerticalDistance, slopDistance;
            Degree gridAzimuth2;
            double slope;
            CogoManager.CalcDistanceAndAzimuth(CogoManager.CreateXYZ(startPt.East, startPt.North, startPt.Elevation),
                                               CogoManager.CreateXYZ(refPt.East, refPt.North, refPt.Elevation),
                                               out gridHorizontalDistance2, out gridVerticalDistance, out gridAzimuth2, out slopDistance, out slope);
            gridHorizontalDistance = gridHorizontalDistance2.Value;
            gridAzimuth = gridAzimuth2.Value;
        }

        public double CalcHorizontalDistanceByTwoPoints(GeometryPointPoco startPt, GeometryPointPoco refPt)
        {
            Meter gridHorizontalDistance, gridVerticalDistance, slopDistance;
            Degree gridAzimuth;
            double slope;
            CogoManager.CalcDistanceAndAzimuth(CogoManager.CreateXYZ(startPt.East, startPt.North, startPt.Elevation),
                                               CogoManager.CreateXYZ(refPt.East, refPt.North, refPt.Elevation),
                                               out gridHorizontalDistance, out gridVerticalDistance, out gridAzimuth, out slopDistance, out slope);
            return gridHorizontalDistance.Value;
        }

        /// <summary>
        /// 根据两点坐标算出水平距离
        /// </summary>
        /// <param name="xStart"></param>
        /// <param name="yStart"></param>
        /// <param name="xEnd"></param>
        /// <param name="yEnd"></param>
        /// <returns></returns>
        public double CalcHorizontalDistanceByTwoPoints(double xStart, double yStart, double xEnd, double yEnd)
        {
            Meter gridHorizontalDistance, gridVerticalDistance, slopDistance;
            Degree gridAzimuth;
            double slope;
            // Both points get an elevation of 0.0, so the vertical difference is zero and only
            // plan distance matters. The x arguments sit where the other methods put East, and the
            // y arguments where they put North.
            CogoManager.CalcDistanceAndAzimuth(CogoManager.CreateXYZ(xStart, yStart, 0.0),
                                               CogoManager.CreateXYZ(xEnd, yEnd, 0.0),
                                               out gridHorizontalDistance, out gridVerticalDistance, out gridAzimuth, out slopDistance, out slope);
            return gridHorizontalDistance.Value;
        }

        /// <summary>
        /// Calculates the azimuth by two points.
        /// </summary>
        /// <param name="startPt">The start pt.</param>
        /// <param name="refPt">The reference pt.</param>
        /// <returns></returns>
        public double CalcAzimuthByTwoPoints(GeometryPointPoco startPt, GeometryPointPoco refPt)
        {
            Meter gridHorizontalDistance, gridVerticalDistance, slopDistance;
            Degree gridAzimuth;
            double slope;
            // Returns the grid azimuth from startPt toward refPt. CalcLineCoordinateByStation
            // relies on it as a bearing measured clockwise from north.
            CogoManager.CalcDistanceAndAzimuth(CogoManager.CreateXYZ(startPt.East, startPt.North, startPt.Elevation),
                                               CogoManager.CreateXYZ(refPt.East, refPt.North, refPt.Elevation), out gridHorizontalDistance, out gridVerticalDistance, out gridAzimuth, out slopDistance, out slope);
            return gridAzimuth.Value;
        }
        #endregion
        #region Calculate area and perimeter

        /// <summary>
        /// Calculate the 2D area.
        /// </summary>
        /// <param name="ptList">The pt list.</param>
        /// <returns></returns>
        public double Calc2DArea(List<GeometryPointPoco> ptList)
        {
            // Each point is mapped in list order, so the order of ptList is the polygon's vertex
            // order. A null ptList makes the LINQ Select throw ArgumentNullException.
            return CogoManager.Calc2DArea(ptList.Select(x=>CogoManager.CreateXYZ(x.East,x.North,x.Elevation)).ToList()).Value;
        }

        /// <summary>
        /// Calculate the 2D perimeter.
        /// </summary>
        /// <param name="ptList">The pt list.</param>
        /// <returns></returns>
        public double Calc2DPerimeter(List<GeometryPointPoco> ptList)
        {
            // Uses the same point mapping as Calc2DArea, so vertex order follows ptList.
            return CogoManager.Calc2DPerimeter(ptList.Select(x => CogoManager.CreateXYZ(x.East, x.North, x.Elevation)).ToList()).Value;
        }
        #endregion

        /// <summary>
        /// Calculate the line coordinate by distance.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="distance">The distance.</param>
        /// <returns></returns>
        public GeometryPointPoco CalcLineCoordinateByStation(LinePoco line, double distance)
        {
            // A null line, or a line without either endpoint, gives null instead of an exception.
            if (line == null)
            {
                return null;
            }
            if (line.StartPosition == null || line.EndPosition == null)
            {
                return null;
            }
            var azimuth = CalcAzimuthByTwoPoints(line.StartPosition, line.EndPosition);

            // East grows with sin(azimuth) and North with cos(azimuth), which treats the azimuth
            // as clockwise from north. For example, with azimuth 90 and distance 10, East rises by
            // 10 and North by about 0. The distance is not clamped to the line's length, and a
            // negative value moves backward from the start.
            var eastern = line.StartPosition.East + distance * Math.Sin(Degree.ToRadian(azimuth));
            var northing = line.StartPosition.North + distance * Math.Cos(Degree.ToRadian(azimuth));
            // Only East and North are set, so the result has no elevation taken from the line.
            return new GeometryPointPoco() { East = eastern, North = northing, CoordinateType = CoordinateType.Grid };
        }

        /// <summary>
        /// Calculate the arc coordinate by distance.
        /// </summary>
        /// <param name="arc">The arc.</param>
        /// <param name="distance">The distance.</param>
        /// <returns></returns>
        public GeometryPointPoco CalcArcCoordinateByStation(ArcPoco arc, double distance)
        {
            if (arc == null)
            {
                return null;
            }
            if (arc.StartPoint == null || arc.EndPoint == null)
            {
                return null;
            }

            // The arc length is converted to a central angle. For example, radius 100 and distance
            // 50 give 0.5 rad, which is about 28.65°.
            double angle = Radian.ToDegree(distance / arc.Radius);
            // The start point is rotated about the centre by the turn angle, which is positive for
            // clockwise arcs and negated otherwise. The zero vertical distance keeps the centre's
            // elevation difference at zero. arc.StartPoint must be a GeometryPointPoco at run
            // time, or the cast throws.
            return CalcPoint(arc.Center, (GeometryPointPoco)arc.StartPoint, arc.Radius, 0, (arc.Direction == LineDirection.Clockwise) ? angle : -angle);
        }

        /// <summary>
        /// Calculate the transition coordinate by distance.
        /// </summary>
        /// <param name="transitionPoco">The transition poco.</param>
        /// <param name="distance">The distance.</param>
        /// <returns></returns>
        public GeometryPointPoco CalcTransitionCoordinateByStation(TransitionPoco transitionPoco, double distance)
        {
            if (transitionPoco == null)
            {
                return null;
            }
            if (transitionPoco.StartPoint == null)
            {
                return null;
            }

            // If the converted transition is neither Clothoid nor Cubic, this default Coordinate
            // passes through to the finite-value check unchanged.
            var coordinate = new Coordinate();
            var transition = transitionPoco.TransitionPocoToTransition(true, null);
            // The branch is chosen by the converted transition's type, not by the TransitionType
            // on the poco.
            if (transition.TransitionType == TransitionType.Clothoid)
            {
                coordinate = CogoManager.CalcClothoidCoordinate(transition, distance);
            }
            else if (transition.TransitionType == TransitionType.Cubic)
            {
                coordinate = CogoManager.CalcCubicParabolaCoordinate(transition, distance);
            }
            // A non-finite result from either curve formula becomes null, so callers get no point
            // rather than NaN or infinite coordinates.
            if (double.IsNaN(coordinate.X) || double.IsInfinity(coordinate.X) || double.IsNaN(coordinate.Y) || double.IsInfinity(coordinate.Y))
            {
                return null;
            }
            // The axes are swapped on purpose: the transition calculations return X as northing
            // and Y as easting. The CoordinateType comes from the computed coordinate.
            return new GeometryPointPoco() { East = coordinate.Y, North = coordinate.X, CoordinateType = coordinate.CoordinateType };
        }

        /// <summary>
        /// 根据点的坐标，方向及offset直接计算point的北偏东坐标
        /// </summary>
        /// <param name="en">北偏东坐标</param>
        /// <param name="azimuth">方向</param>
        /// <param name="offset">偏移值</param>
        /// <returns>新点</returns>
        public double[] CalcLineCustomizedOffset(double[] en, Degree azimuth, double offset)
        {
            // A new array is returned, so en is never modified. en must have at least two
            // elements, East at index 0 and North at index 1.
            var re = new double[2];
            // Comparing with double.Epsilon, the smallest positive double, means only an exactly
            // zero offset takes the copy branch.
            if (Math.Abs(offset) > double.Epsilon)
            {
                // Adding 90° turns the offset perpendicular to the right of the direction. For
                // example, azimuth 0 (north) and offset 5 give an angle of 90°, which moves East
                // by 5 and North by about 0. A negative offset goes to the left.
                var degree = (Degree)90 + azimuth;

                re[0] = en[0] + (offset * degree.Sin());
                re[1] = en[1] + (offset * degree.Cos());
            }
            else
            {
                re[0] = en[0];
                re[1] = en[1];
            }
            return re;
        }

        //计算直线：笛卡尔坐标角和地理坐标角的转换
        public double TransformCartesianAngleAndGeographicAngle(double angle)
        {
            // GetNearestPointOnArc uses the same conversion to bring a grid azimuth into the angle
            // convention of arc.StartAngle and arc.EndAngle.
            return CogoManager.TransformCartesianAngleAndGeographicAngle(angle);
        }

        public double CalcArcLength(ArcPoco arc)
        {
            // The sweep is EndAngle minus StartAngle in degrees, wrapped by ModPositive(360), then
            // converted to radians and multiplied by the radius. For example, start 30, end 120
            // and radius 10 give 90° and a length of about 15.71. Equal angles give a length of 0.
            return Degree.ToRadian((arc.EndAngle - arc.StartAngle).ModPositive(360)) * arc.Radius;
        }

        public GeometryArcPoco CalcGeometryArcPoco(ArcType arcType, LineDirection direction, ArcCenterLiesAtChord arcCenterLiesAtChord, GeometryPointPoco startPoint, GeometryPointPoco endPoint, GeometryPointPoco centerPoint, GeometryPointPoco arcPoint, double radius)
        {
            // The angles start as NaN, so an arcType outside the three handled cases leaves NaN
            // angles on the result.
            double startAngle = double.NaN;
            double endAngle = double.NaN;
            IHasXYZ calculatedPoint = null;
            bool clockwise;
            var geometryArc = new GeometryArcPoco();
            if (arcType == ArcType.TwoPointsAndCenterPoints)
            {
                // In this mode centerPoint must be supplied, because it is read directly. The
                // library's radius output overwrites the radius parameter.
                if (!CogoManager.CalcArcByTwoPointsAndCenterPoint(direction == LineDirection.Clockwise, CogoManager.CreateXYZ(startPoint.East, startPoint.North, startPoint.Elevation), CogoManager.CreateXYZ(endPoint.East, endPoint.North, endPoint.Elevation), CogoManager.CreateXYZ(centerPoint.East, centerPoint.North, centerPoint.Elevation), out startAngle, out endAngle, out radius))
                {
                    return null;
                }
            }
            else if (arcType == ArcType.TwoPointsAndRadius)
            {
                // Here the radius argument is used as input, and the library returns the centre in
                // calculatedPoint. ArcCenterLiesAtChord.Right selects which of the two possible
                // centres is used.
                if (!CogoManager.CalcArcByTwoPointsAndRadius(direction == LineDirection.Clockwise, arcCenterLiesAtChord == ArcCenterLiesAtChord.Right, CogoManager.CreateXYZ(startPoint.East, startPoint.North, startPoint.Elevation), CogoManager.CreateXYZ(endPoint.East, endPoint.North, endPoint.Elevation), radius, out calculatedPoint, out startAngle, out endAngle))
                {
                    return null;
                }
            }
            else if (arcType == ArcType.ThreePoints)
            {
                // The third point must lie on the arc. The radius and the centre are both
                // computed, along with the angles.
                if (!CogoManager.CalcArcByThreePoints(CogoManager.CreateXYZ(startPoint.East, startPoint.North, startPoint.Elevation), CogoManager.CreateXYZ(endPoint.East, endPoint.North, endPoint.Elevation), CogoManager.CreateXYZ(arcPoint.East, arcPoint.North, arcPoint.Elevation), out calculatedPoint, out startAngle, out endAngle, out radius, out clockwise))
                {
                    return null;
                }
            }
            // A centerPoint passed in by the caller takes precedence over any computed centre.
            // Only when it is null is the centre built from calculatedPoint, with X as East and Y
            // as North.
            if (centerPoint == null)
            {
                centerPoint = new GeometryPointPoco() { };
                centerPoint.North = calculatedPoint.Y;
                centerPoint.East = calculatedPoint.X;
                centerPoint.Elevation = calculatedPoint.Z;
                centerPoint.CoordinateType = CoordinateType.Grid;
            }
            geometryArc.StartAngle = startAngle;
            geometryArc.EndAngle = endAngle;
            geometryArc.Radius = radius;
            geometryArc.Center = centerPoint;
            // When the caller supplied centerPoint, that same object is stored as the arc's Center
            // and its CoordinateType is changed to Grid.
            geometryArc.Center.CoordinateType = CoordinateType.Grid;
            return geometryArc;
        }

        public bool IsClockwise(GeometryPointPoco startPoint, GeometryPointPoco endPoint, GeometryPointPoco arcPoint)
        {
            return CogoManager.IsClockwise(CogoManager.CreateXYZ(startPoint.East, startPoint.North, startPoint.Elevation), CogoManager.CreateXYZ(endPoint.East, endPoint.North, endPoint.Elevation), CogoManager.CreateXYZ(arcPoint.East, arcPoint.North, arcPoint.Elevation));
        }


        /// <summary>
        /// 计算缓和曲线的切线方位角
        /// </summary>
        /// <param name="transitionPoco">缓和曲线</param>
        /// <param name="length">长度</param>
        public double CalcTransitionTangentAzimuth(TransitionPoco transitionPoco, double length)
        {
            var transition = transitionPoco.TransitionPocoToTransition(true, null);
            // Unlike CalcTransitionCoordinateByStation, this method branches on the poco's
            // TransitionType. Any other type returns 0.
            if (transitionPoco.TransitionType == TransitionType.Clothoid)
            {
                return CogoManager.CalcClothoidAzimuth(transition, length);
            }
            else if (transitionPoco.TransitionType == TransitionType.Cubic)
            {
                return CogoManager.CalcCubicParabolaAzimuth(transition, length);
            }
            return 0;
        }

        /// <summary>
        /// 计算点到直线的最短距离
        /// </summary>
        /// <param name="xLineStart">Xs.</param>
        /// <param name="yLineStart">Ys.</param>
        /// <param name="xLineEnd">Xe.</param>
        /// <param name="yLineEnd">Ye.</param>
        /// <param name="xPoint">X.</param>
        /// <param name="yPoint">Y.</param>
        /// <returns> double. </returns>
        public double GetShortestDistanceToLine(double xLineStart, double yLineStart, double xLineEnd, double yLineEnd, double xPoint, double yPoint)
        {
            // The result is signed: the cross product of the segment with the point offset,
            // divided by the segment length. For example, a line from (0,0) to (10,0) gives -3 for
            // the point (5,3) and +3 for (5,-3). If the start and end coincide, the divisor is
            // zero and the result is NaN or infinite.
            return ((xLineEnd - xPoint) * (yLineStart - yLineEnd) - (xLineStart - xLineEnd) * (yLineEnd - yPoint)) / Math.Sqrt(Math.Pow(xLineStart - xLineEnd, 2) + Math.Pow(yLineStart - yLineEnd, 2));
        }


        /// <summary>
        /// 判断两条直线段是否相交同时计算交点坐标
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="C"></param>
        /// <param name="D"></param>
        /// <param name="crossPoint"></param>
        /// <returns></returns>
        public bool LinesIntersect(IHasXYZ A, IHasXYZ B, IHasXYZ C, IHasXYZ D, out IHasXYZ crossPoint)
        {
            // Only X and Y are used, so the test runs in plan and ignores elevation.
            IHasXYZ AC = CogoManager.CreateXYZ(C.X - A.X, C.Y - A.Y);         // 矢量 AC  
            IHasXYZ AB = CogoManager.CreateXYZ(B.X - A.X, B.Y - A.Y);         // 矢量 AB   
            IHasXYZ CD = CogoManager.CreateXYZ(D.X - C.X, D.Y - C.Y);         // 矢量 CD 
            double cxAB = AC.X * AB.Y - AC.Y * AB.X;    // 矢量 AC 与 矢量 AB 的叉积   
            double cxCD = AC.X * CD.Y - AC.Y * CD.X;    // 矢量 AC 与 矢量 CD 的叉积   
            double cxABCD = AB.X * CD.Y - AB.Y * CD.X;  // 矢量 AB 与 矢量 CD 的叉积   
            // A zero cross product of AC and AB means C lies on the line through A and B.
            // Comparing with double.Epsilon makes this an exact-zero test.
            if (Math.Abs(cxAB) < double.Epsilon) // 矢量 AC 与 矢量 AB 的叉积等于0，则AB与AC共线
            {
                crossPoint = null;
                // This returns true when C sits strictly between A and B in X or in Y. For
                // example, with A(0,0), B(10,0) and C(5,0), the X signs differ. D is not examined
                // here, and crossPoint stays null even when the result is true.
                if ((C.X - A.X < 0) != (C.X - B.X < 0) || (C.Y - A.Y < 0) != (C.Y - B.Y < 0))// C 在 AB 的 X 范围或 Y 范围内
                {
                    return true;
                }
                else
                    return false;
            }
            if (Math.Abs(cxABCD) < double.Epsilon) // 矢量 AB 与 矢量 CD 平行
            {
                crossPoint = null;
                return false;
            }
            else
            {
                // The ratio along AB comes from dividing cxCD by cxABCD, and the ratio along CD
                // from dividing cxAB by cxABCD. For example, A(0,0), B(10,0), C(5,-5) and D(5,5)
                // give 50/100 = 0.5 for both ratios, so the crossing is (5,0).
                double dDenominator = 1 / cxABCD;
                double dLocationRatioAB = cxCD * dDenominator;
                double dLocationRatioCD = cxAB * dDenominator;
                double crossPointX = A.X + dLocationRatioAB * AB.X;
                double crossPointY = A.Y + dLocationRatioAB * AB.Y;
                // crossPoint is set even when the method returns false, so it may be the crossing
                // of the infinite lines outside either segment.
                crossPoint = CogoManager.CreateXYZ(crossPointX, crossPointY);
                return dLocationRatioAB >= 0.0 && dLocationRatioAB <= 1.0 && dLocationRatioCD >= 0.0 && dLocationRatioCD <= 1.0 ? true : false;
            }
        }

        /// <summary>
        /// 求任意一点在弧上的最近点
        /// </summary>
        /// <param name="arc">圆弧</param>
        /// <param name="point">任意点</param>
        /// <returns>返回弧上点</returns>
        public PointPoco GetNearestPointOnArc(ArcPoco arc, PointPoco point)
        {
            // A null arc or null point gives null. arc.Center must be set, because it is read
            // next.
            if (arc == null || point == null)
            {
                return null;
            }
            Meter gridHorizontalDistance, gridVerticalDistance, slopDistance;

            Degree gridAzimuth;
            double slope;
            IHasXYZ arcCenterPt = CogoManager.CreateXYZ(arc.Center.East, arc.Center.North, arc.Center.Elevation);
            CogoManager.CalcDistanceAndAzimuth(arcCenterPt,
                                               CogoManager.CreateXYZ(point.East, point.North, point.Elevation),
                                               out gridHorizontalDistance, out gridVerticalDistance, out gridAzimuth, out slopDistance, out slope);
            // The azimuth from the centre to the point is converted into the arc's angle
            // convention so it can be compared with StartAngle and EndAngle.
            double arcAzimuth = CogoManager.TransformCartesianAngleAndGeographicAngle(gridAzimuth.Value);
            double arcAngle = (arc.EndAngle - arc.StartAngle).ModPositive(360);
            // The point is rejected when its angle past StartAngle, wrapped by 360, exceeds the
            // arc's sweep. A zero sweep is treated as unbounded, so every point is projected.
            if ((arcAzimuth - arc.StartAngle).ModPositive(360) > arcAngle && Math.Abs(arcAngle) > double.Epsilon)
            {
                return null;
            }
            // The nearest point lies at the arc's radius along the same grid azimuth from the
            // centre. CoordinateType is not set on the returned PointPoco.
            var coordinate = CogoManager.CalcPoint(arcCenterPt, gridAzimuth, new Meter(arc.Radius), new Meter(0));
            return new PointPoco { North = coordinate.Y, East = coordinate.X, Elevation = coordinate.Z };
        }
    }
}
