/*
 * Stores a road transition: start and end points on grid coordinates, azimuth, length and the
 * radii at both ends. Each point is 2D or 3D depending on whether its elevation is a finite
 * number. The bounding box goes through ToLineString, which uses the stored coordinates when there
 * are at least two. Otherwise it asks CogoManager for points at equal lengths along the curve.
 * Equality compares the defining values and the start point only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cogo;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Geometries
{
    /// <summary>
    /// A transition (spiral) of a road on grid coordinates: from StartPoint along Azimuth (degrees
    /// from north), turning to Direction, its radius changing from StartRadius to EndRadius over
    /// Length. A radius of 0 stands for a straight (infinite radius). X is north, Y east.
    /// </summary>
    [Code(Developers.Peter)]
    public class Transition : Geometry, ICurve
    {
        public Transition(TransitionType transitionType, LineDirection direction,
            double startNorth, double startEast, double startElevation,
            double endNorth, double endEast, double endElevation,
            CoordinateType coordinateType, double azimuth, double length, double startRadius, double endRadius,
            List<Coordinate> coordinates,
            double startLatitude = double.NaN, double startLongitude = double.NaN, double startHeight = double.NaN,
            double endLatitude = double.NaN, double endLongitude = double.NaN, double endHeight = double.NaN)
        {
            TransitionType = transitionType;
            Direction = direction;
            StartPoint = Point(startNorth, startEast, startElevation, coordinateType, startLatitude, startLongitude, startHeight);
            EndPoint = Point(endNorth, endEast, endElevation, coordinateType, endLatitude, endLongitude, endHeight);
            Azimuth = azimuth;
            Length = length;
            StartRadius = startRadius;
            EndRadius = endRadius;
            // A null list becomes an empty one, which makes ToLineString sample the curve.
            Coordinates = coordinates ?? new List<Coordinate>();
        }

        public TransitionType TransitionType { get; private set; }
        public LineDirection Direction { get; private set; }
        public Coordinate StartPoint { get; private set; }
        public Coordinate EndPoint { get; private set; }
        public double Azimuth { get; private set; }
        public double Length { get; private set; }
        public double StartRadius { get; private set; }
        public double EndRadius { get; private set; }
        public List<Coordinate> Coordinates { get; set; }

        public override GeometryType Type
        {
            get { return GeometryType.Transition; }
        }

        public override bool IsEmpty
        {
            get { return StartPoint == null; }
        }

        public override bool Is3D
        {
            // Looks at the start point only; the end point is built separately and may differ in
            // dimension.
            get { return StartPoint != null && StartPoint.Is3D; }
        }

        public override bool IsMeasured
        {
            // Always false, whatever the points hold.
            get { return false; }
        }

        public override EnvelopeLL GetBoundingBox()
        {
            // Uses the default 36-segment sampling when fewer than two coordinates are stored.
            return ToLineString().GetBoundingBox();
        }

        /// <summary>
        /// The stored coordinates, or else the curve sampled at segments equal steps from the start.
        /// </summary>
        public LineString ToLineString(int segments = 36)
        {
            // Two or more stored coordinates take priority over sampling. A single stored point is
            // ignored and the curve is sampled instead.
            if (Coordinates.Count > 1)
                return new LineString(Coordinates);
            var points = new List<Coordinate>();
            // Produces segments + 1 points from 0 to Length inclusive; a 180 m transition with 36
            // segments is sampled every 5 m.
            for (int i = 0; i <= segments; i++)
                points.Add(CogoManager.CalcTransitionCoordinateByLength(this, Length * i / segments));
            return new LineString(points);
        }

        public override bool Equals(object obj, SpatialEqualityOptions options)
        {
            var that = obj as Transition;
            // EndPoint and the stored coordinates take no part in equality.
            return that != null && TransitionType == that.TransitionType && Direction == that.Direction &&
                   Azimuth.Equals(that.Azimuth) && Length.Equals(that.Length) &&
                   StartRadius.Equals(that.StartRadius) && EndRadius.Equals(that.EndRadius) &&
                   SpatialObject.Equals(StartPoint, that.StartPoint, options);
        }

        public override int GetHashCode(SpatialEqualityOptions options)
        {
            // * binds tighter than ^, so this is (Length hash * 397) ^ Azimuth hash. The hash uses
            // a subset of the fields Equals compares, so equal transitions hash equal.
            var hash = Length.GetHashCode() * 397 ^ Azimuth.GetHashCode();
            return hash * 397 ^ (StartPoint != null ? StartPoint.GetHashCode(options) : 0);
        }

        private static Coordinate Point(double north, double east, double elevation, CoordinateType type, double latitude, double longitude, double height)
        {
            // A NaN or infinite elevation gives a 2D coordinate and drops the height argument. A
            // finite one gives a CoordinateZ that keeps elevation and height.
            if (double.IsNaN(elevation) || double.IsInfinity(elevation))
                return new Coordinate(north, east, type, latitude, longitude);
            return new CoordinateZ(north, east, elevation, type, latitude, longitude, height);
        }
    }
}
