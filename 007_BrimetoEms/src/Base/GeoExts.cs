/*
 * Adds corner, border and arithmetic helpers over EnvelopeLL and Coordinate for use inside the
 * assembly, plus an emptiness test and an angle normalizer. Corners are built as new geographic
 * coordinates from the envelope's borders, with the Bottom or Top border passed first and the Left
 * or Right border second.
 */
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Base {
  [Code(Developers.Peter)]
  internal static class GeoExts {
    public static Coordinate Min(this EnvelopeLL self) {
      return new Coordinate(self.Bottom, self.Left, CoordinateType.Geographic);
    }

    public static Coordinate Max(this EnvelopeLL self) {
      return new Coordinate(self.Top, self.Right, CoordinateType.Geographic);
    }

    /// <summary>
    /// Adds X, Y, Latitude and Longitude component by component and keeps the left operand's
    /// CoordinateType. When only one side is null, that same instance is returned: (1, 2) plus null
    /// gives back the caller's own object, while (1, 2) plus (3, 4) gives a new (4, 6).
    /// </summary>
    public static Coordinate Add(this Coordinate self, Coordinate summand) {
      if (self == null && summand == null) return null;
      if (summand == null) return self;
      if (self == null) return summand;

      return new Coordinate(self.X + summand.X, self.Y + summand.Y, self.CoordinateType,
        self.Latitude + summand.Latitude, self.Longitude + summand.Longitude);
    }

    public static Coordinate Subtract(this Coordinate self, Coordinate summand) {
      if (self == null && summand == null) return null;
      if (summand == null) return self;
      // A null left side acts as zero, so the result is the summand with X, Y, Latitude and
      // Longitude negated and its own CoordinateType kept.
      if (self == null) return new Coordinate(-summand.X, -summand.Y, summand.CoordinateType, -summand.Latitude, -summand.Longitude);

      return new Coordinate(self.X - summand.X, self.Y - summand.Y, self.CoordinateType,
        self.Latitude - summand.Latitude, self.Longitude - summand.Longitude);
    }

    public static Coordinate BottomLeft(this EnvelopeLL self) {
      return self.Min();
    }

    public static Coordinate BottomRight(this EnvelopeLL self) {
      return new Coordinate(self.Bottom, self.Right, CoordinateType.Geographic);
    }

    public static Coordinate TopLeft(this EnvelopeLL self) {
      return new Coordinate(self.Top, self.Left, CoordinateType.Geographic);
    }

    public static Coordinate TopRight(this EnvelopeLL self) {
      return self.Max();
    }

    public static double Bottom(this EnvelopeLL self) {
      return self.Bottom;
    }

    public static double Top(this EnvelopeLL self) {
      return self.Top;
    }

    public static double Left(this EnvelopeLL self) {
      return self.Left;
    }

    public static double Right(this EnvelopeLL self) {
      return self.Right;
    }

    public static double[] ToDoubleArray(this Coordinate self) {
      return new[] {self.X, self.Y};
    }

    /// <summary>
    /// A coordinate counts as empty when it is null or when both X and Y are NaN. A single non-NaN
    /// component, such as X of 5 with Y NaN, makes it non-empty.
    /// </summary>
    public static bool IsEmpty(this Coordinate c) {
      if (c == null) {
        return true;
      }

      if (!double.IsNaN(c.Y)) {
        return false;
      }

      if (!double.IsNaN(c.X)) {
        return false;
      }

      return true;
    }

    public static double NormalizeDegrees(this double degrees) {
      // Maps into [0, 360): 725 gives 5 and -30 gives 330. NaN passes through unchanged. The loops
      // run at most once after the remainder is taken; an infinite angle gives NaN.
      degrees %= 360;
      while (degrees >= 360) {
        degrees -= 360;
      }
      while (degrees < 0) {
        degrees += 360;
      }

      return degrees;
    }
  }
}
