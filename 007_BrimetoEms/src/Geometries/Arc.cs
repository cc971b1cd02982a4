/*
 * Models a circular arc by a center coordinate, a radius and start and end angles in degrees, plus
 * an optional list of vertices. GetBoundingBox turns the radius into degrees around the center and
 * picks the full square, a half or a quadrant from the sweep. It uses IsCrossQuadrant to find
 * which axis the arc passes and GetEnvelopeLLByAxis to turn that axis into a half. Area, Length
 * and generated vertices come from the geodetic calculator of GeoContext.Current. A null Center
 * marks the arc empty and also decides Is3D and IsMeasured.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cogo;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Mathematic;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Geometries
{
    [Code(Developers.Ryan, new string[] { })]
    public class Arc : Geometry, ISurface, IHasArea
    {
        // Shared empty instance: the parameterless constructor leaves Center null, so IsEmpty is
        // true for it.
        public static readonly Arc Empty = new Arc();


        public Arc()
        {
            Center = null;
            Radius = 0;
            StartAngle = 0;
            EndAngle = 0;
            Coordinates = new List<Coordinate>();
        }

        public Arc(Coordinate center, double radius, double startAngle, double endAngle, List<Coordinate> coordinates)
        {
            Center = center;
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
            // The list is stored by reference, so later changes by the caller show up in this arc;
            // a non-empty list makes ToLineString return these points instead of computing them.
            Coordinates = coordinates;
        }

        public Arc(double x, double y, CoordinateType coordinateType, double radius, double startAngle, double endAngle, 
            List<Coordinate> coordinates, double latitude = Double.NaN, double longitude = Double.NaN
            )
        {
            // The center type sets the arc's dimensions (Coordinate here, CoordinateZ with z,
            // CoordinateZM with z and a measure), and Is3D and IsMeasured read them from Center.
            Center = new Coordinate(x, y, coordinateType, latitude, longitude);
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
            Coordinates = coordinates;
        }

        public Arc(double x, double y, double z, CoordinateType coordinateType, double radius, double startAngle, double endAngle, 
            List<Coordinate> coordinates, double latitude = Double.NaN, double longitude = Double.NaN, double height = Double.NaN
            )
        {
            Center = new CoordinateZ(x, y, z, coordinateType, latitude, longitude, height);
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
            Coordinates = coordinates;
        }

        public Arc(double x, double y, double z, CoordinateType coordinateType, double measure, double radius, double startAngle, double endAngle, 
            List<Coordinate> coordinates, double latitude = Double.NaN, double longitude = Double.NaN, double height = Double.NaN
            )
        {
            Center = new CoordinateZM(x, y, z, measure, coordinateType, latitude, longitude, height);
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
            Coordinates = coordinates;
        }

        #region Fields

        public Coordinate Center { get; private set; }
        public double Radius { get; private set; }

        public double StartAngle
        {
            get;
            private set;
        }

        public double EndAngle
        {
            get;
            private set;
        }
        // Unlike Center, Radius and the angles this has a public setter, and neither Equals nor
        // GetHashCode(options) uses it.
        public List<Coordinate> Coordinates { get; set; }

        #endregion

        #region Overrides of GeometryBase

        public override GeometryType Type
        {
            get { return GeometryType.Arc; }
        }

        // Returns the box in degrees. 111120 m is taken as one degree of latitude, so a 1111.2 m
        // radius gives latDelta 0.01. The longitude half-width is divided by cos(latitude) and
        // so grows toward the poles.
        public override EnvelopeLL GetBoundingBox()
        {
            // latDelta and lonDelta are the half-height and half-width of the square around the
            // center; the envelopes below are that square and its left, bottom, right and top
            // halves.
            var latDelta = Radius / 111120;
            var lonDelta = (Radius / 111120) / Math.Cos(Center.Latitude.ToRadian());
            var rect = new EnvelopeLL(Center.Longitude - lonDelta, Center.Latitude - latDelta, Center.Longitude + lonDelta, Center.Latitude + latDelta);
            var leftHalfOfSquare = new EnvelopeLL(Center.Longitude - lonDelta, Center.Latitude-latDelta, Center.Longitude, Center.Latitude + latDelta);
            var bottomHalfOfSquare = new EnvelopeLL(Center.Longitude - lonDelta, Center.Latitude - latDelta, Center.Longitude + lonDelta, Center.Latitude);
            var rightHalfOfSquare = new EnvelopeLL(Center.Longitude, Center.Latitude - latDelta, Center.Longitude + lonDelta, Center.Latitude + latDelta);
            var topHalfOfSquare = new EnvelopeLL(Center.Longitude - lonDelta, Center.Latitude, Center.Longitude + lonDelta, Center.Latitude + latDelta);

            // Sweep from StartAngle to EndAngle in degrees, as MathTool.ModPositive reduces it
            // against 360; any sweep above 180 gets the whole square.
            var arcRadian = Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive(EndAngle - StartAngle, 360);
            if (arcRadian > 180)
            {
                return rect;
            }
            //check cross quadrant
            double axis;
            // Up to 90 degrees the arc either crosses one axis and gets the half on that side, or
            // lies in one quadrant. Example: 60 to 120 crosses 90 and returns the top half; 10 to
            // 50 returns the box from the center to the upper right corner.
            if (arcRadian <= 90)
            {
                if (IsCrossQuadrant(StartAngle, EndAngle, out axis))
                {
                    return GetEnvelopeLLByAxis(axis,topHalfOfSquare,leftHalfOfSquare,bottomHalfOfSquare,rightHalfOfSquare,rect);
                }
                else
                {
                    // The quadrant comes from StartAngle alone, counted from east toward north; a
                    // StartAngle outside 0 to 360 falls through to the full square.
                    if (StartAngle >= 0 && StartAngle < 90)
                    {
                        return new EnvelopeLL(Center.Longitude, Center.Latitude, Center.Longitude + lonDelta, Center.Latitude + latDelta);
                    }
                    if (StartAngle >= 90 && StartAngle < 180)
                    {
                        return new EnvelopeLL(Center.Longitude - lonDelta, Center.Latitude, Center.Longitude, Center.Latitude + latDelta);
                    }
                    if (StartAngle >= 180 && StartAngle < 270)
                    {
                        return new EnvelopeLL(Center.Longitude - lonDelta, Center.Latitude - latDelta, Center.Longitude, Center.Latitude);
                    }
                    if (StartAngle >= 270 && StartAngle < 360)
                    {
                        return new EnvelopeLL(Center.Longitude, Center.Latitude - latDelta, Center.Longitude + lonDelta, Center.Latitude);
                    }
                    return rect;
                }
            }
            else
            {
                // Sweeps between 90 and 180 are split at StartAngle + 90. If both parts cross an
                // axis the full square is returned; otherwise startQuadrant holds the axis the
                // first part crosses, or -1, which maps to the full square. Example: 10 to 120
                // splits at 100; 10 to 100 crosses 90 and 100 to 120 crosses nothing, giving the
                // top half.
                double startQuadrant = -1, endQuadrant = -1;
                var axisInRadian = MathTool.ModPositive(StartAngle + 90, 360);
                if (IsCrossQuadrant(StartAngle, axisInRadian, out startQuadrant))
                {
                    if (IsCrossQuadrant(axisInRadian, EndAngle, out endQuadrant))
                    {
                        return rect;
                    }
                }
                return GetEnvelopeLLByAxis(startQuadrant, topHalfOfSquare, leftHalfOfSquare, bottomHalfOfSquare, rightHalfOfSquare, rect);
            }
        }

        // Returns true when the two angles lie in neighbouring quadrants, with axis set to their
        // shared boundary (0 for the fourth-to-first crossing). Both angles must be within 0 to
        // 360; otherwise axis is -1. Bounds are inclusive, so 90 to 90 counts as crossing 90.
        private bool IsCrossQuadrant(double startAngle, double endAngle, out double axis)
        {
            if (startAngle >= 0 && startAngle <= 90 && endAngle >= 90 && endAngle <= 180)
            {
                axis = 90;
                return true;
            }
            if (startAngle >= 90 && startAngle <= 180 && endAngle >= 180 && endAngle <= 270)
            {
                axis = 180;
                return true;
            }
            if (startAngle >= 180 && startAngle <= 270 && endAngle >= 270 && endAngle <= 360)
            {
                axis = 270;
                return true;
            }
            if (startAngle >= 270 && startAngle <= 360 && endAngle >= 0 && endAngle <= 90)
            {
                axis = 0;
                return true;
            }
            axis = -1;
            return false;
        }

        // Maps a crossed axis to the half holding an arc that spans it: 90 top, 180 left, 270
        // bottom, 0 right. The double.Epsilon test amounts to exact equality; any other value,
        // such as -1, gives the full square.
        private EnvelopeLL GetEnvelopeLLByAxis(double axis, EnvelopeLL topHalfSquareEnv, EnvelopeLL leftHalfSquareEnv,
            EnvelopeLL bottomHalfSquareEnv, EnvelopeLL rightHalfSquareEnv, EnvelopeLL fullSquareEnv)
        {
            if (Math.Abs(axis - 90) < double.Epsilon)
            {
                return topHalfSquareEnv;
            }
            if (Math.Abs(axis - 180) < double.Epsilon)
            {
                return leftHalfSquareEnv;
            }
            if (Math.Abs(axis - 270) < double.Epsilon)
            {
                return bottomHalfSquareEnv;
            }
            if (Math.Abs(axis - 0) < double.Epsilon)
            {
                return rightHalfSquareEnv;
            }
            return fullSquareEnv;
        }

        public SquareMeter Area
        {
            get 
            {
                return GeoContext.Current.GeodeticCalculator.CalculateArea(this); 
            }
        }

        public Meter Length
        {
            get
            {
                return GeoContext.Current.GeodeticCalculator.CalculateLength(this);
            }
        }

        public override bool IsEmpty
        {
            get { return Center == null; }
        }

        public override bool Is3D
        {
            get { return Center != null && Center.Is3D; }
        }

        public override bool IsMeasured
        {
            get { return Center != null && Center.IsMeasured; }
        }

        // Returns the stored Coordinates when there are any. Otherwise it samples the arc: each
        // point is Coordinate2 of CalculateOrthodromicLine from Center, at distance Radius, along
        // the angle after TransformCartesianAngleAndGeographicAngle.
        public LineString ToLineString(double splitAngle = 5)
        {
            if (Coordinates.Count == 0)
            {
                var arcRadian = Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive(EndAngle - StartAngle, 360);
                // At least 36 steps are used: a sweep of 90 with splitAngle 5 gives 18, raised to
                // 36 at 2.5 each. lastAngle is the sweep left after whole steps; 272 at 5 gives 54
                // steps with 2 left, so a point at EndAngle is appended.
                var lineStringcount = (int)(arcRadian / splitAngle);
                if (lineStringcount < 36)
                {
                    lineStringcount = 36;
                    splitAngle = arcRadian / lineStringcount;
                }
                var lastAngle = arcRadian - (splitAngle * lineStringcount);

                List<Coordinate> coordinates = new List<Coordinate>();
                // Inclusive loop: n steps give n + 1 points starting at StartAngle, so a zero
                // sweep yields 37 points all at StartAngle.
                for (int i = 0; i <= lineStringcount; i++)
                {
                    var c = GeoContext.Current.GeodeticCalculator.CalculateOrthodromicLine(Center, MathTool.ModPositive(StartAngle + (splitAngle * i), 360).TransformCartesianAngleAndGeographicAngle(),
                        Radius).Coordinate2;
                    coordinates.Add(c);
                }
                
                if (lastAngle > 0)
                {
                    var lastCoordinate = GeoContext.Current.GeodeticCalculator.CalculateOrthodromicLine(Center, MathTool.ModPositive(EndAngle, 360).TransformCartesianAngleAndGeographicAngle(), Radius).Coordinate2;
                    coordinates.Add(lastCoordinate);
                }
                return new LineString(coordinates);
            }

            return new LineString(Coordinates);
        }
        #endregion

        #region Overrides of SpatialObject

        // Arcs match when radius and both angles are exactly equal and the centers match under
        // options; Coordinates is not compared, and a non-Arc gives false.
        public override bool Equals(object obj, SpatialEqualityOptions options)
        {
            var that = obj as Arc;
            if (that != null)
            {
                if (Radius.Equals(that.Radius))
                {
                    if (SpatialObject.Equals(this.Center, that.Center, options))
                    {
                        if (StartAngle.Equals(that.StartAngle))
                        {
                            return EndAngle.Equals(that.EndAngle);
                        }
                    }
                }
            }
            return false;
        }

        #region Overrides of Object

        // The == operator reaches this overload, which defers to the base class, not the
        // option-aware Equals.
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        #endregion
        #region Overrides of Object

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        // Mixes the four values Equals(obj, options) compares; unchecked lets the products wrap,
        // and a null Center adds 0.
        public override int GetHashCode(SpatialEqualityOptions options)
        {
            unchecked
            {
                var hashCode = Radius.GetHashCode() * 397;
                hashCode = hashCode ^ (Center != null ? Center.GetHashCode(options) : 0);
                hashCode = hashCode ^ (StartAngle.GetHashCode() * 397);
                hashCode = hashCode ^ (EndAngle.GetHashCode() * 397);
                return hashCode;
            }
        }

        public static bool operator ==(Arc left, Arc right)
        {
            if ((object)left == null && (object)right == null)
            {
                return true; //Both null, so they are equal
            }
            else if ((object)left == null || (object)right == null)
            {
                return false; //One is null, so they are not equal
            }
            else
            {
                return left.Equals(right);
            }
        }


        public static bool operator !=(Arc left, Arc right)
        {
            return !(left == right);
        }
        #endregion
    }
}
