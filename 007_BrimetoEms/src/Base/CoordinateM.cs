/*
 * A 2D coordinate that also carries a measure, which the constructor requires to be finite.
 * Equality and hashing both follow SpatialEqualityOptions. The measure counts only when UseM is
 * set, and geographic coordinates can treat all points at a pole, or the two sides of the
 * anti-meridian, as the same. The parameterless Equals reads these options from
 * GeoContext.Current.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Base
{
    /// <summary>
    /// Defines a 2D coordinate with a additional measure property.
    /// A measure coordinate is treated as a 2D coordinate.
    /// </summary>
    [Code(Developers.Peter)]
    public class CoordinateM : Coordinate, Interfaces.IsMeasured
    {

        public double Measure { get;  private set; }

        /// <summary>
        /// Latitude and longitude default to NaN and go to the base unchanged; only the measure is
        /// checked here.
        /// </summary>
        public CoordinateM(double x, double y, double measure, CoordinateType coordinateType, double latitude = double.NaN, double longitude = double.NaN)
            : base(x, y, coordinateType, latitude, longitude)
        {
            // NaN and both infinities are rejected, so Measure is always a finite number that can
            // be compared and hashed.
            if (double.IsNaN(measure) || double.IsInfinity(measure))
            {
                throw new ArgumentOutOfRangeException("measure");
            }

            Measure = measure;
        }

        public override bool IsMeasured { get { return true; }}

        #region Equality

        public override bool Equals(object obj, SpatialEqualityOptions options)
        {
            var compareTo = obj as Coordinate;
            if (compareTo == null)
            {
                return false;
            }

            // Only another CoordinateM can match; a plain Coordinate with the same X and Y
            // compares unequal.
            var coordinateM = compareTo as CoordinateM;
            if (coordinateM == null)
            {
                return false;
            }

            // The measures are compared exactly, so 1.0 and 1.0000001 differ.
            if (options.UseM)
            {
                if (!Measure.Equals(coordinateM.Measure))
                {
                    return false;
                }
            }

            if (CoordinateType == compareTo.CoordinateType)
            {
                switch (CoordinateType)
                {
                    case CoordinateType.Geographic:
                        if (X.Equals(compareTo.X))
                        {
                            if (options.PoleCoordiantesAreEqual)
                            {
                                // X is tested against ±90, the pole latitudes: with this option
                                // any two coordinates at the same pole are equal whatever their Y.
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
                                // Y values 180 and -180 name the same meridian, so (10, 180)
                                // equals (10, -180) when this option is set.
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
        /// Applies the same normalisation as Equals so that coordinates it calls equal get the same
        /// hash: at a pole Y becomes 0, so (90, 45) and (90, -30) hash alike, and -180 becomes 180.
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

            // The measure is mixed in with the same multiplier only when it also takes part in
            // equality.
            if (options.UseM)
                hash = (hash * 397) ^ Measure.GetHashCode();
            return hash;
        }


        #endregion
    }
}
