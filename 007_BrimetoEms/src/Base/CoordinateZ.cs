/*
 * A 3D coordinate whose Z must be finite; its Height equals Z for geographic coordinates and
 * otherwise comes from its own argument. Equality and hashing follow SpatialEqualityOptions.
 * UseElevation adds Height and Z to the comparison and Z to the hash, and geographic coordinates
 * can treat pole points or the two sides of the anti-meridian as equal. The parameterless Equals
 * takes its options from GeoContext.Current.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Base
{
    /// <summary>
    /// Defines a 3D coordinate.
    /// </summary>
    [Code(Developers.Peter)]
    public class CoordinateZ : Coordinate, Interfaces.Is3D
    {

        public double Height { get; private set; }
        public double Z { get; private set; }
        
        /// <summary>
        /// Passes latitude as x and longitude as y with a geographic type, so Height becomes the
        /// given height; the base's own latitude and longitude arguments keep their NaN defaults.
        /// </summary>
        public CoordinateZ(double latitude, double longitude, double height)
            : this(latitude, longitude, height, CoordinateType.Geographic)
        {
        }

        public CoordinateZ(double x, double y, double z, CoordinateType coordinateType, double latitude = double.NaN, double longitude = double.NaN, double height = double.NaN)
            : base(x, y, coordinateType, latitude, longitude)
        {
            // A NaN or infinite z is rejected and reported under the parameter name elevation.
            if (double.IsNaN(z) || double.IsInfinity(z))
            {
                throw new ArgumentOutOfRangeException("elevation");
            }

            Z = z;

            // Non-geographic coordinates built without a height keep Height as NaN.
            Height = coordinateType == CoordinateType.Geographic ? z : height;
        }

        /// <summary>
        /// Gets a value indicating that the coordinate has three dimensions.
        /// </summary>
        public override bool Is3D { get { return true; } }

        #region Equality

        public override bool Equals(object obj, SpatialEqualityOptions options)
        {
            var compareTo = obj as Coordinate;
            if (compareTo == null)
            {
                return false;
            }

            // Only another CoordinateZ can match, so a 2D coordinate at the same X and Y is
            // unequal.
            var coordinateZ = compareTo as CoordinateZ;
            if (coordinateZ == null)
            {
                return false;
            }

            // Height is compared before the types are checked. double.Equals treats two NaN values
            // as equal, so two projected points built without a height pass this step.
            if (options.UseElevation)
            {
                if (!Height.Equals(coordinateZ.Height))
                {
                    return false;
                }
            }

            if (CoordinateType == compareTo.CoordinateType)
            {
                if (options.UseElevation)
                {
                    if (!Z.Equals(coordinateZ.Z))
                    {
                        return false;
                    }
                }

                switch (CoordinateType)
                {
                    case CoordinateType.Geographic:
                        if (X.Equals(compareTo.X))
                        {
                            if (options.PoleCoordiantesAreEqual)
                            {
                                // At X = ±90, the pole latitudes, this option makes any Y match.
                                if (X.Equals(90) || X.Equals(-90))
                                {
                                    return true;
                                }
                            }

                            if (
                                Y.Equals(compareTo.Y))
                            {
                                return true;
                            }
                            if (options.AntiMeridianCoordinatesAreEqual)
                            {
                                // Under this option (10, 180) and (10, -180) count as equal.
                                if (Y.Equals(180) && compareTo.Y.Equals(-180) ||
                                    Y.Equals(-180) && compareTo.Y.Equals(180))
                                {
                                    return true;
                                }
                            }
                        }
                        break;
                    default:
                        if (X.Equals(compareTo.X))
                        {
                            return Y.Equals(compareTo.Y);
                        }
                        break;
                }
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj, GeoContext.Current.EqualityOptions);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Normalises Y the way Equals does, with Y set to 0 at a pole and -180 turned into 180, so
        /// equal coordinates share a hash. Height is never hashed, and Z only under UseElevation.
        /// </summary>
        public override int GetHashCode(SpatialEqualityOptions options)
        {
            var x = X;
            var y = Y;


            if (CoordinateType == CoordinateType.Geographic)
            {
                if (options.PoleCoordiantesAreEqual && (X.Equals(90) || X.Equals(-90)))
                {
                    y = 0;
                }
                else if (options.AntiMeridianCoordinatesAreEqual)
                {
                    if (Y.Equals(-180))
                    {
                        y = 180;
                    }
                }
            }

            var hash = x.GetHashCode();
            hash = (hash * 397) ^ y.GetHashCode();

            if (options.UseElevation)
                hash = (hash * 397) ^ Z.GetHashCode();
            return hash;
        }


        #endregion
    }
}
