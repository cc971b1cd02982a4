/*
 * Models a point whose X and Y are read according to CoordinateType; once constructed its values
 * cannot change. The point serves as its own IPosition and as a zero-size bounding box. Equality
 * and hashing are driven by SpatialEqualityOptions, taken from GeoContext.Current when none are
 * given, so the parameterless Equals and GetHashCode can change result when the ambient options
 * change. Two static helpers bring values into range: longitudes by wrapping and latitudes by
 * clamping.
 */
using System;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Base
{
    /// <summary>
    /// A 2D coordinate: X and Y in the frame of <see cref="CoordinateType"/>, plus the latitude and
    /// longitude when known. For geographic coordinates X is the latitude and Y the longitude.
    /// </summary>
    [Code(Developers.Peter)]
    public class Coordinate : ISpatialEquatable, IPosition
    {
        public Coordinate()
            : this(0, 0, CoordinateType.Geographic)
        {
        }

        public Coordinate(double latitude, double longitude)
            : this(latitude, longitude, CoordinateType.Geographic)
        {
        }

        public Coordinate(double x, double y, CoordinateType coordinateType, double latitude = double.NaN, double longitude = double.NaN)
        {
            X = x;
            Y = y;
            CoordinateType = coordinateType;
            // Only geographic coordinates copy X and Y into Latitude and Longitude when none are
            // given; other types keep NaN unless values are passed.
            Latitude = coordinateType == CoordinateType.Geographic && double.IsNaN(latitude) ? x : latitude;
            Longitude = coordinateType == CoordinateType.Geographic && double.IsNaN(longitude) ? y : longitude;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public CoordinateType CoordinateType { get; private set; }
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }

        Coordinate IPosition.GetCoordinate()
        {
            return this;
        }

        public virtual bool Is3D { get { return false; } }
        public virtual bool IsMeasured { get { return false; } }

        public EnvelopeLL GetBoundingBox()
        {
            return new EnvelopeLL(this, this);
        }

        /// <summary>
        /// Brings a longitude into [-180, 180].
        /// </summary>
        public static void NormalizeLongitude(ref double longitude)
        {
            // Values already in range, including both 180 and -180, are left as they are; 190
            // gives 190 - 360·floor(370/360) = -170, and -190 gives 170.
            if (longitude < -180 || longitude > 180)
                longitude = longitude - 360 * Math.Floor((longitude + 180) / 360);
        }

        /// <summary>
        /// Clamps a latitude to [-90, 90].
        /// </summary>
        public static void NormalizeLatitude(ref double latitude)
        {
            // Clamps rather than wraps, so 95 becomes 90.
            latitude = Math.Max(-90, Math.Min(90, latitude));
        }

        public virtual bool Equals(object obj, SpatialEqualityOptions options)
        {
            var other = obj as Coordinate;
            // Any 3D or measured other is rejected, so a coordinate with Z or M can only equal
            // another through an override of this method.
            if (other == null || other.Is3D || other.IsMeasured || other.CoordinateType != CoordinateType)
                return false;
            if (!X.Equals(other.X))
                return false;
            if (CoordinateType == CoordinateType.Geographic)
            {
                // With the pole option, an X of ±90 makes the coordinates equal whatever their
                // longitudes; with the antimeridian option, Y values of 180 and -180 count as
                // equal.
                if (options.PoleCoordiantesAreEqual && (X.Equals(90) || X.Equals(-90)))
                    return true;
                if (options.AntiMeridianCoordinatesAreEqual && Math.Abs(Y).Equals(180) && Math.Abs(other.Y).Equals(180))
                    return true;
            }
            return Y.Equals(other.Y);
        }

        public virtual int GetHashCode(SpatialEqualityOptions options)
        {
            var y = Y;
            if (CoordinateType == CoordinateType.Geographic)
            {
                // Mirrors the equality rules so that equal coordinates hash alike: at a pole Y is
                // replaced by 0, and -180 is hashed as 180.
                if (options.PoleCoordiantesAreEqual && (X.Equals(90) || X.Equals(-90)))
                    y = 0;
                else if (options.AntiMeridianCoordinatesAreEqual && Y.Equals(-180))
                    y = 180;
            }
            return (X.GetHashCode() * 397) ^ y.GetHashCode();
        }

        public bool Equals2D(object obj)
        {
            return Equals(obj, GeoContext.Current.EqualityOptions.To2D());
        }

        public bool Equals3D(object obj)
        {
            return Equals(obj, GeoContext.Current.EqualityOptions.To3D());
        }

        public override bool Equals(object obj)
        {
            return Equals(obj, GeoContext.Current.EqualityOptions);
        }

        public override int GetHashCode()
        {
            return GetHashCode(GeoContext.Current.EqualityOptions);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} ({2})", X, Y, CoordinateType);
        }
    }
}
