/*
 * Wraps an angle in radians as a UnitBase and converts it. Implicit operators let a Radian and a
 * double stand in for each other, and an explicit cast turns it into a Degree through ToDegree.
 * AngleExts puts the same degree and radian conversions on plain doubles by delegating to
 * Degree.ToRadian and Radian.ToDegree.
 */
namespace Brimeto.Ems.Units
{
    using System;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Units.Base;

    /// <summary>
    /// An angle in radians.
    /// </summary>
    [Code(Developers.Peter)]
    public class Radian : UnitBase
    {
        public static readonly Radian Zero = new Radian(0);

        public Radian(double value)
        {
            Value = value;
        }

        public static double ToDegree(double radians)
        {
            // Multiplies by 180/π, so Math.PI gives 180 and 1 gives about 57.2958.
            return radians * 180.0 / Math.PI;
        }

        public static implicit operator double(Radian radian)
        {
            return radian.Value;
        }

        public static implicit operator Radian(double value)
        {
            return new Radian(value);
        }

        public static explicit operator Degree(Radian radian)
        {
            return new Degree(ToDegree(radian.Value));
        }
    }

    /// <summary>
    /// Angle conversions on plain numbers.
    /// </summary>
    [Code(Developers.Peter)]
    public static class AngleExts
    {
        public static double ToRadian(this double degrees)
        {
            return Degree.ToRadian(degrees);
        }

        public static double ToDegree(this double radians)
        {
            return Radian.ToDegree(radians);
        }
    }
}
