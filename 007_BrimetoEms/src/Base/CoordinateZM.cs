/*
 * Represents a planar or geographic coordinate that also carries an elevation Z and a measure M,
 * and defines equality and hashing for it that depend on options. Equals and GetHashCode(options)
 * both read a SpatialEqualityOptions value, by default the one in GeoContext.Current. The hash
 * treats poles and the ±180 seam the same way Equals does, so coordinates that compare equal also
 * hash alike.
 */
using System;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Base {
  [Code(Developers.Peter)]
  public class CoordinateZM : Coordinate, Is3D, IsMeasured {

    public double Z { get; private set; }

    public double Height { get; private set; }

    public double Measure { get; private set; }

    /// <summary>
    /// Z and measure must be finite, or the constructor throws before any property is set. Height
    /// copies Z for geographic coordinates; otherwise it takes the optional height argument, which
    /// defaults to NaN.
    /// </summary>
    public CoordinateZM(
    double x, double y, double z, double measure, CoordinateType coordinateType, double latitude = double.NaN,
    double longitude = double.NaN, double height = double.NaN)
      : base(x, y, coordinateType, latitude, longitude) {
      if ((double.IsNaN(z) || double.IsInfinity(z)))
        throw new ArgumentOutOfRangeException("elevation");

      if ((double.IsNaN(measure) || double.IsInfinity(measure)))
        throw new ArgumentOutOfRangeException("measure");

      Z = z;
      Measure = measure;

      if (coordinateType == CoordinateType.Geographic)
        Height = z;
      else
        Height = height;
    }

    public override bool Is3D {
      get { return true; }
    }

    public override bool IsMeasured {
      get { return true; }
    }

    /// <summary>
    /// Any object that is not a CoordinateZM compares unequal, including a plain Coordinate with
    /// the same X and Y. Coordinates of different CoordinateType also compare unequal.
    /// </summary>
    public override bool Equals(object obj, SpatialEqualityOptions options) {
      var p = obj as Coordinate;
      if (ReferenceEquals(p, null))
        return false;

      var cZM = p as CoordinateZM;

      if (ReferenceEquals(cZM, null)) return false;

      if (options.UseElevation)
        if (!Height.Equals(cZM.Height))
          return false;

      if (options.UseM)
        if (!Measure.Equals(cZM.Measure))
          return false;

      if (CoordinateType == p.CoordinateType) {
        if (options.UseElevation)
          if (!Z.Equals(cZM.Z))
            return false;

        if (options.UseM)
          if (!Measure.Equals(cZM.Measure))
            return false;

        if (CoordinateType == CoordinateType.Geographic) {
          if (X.Equals(p.X)) {
            // Under the pole option, a latitude of exactly 90 or -90 matches whatever Y holds, so
            // (90, 45) equals (90, -10).
            if (options.PoleCoordiantesAreEqual) {
              // if X (latitude) has a pole value, then any value is acceptably equal
              // used to compare cloned coordinate at pole
              if ((X.Equals(90) || X.Equals(-90)))
                return true;
            }

            if (Y.Equals(p.Y)) // basic full equality check
              return true;

            // used to compare coordinate +/- 180 to -/+ 180
            if (options.AntiMeridianCoordinatesAreEqual &&
                ((Y.Equals(180) && p.Y.Equals(-180)) || (Y.Equals(-180) && p.Y.Equals(180))))
              return true;
          }
        }
        else {
          if (X.Equals(p.X))
            return Y.Equals(p.Y);
        }
      }

      return false;
    }

    public override bool Equals(object obj) {
      return Equals(obj, GeoContext.Current.EqualityOptions);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }

    public override int GetHashCode(SpatialEqualityOptions options) {
      double x = X;
      double y = Y;

      if (CoordinateType == CoordinateType.Geographic) {
        // Pole coordinates hash with y forced to 0, and a Y of -180 hashes as 180. This way pairs
        // that Equals accepts under these options, such as Y 180 and Y -180 at the same X, share a
        // hash.
        if (options.PoleCoordiantesAreEqual && (X.Equals(90) || X.Equals(-90))) {
          y = 0;
        }
        else if (options.AntiMeridianCoordinatesAreEqual) {
          if (Y.Equals(-180)) {
            y = 180.0;
          }
        }
      }

      int hashCode = x.GetHashCode();
      hashCode = (hashCode*397) ^ y.GetHashCode();
      // Z and Measure join the hash only when the options also make Equals compare them.
      if (options.UseElevation) {
        hashCode = (hashCode*397) ^ Z.GetHashCode();
      }
      if (options.UseM) {
        hashCode = (hashCode*397) ^ Measure.GetHashCode();
      }

      return hashCode;
    }
  }
}
