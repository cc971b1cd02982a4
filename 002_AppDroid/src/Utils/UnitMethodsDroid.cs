/*
 * Adds static conversion members to UnitMethods through a C# extension block, so views call them
 * as UnitMethods.MeterToFeet and so on. Each conversion multiplies or divides by one private
 * factor. Factors for squared or larger units are derived from the foot factors, and the
 * inch-of-mercury factor is derived from the millimetre one, so every area and pressure pair stays
 * consistent with its base constant. No method checks its input: NaN and infinities pass straight
 * through.
 */
using Brimeto.Ems.Units;

namespace App.Droid.Utils
{
    /// <summary>
    /// The conversions the app's views make between the stored units (metre, square metre,
    /// pascal, degree Celsius, decimal degree) and the units the settings name, as static members
    /// of Brimeto.Ems.Units.UnitMethods.
    /// </summary>
    public static class UnitMethodsDroid
    {
        private const double MetersPerFoot = UnitMethods.MetersPerInternationalFoot;
        private const double MetersPerUSFoot = UnitMethods.MetersPerUSSurveyFoot;
        /// <summary>
        /// A square foot is a foot squared, so any change to MetersPerFoot moves every square-foot
        /// and square-yard result with it.
        /// </summary>
        private const double SquareMetersPerSquareFoot = MetersPerFoot * MetersPerFoot;
        /// <summary>
        /// A yard is 3 feet, so a square yard is 3 × 3 = 9 square feet.
        /// </summary>
        private const double SquareMetersPerSquareYard = 9 * SquareMetersPerSquareFoot;
        /// <summary>
        /// Fifteen of these make 10000 m², the same area as SquareMetersPerHectare, so one is about
        /// 666.67 m²; 1500 m² gives 1500 / 666.67 = 2.25.
        /// </summary>
        private const double SquareMetersPerMu = 10000.0 / 15.0;
        private const double SquareMetersPerHectare = 10000.0;
        private const double PascalsPerMillibar = 100.0;
        private const double PascalsPerMillimeterMercury = 133.322387415;
        /// <summary>
        /// 25.4 millimetres make an inch, so one inch of mercury is 25.4 times the millimetre
        /// factor.
        /// </summary>
        private const double PascalsPerInchMercury = 25.4 * PascalsPerMillimeterMercury;

        /// <summary>
        /// Members in this block are static members of UnitMethods itself, so they need no instance
        /// and share the private constants above.
        /// </summary>
        extension(UnitMethods)
        {
            /// <summary>International feet in one metre.</summary>
            public static double Feet => 1 / MetersPerFoot;

            // International foot; the US survey pair below uses its own factor, so the two must
            // not be mixed on one value.
            public static double MeterToFeet(double meter) => meter / MetersPerFoot;
            public static double FeetToMeter(double feet) => feet * MetersPerFoot;
            public static double MeterToFeetUS(double meter) => meter / MetersPerUSFoot;
            public static double FeetUSToMeter(double feet) => feet * MetersPerUSFoot;

            public static double SquareMeterToSquareFeet(double area) => area / SquareMetersPerSquareFoot;
            public static double SquareFeetToSquareMeter(double area) => area * SquareMetersPerSquareFoot;
            public static double SquareMeterToSquareYard(double area) => area / SquareMetersPerSquareYard;
            public static double SquareYardToSquareMeter(double area) => area * SquareMetersPerSquareYard;
            public static double SquareMeterToMu(double area) => area / SquareMetersPerMu;
            public static double MuToSquareMeter(double area) => area * SquareMetersPerMu;
            public static double SquareMeterToHectare(double area) => area / SquareMetersPerHectare;
            public static double HectareToSquareMeter(double area) => area * SquareMetersPerHectare;

            public static double MillibarToPascal(double millibar) => millibar * PascalsPerMillibar;
            public static double PascalToMillimeterMercury(double pascal) => pascal / PascalsPerMillimeterMercury;
            public static double MillimeterMercuryToPascal(double mmHg) => mmHg * PascalsPerMillimeterMercury;
            public static double PascalToInchMercury(double pascal) => pascal / PascalsPerInchMercury;
            public static double InchMercuryToPascal(double inHg) => inHg * PascalsPerInchMercury;

            // celsius * 9 runs first and is a double, so / 5 is not integer division, where a bare
            // 9 / 5 would give 1; 100 °C gives 100 * 9 / 5 + 32 = 212.
            public static double CelsiusToFahrenheit(double celsius) => celsius * 9 / 5 + 32;
            // Inverse of CelsiusToFahrenheit: (212 - 32) * 5 / 9 = 100, so a round trip returns
            // the input up to rounding.
            public static double FahrenheitToCelsius(double fahrenheit) => (fahrenheit - 32) * 5 / 9;

            /// <summary>400 gon make a full turn.</summary>
            public static double GonToDegree(double gon) => gon * 0.9;
        }
    }
}
