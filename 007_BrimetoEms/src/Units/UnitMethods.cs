namespace Brimeto.Ems.Units
{
    using System;
    using System.Globalization;
    using Brimeto.Ems.Cross;

    /// <summary>
    /// Conversions between the stored units (metres, decimal degrees, pascal) and the units the
    /// user works in. DMS angles are numbers in the [+-]ddd.mmss form.
    /// </summary>
    [Code(Developers.Peter)]
    public static class UnitMethods
    {
        public const double MetersPerInternationalFoot = 0.3048;
        public const double MetersPerUSSurveyFoot = 1200.0 / 3937.0;

        private static double MetersPerUnit(DistanceType distanceType)
        {
            switch (distanceType)
            {
                case DistanceType.ft_int:
                    return MetersPerInternationalFoot;
                case DistanceType.us_ft:
                    return MetersPerUSSurveyFoot;
                default:
                    return 1.0;
            }
        }

        /// <summary>
        /// A length given in distanceType units, in metres.
        /// </summary>
        public static double ConvertToMeterDouble(DistanceType distanceType, double value)
        {
            return value * MetersPerUnit(distanceType);
        }

        /// <summary>
        /// A length text in distanceType units as a metre text; text that is not a number is
        /// returned as it is.
        /// </summary>
        public static string ConvertToMeterString(DistanceType distanceType, string value)
        {
            double number;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return value;
            return ConvertToMeterDouble(distanceType, number).ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Metres in distanceType units, rounded to the given decimals.
        /// </summary>
        public static double ConvertToDoubleFromMeter(DistanceType distanceType, double meters, int decimals)
        {
            return Math.Round(meters / MetersPerUnit(distanceType), decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A metre text in distanceType units with the given decimals; text that is not a number
        /// is returned as it is.
        /// </summary>
        public static string ConvertToStringFromMeter(DistanceType distanceType, string meters, int decimals)
        {
            double number;
            if (!double.TryParse(meters, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return meters;
            return ConvertToDoubleFromMeter(distanceType, number, decimals).ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An angle given in angleType, in decimal degrees.
        /// </summary>
        public static double ConvertToAngleDouble(AngleType angleType, double value)
        {
            switch (angleType)
            {
                case AngleType.DMS:
                    return DmsToDegree(value);
                case AngleType.Gon:
                    return value * 0.9;
                case AngleType.Radian:
                    return RadianToDegree(value);
                default:
                    return value;
            }
        }

        /// <summary>
        /// [+-]ddd.mmss to decimal degrees, e.g. 12.3045 gives 12.5125.
        /// </summary>
        private static double DmsToDegree(double dms)
        {
            var text = Math.Abs(dms).ToString("0.##########", CultureInfo.InvariantCulture);
            var dot = text.IndexOf('.');
            var degrees = double.Parse(dot < 0 ? text : text.Substring(0, dot), CultureInfo.InvariantCulture);
            var rest = (dot < 0 ? string.Empty : text.Substring(dot + 1)).PadRight(4, '0');
            var minutes = double.Parse(rest.Substring(0, 2), CultureInfo.InvariantCulture);
            var seconds = double.Parse(rest.Substring(2, 2) + "." + rest.Substring(4) + "0", CultureInfo.InvariantCulture);
            var result = degrees + minutes / 60 + seconds / 3600;
            return dms < 0 ? -result : result;
        }

        public static double DegreeToRadian(double degrees)
        {
            return Degree.ToRadian(degrees);
        }

        public static double RadianToDegree(double radians)
        {
            return Radian.ToDegree(radians);
        }

        public static double DegreeToGon(double degrees)
        {
            return degrees / 0.9;
        }

        public static double PascalToMillibar(double pascal)
        {
            return pascal / 100.0;
        }

        /// <summary>
        /// A distance text in metres; with divisions the value is whole.
        /// </summary>
        public static string MeterConversionText(double meters, bool divisions)
        {
            return LengthText(meters, divisions, "m");
        }

        /// <summary>
        /// A distance text in international feet; with divisions the value is whole.
        /// </summary>
        public static string MeterConversionFeet(double meters, bool divisions)
        {
            return LengthText(meters / MetersPerInternationalFoot, divisions, "ft");
        }

        /// <summary>
        /// A distance text in US survey feet; with divisions the value is whole.
        /// </summary>
        public static string MeterConversionUSFeet(double meters, bool divisions)
        {
            return LengthText(meters / MetersPerUSSurveyFoot, divisions, "sft");
        }

        private static string LengthText(double value, bool divisions, string unit)
        {
            return value.ToString(divisions ? "N0" : "N3", CultureInfo.InvariantCulture) + " " + unit;
        }
    }
}
