/*
 * Defines measurement units for coordinate reference systems and converts values between them.
 * Every unit carries a RatioToBase that gives one unit in the base unit of its kind (metre,
 * radian, unity or second). Convert goes through that base: it multiplies by the source ratio and
 * divides by the target ratio. ToRadian, ToDegree, ToMeter, ToYard and ToFoot are fixed-target
 * wrappers around Convert, and two further helpers format and parse space-separated degree, minute
 * and second text.
 */
namespace Brimeto.Ems.Lsi
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Cross;

    /// <summary>
    /// Plain unit record. Its setters are internal, so code outside this assembly can only read it.
    /// </summary>
    [Code(Developers.Peter)]
    public class CrsUnit
    {

        public string Name { get; internal set; }
        public UnitType Type { get; internal set; }

        public double RatioToBase { get; internal set; }

        public string Abbrev { get; internal set; }

        public override string ToString()
        {
            return Name;
        }
    }

    [Code(Developers.Peter)]
    // ReSharper disable once InconsistentNaming
    public static class CrsUnits
    {
        /// <summary>
        /// Each ratio is the unit's size in the base unit of its kind. For example, Foot's 0.3048
        /// means 1 ft converts to 0.3048 m.
        /// </summary>
        internal static readonly CrsUnit Metre = new CrsUnit { Name = "metre", Type = UnitType.Length, RatioToBase = 1, Abbrev = "m" };
        internal static readonly CrsUnit Millimetre = new CrsUnit { Name = "millimetre", Type = UnitType.Length, RatioToBase = 0.001, Abbrev = "mm" };
        internal static readonly CrsUnit Centimetre = new CrsUnit { Name = "centimetre", Type = UnitType.Length, RatioToBase = 0.01, Abbrev = "cm" };
        internal static readonly CrsUnit Foot = new CrsUnit { Name = "foot", Type = UnitType.Length, RatioToBase = 0.3048, Abbrev = "ft" };
        internal static readonly CrsUnit US_Survey_Foot = new CrsUnit { Name = "US survey foot", Type = UnitType.Length, RatioToBase = 0.30480060960121924, Abbrev = "ft US" };
        internal static readonly CrsUnit Clarke_Foot = new CrsUnit { Name = "Clarke's foot", Type = UnitType.Length, RatioToBase = 0.3047972654, Abbrev = "ft Cla" };
        internal static readonly CrsUnit German_Legal_Metre = new CrsUnit { Name = "German legal metre", Type = UnitType.Length, RatioToBase = 1.0000135965, Abbrev = "Glm" };
        internal static readonly CrsUnit Kilometre = new CrsUnit { Name = "Kilometre", Type = UnitType.Length, RatioToBase = 1000, Abbrev = "km" };
        internal static readonly CrsUnit Indian_Foot = new CrsUnit { Name = "Indian foot", Type = UnitType.Length, RatioToBase = 0.30479951024814694, Abbrev = "Ind ft" };
        internal static readonly CrsUnit Mile = new CrsUnit { Name = "Statute mile", Type = UnitType.Length, RatioToBase = 1609.344, Abbrev = "mi" };
        internal static readonly CrsUnit Yard = new CrsUnit { Name = "yard", Type = UnitType.Length, RatioToBase = 0.9144, Abbrev = "yd" };
        internal static readonly CrsUnit Chain = new CrsUnit { Name = "chain", Type = UnitType.Length, RatioToBase = 20.1168, Abbrev = "ch" };
        internal static readonly CrsUnit Link = new CrsUnit { Name = "link", Type = UnitType.Length, RatioToBase = 0.201168, Abbrev = "ln" };


        internal static readonly CrsUnit Radian = new CrsUnit { Name = "radian", Type = UnitType.Angle, RatioToBase = 1, Abbrev = "rad" };
        internal static readonly CrsUnit MicroRadian = new CrsUnit { Name = "microradian", Type = UnitType.Angle, RatioToBase = 0.000001, Abbrev = "urad" };
        internal static readonly CrsUnit Grad = new CrsUnit { Name = "grad", Type = UnitType.Angle, RatioToBase = 0.015707963267948967, Abbrev = "grad" };
        internal static readonly CrsUnit Degree = new CrsUnit { Name = "degree", Type = UnitType.Angle, RatioToBase = 0.017453292519943295, Abbrev = "deg" };
        internal static readonly CrsUnit Arc_Minute = new CrsUnit { Name = "arc-minute", Type = UnitType.Angle, RatioToBase = 0.0002908882086657216, Abbrev = "arcmin" };
        internal static readonly CrsUnit Arc_Second = new CrsUnit { Name = "arc-second", Type = UnitType.Angle, RatioToBase = 0.000004848136811095360, Abbrev = "arcsec" };
        internal static readonly CrsUnit Milliarc_Second = new CrsUnit { Name = "milliarc-second", Type = UnitType.Angle, RatioToBase = 0.0000000048481368110953599, Abbrev = "mas" };

        internal static readonly CrsUnit Unity = new CrsUnit { Name = "unity", Type = UnitType.Scale, RatioToBase = 1, Abbrev = "" };
        internal static readonly CrsUnit Coefficient = new CrsUnit { Name = "coefficient", Type = UnitType.Scale, RatioToBase = 1, Abbrev = "" };
        internal static readonly CrsUnit Parts_Per_Billion = new CrsUnit { Name = "parts per billion", Type = UnitType.Scale, RatioToBase = 0.000000001, Abbrev = "ppb" };
        internal static readonly CrsUnit Parts_Per_Million = new CrsUnit { Name = "parts per million", Type = UnitType.Scale, RatioToBase = 0.000001, Abbrev = "ppm" };

        internal static readonly CrsUnit Second = new CrsUnit { Name = "second", Type = UnitType.Time, RatioToBase = 1, Abbrev = "s" };
        internal static readonly CrsUnit Year = new CrsUnit { Name = "year", Type = UnitType.Time, RatioToBase = 31556925.445, Abbrev = "y" };

        /// <summary>
        /// Aliases for each kind's base unit. Static initializers run in textual order, so these
        /// must stay after the units they name or they would be null.
        /// </summary>
        internal static readonly CrsUnit LengthBase = Metre;
        internal static readonly CrsUnit AngleBase = Radian;
        internal static readonly CrsUnit ScaleBase = Unity;
        internal static readonly CrsUnit TimeBase = Second;
        private const double PI = 3.141592653589793d;

        /// <summary>
        /// Splits a decimal degree into truncated degrees, truncated minutes, and seconds rounded
        /// to two places. Rounding can reach 60, which is carried upward: 10.99999999 gives t2 =
        /// 60.00, so minutes become 60, then degrees become 11 and the result is "011 00 0.00".
        /// </summary>
        public static string ToDms(double degree)
        {
            // The int cast truncates toward zero, so for a negative angle the minutes and seconds
            // are negative too. For example, -12.5 gives "-012 -30 0.00".
            var d = (int) degree;
            var t1 = (degree - d)*60;
            var m = (int) t1;
            var t2 = Math.Round((t1 - m)*60, 2, MidpointRounding.AwayFromZero);
            if (Math.Abs(t2) >= 60)
            {
                m += Math.Sign(t2);
                t2 = 0;
            }
            if (Math.Abs(m) >= 60)
            {
                d += Math.Sign(m);
                m = 0;
            }
            return d.ToString("D3", CultureInfo.InvariantCulture) + " " +
                   m.ToString("D2", CultureInfo.InvariantCulture) + " " +
                   t2.ToString("F2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses three space-separated fields as degrees, minutes and seconds with invariant
        /// culture and sums them. "012 30 0.00" gives 12.5, and "-012 -30 0.00" gives -12.5. A null
        /// string, fewer than three fields, repeated spaces or unparsable text all end in the catch
        /// and return NaN.
        /// </summary>
        public static double ToDegree(string dms)
        {
            try
            {
                var arr = dms.Split(' ');
                var d = System.Convert.ToDouble(arr[0], CultureInfo.InvariantCulture);
                var m = System.Convert.ToDouble(arr[1], CultureInfo.InvariantCulture);
                var s = System.Convert.ToDouble(arr[2], CultureInfo.InvariantCulture);
                return d + m/60 + s/3600;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return double.NaN;
            }
        }

        public static double ToRadian(double angle, CrsUnit fromUnit = null)
        {
            // A null unit means the input is in degrees.
            fromUnit = fromUnit ?? Degree;
            return Convert(angle, fromUnit, Radian);
        }

        public static double ToDegree(double angle, CrsUnit fromUnit = null)
        {
            // A null unit means the input is in radians, e.g. 3.141592653589793 converts to about
            // 180.
            fromUnit = fromUnit ?? Radian;
            return Convert(angle, fromUnit, Degree);
        }

        public static double ToMeter(double length, CrsUnit fromUnit)
        {
            // Unlike the angle helpers, the length helpers have no default unit: a null fromUnit
            // yields NaN through Convert.
            return Convert(length, fromUnit, Metre);
        }

        public static double ToYard(double length, CrsUnit fromUnit)
        {
            return Convert(length, fromUnit, Yard);
        }

        public static double ToFoot(double length, CrsUnit fromUnit)
        {
            return Convert(length, fromUnit, Foot);
        }


        // ReSharper disable once SuggestBaseTypeForParameter
        public static double Convert(double value, CrsUnit fromUnit, CrsUnit toUnit)
        {
            // Returns NaN instead of throwing when either unit is null or their kinds differ, such
            // as foot to degree. Otherwise, 2 km to miles is 2 * 1000 / 1609.344, about 1.2427.
            if (fromUnit == null || toUnit == null || fromUnit.Type != toUnit.Type)
            {
                return double.NaN;
            }

            return value * fromUnit.RatioToBase / toUnit.RatioToBase;
        }

        /// <summary>
        /// Lists the 26 defined units but not the base aliases, which point to units already in the
        /// list. It must stay after the unit fields because of textual initialization order.
        /// </summary>
        internal static readonly IReadOnlyList<CrsUnit>  All = new List<CrsUnit>{Metre, Millimetre, Centimetre, Foot, US_Survey_Foot, Clarke_Foot, German_Legal_Metre, Kilometre, Indian_Foot, Mile, Yard, Chain, Link, Radian, MicroRadian, Grad, Degree, Arc_Minute, Arc_Second, Milliarc_Second, Unity, Coefficient, Parts_Per_Billion, Parts_Per_Million, Second,Year};
    }
}
