using System;
using System.Linq;

using Brimeto.Vce.Geometry;

namespace Brimeto.Geodetic.Math
{
    /// <summary>
    /// Provides equality comparisons designed especially for <code>double</code>s.
    /// </summary>
    public class DoubleComparer
    {
#pragma warning disable 1591
        /// <summary>
        /// Each member's value equals its digit count, so _1 is 1 and _15 is 15; the second Equals
        /// subtracts one from it to get the mantissa tolerance.
        /// </summary>
        public enum SignificantDigits
        {
            _1 = 1, _2, _3, _4, _5, _6, _7, _8, _9, _10, _11, _12, _13, _14, _15
        }
#pragma warning restore
        /// <summary>
        /// Tests for equality with respect to specified precision. Non-finite values are
        /// equal to non-finite values of the same kind and unequal to finite values.
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <param name="prc">Required precision represented as a floating point value
        /// less than 1.0. This value must be non-negative.</param>
        /// <exception cref="System.ArgumentException">if <code>precision &lt; 0</code></exception>
        public static bool Equals(double lhs, double rhs, double prc)
        {
            // Zero is accepted and then demands an exact match for finite values.
            if (prc < 0)
            {
                throw new ArgumentException();
            }

#pragma warning disable 168
            bool specialNumbersAreEqual;
            // NaN, +Infinity and -Infinity are settled here before any subtraction, because
            // Infinity minus Infinity is NaN and any NaN comparison is false.
            if (EqualsSpecial(lhs, rhs, true, out specialNumbersAreEqual) == EqualsSpecialReturnValue.SpecialNumber)
                return specialNumbersAreEqual;
#pragma warning restore
            // Absolute tolerance: with prc 0.01, 1.004 and 1.013 differ by 0.009 and are equal.
            return System.Math.Abs(lhs - rhs) <= prc;
        }

        /// <summary>
        /// Tests for equality with respect to significant digits. Non-finite values are
        /// equal to non-finite values of the same kind and unequal to finite values. Values whose mantissas differ are still compared with regards to 
        /// <paramref name="smallNumberPrecision"/> to avoid comparison problems due to machines' inherent numeric accuracy limitations.
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <param name="significantDigits">Required precision represented as a number indicating
        /// the mandated number of significant digits. <seealso cref="SignificantDigits"/></param>
        /// <param name="smallNumberPrecision">Maximum difference to ignore - numbers differing by no more than this will be considered equal, no matter what <paramref name="significantDigits"/> is specified</param>
        public static bool Equals(double lhs, double rhs, SignificantDigits significantDigits, double smallNumberPrecision)
        {
#pragma warning disable 168
            bool specialNumbersAreEqual;
            // Non-finite values are settled here so MantissaExponent never sees them in this
            // method.
            if (EqualsSpecial(lhs, rhs, true, out specialNumbersAreEqual) == EqualsSpecialReturnValue.SpecialNumber)
                return specialNumbersAreEqual;
#pragma warning restore

            // Get the mantissa and exponent of the number
            double lhsMantissa;
            int lhsExponent;
            // Zero yields exponent 0, so comparing 0 with 5e-20 scales 5e-20's mantissa by 10^-20
            // and it then falls within tolerance of 0.
            MantissaExponent(lhs, out lhsMantissa, out lhsExponent);

            double rhsMantissa;
            int rhsExponent;
            MantissaExponent(rhs, out rhsMantissa, out rhsExponent);

            // Exponents need to be made equal to make the mantissas comparable
            if (lhsExponent < rhsExponent)
            {
                // The smaller-exponent mantissa is shifted into the larger one's scale, for
                // example 9.99e2 against 1.0e3 becomes 0.999 against 1.0, a difference of 0.001.
                lhsMantissa *= System.Math.Pow(10, lhsExponent - rhsExponent);
            }
            else if (rhsExponent < lhsExponent)
            {
                rhsMantissa *= System.Math.Pow(10, rhsExponent - lhsExponent);
            }

            // This will be the smallest representable difference between mantissas with the given number of significant digits
            double precision = System.Math.Pow(10, -(int)(significantDigits - 1));

            // Find if the difference between mantissas is smaller than the representable number of significant digits
            if (System.Math.Abs(lhsMantissa - rhsMantissa) <= precision)
                return true;
            // If not then check if numbers are small enough to be compared by value
            return System.Math.Abs(lhs - rhs) <= smallNumberPrecision;
        }

        /// <summary>
        /// Provides mantissa and exponent for the provided <paramref name="_val"/>
        /// </summary>
        /// <param name="_val">The value from which the mantissa and exponent are to be found</param>
        /// <param name="mantissa">Floating number whose absolute value is in the [1, 10) interval, carrying the sign of <paramref name="_val"/></param>
        /// <param name="exponent">Integer power by which original <paramref name="_val"/> can be represented as <paramref name="mantissa"/>X(10(power of <paramref name="exponent"/>))</param>
        public static void MantissaExponent(double _val, out double mantissa, out int exponent)
        {
            // Log10(0) is -Infinity, so zero is handled first to keep the exponent finite.
            if (_val == 0)
            {
                mantissa = 0;
                exponent = 0;
                return;
            }

            if (double.IsNaN(_val))
            {
                mantissa = double.NaN;
                exponent = int.MaxValue;
                return;
            }

            if (double.IsNegativeInfinity(_val))
            {
                mantissa = double.NegativeInfinity;
                exponent = 0;
                return;
            }

            if (double.IsPositiveInfinity(_val))
            {
                mantissa = double.PositiveInfinity;
                exponent = 0;
                return;
            }

            // Log10 of a negative number is NaN, so the magnitude is used and the sign is restored
            // at the end.
            double abs_val = System.Math.Abs(_val);

            double exponentF = System.Math.Log10(abs_val);
            // Floor, not truncation, keeps the mantissa at 1 or above for values below 1: 0.05
            // gives log -1.3, exponent -2, mantissa 5.
            exponent = (int)System.Math.Floor(exponentF);
            mantissa = abs_val / System.Math.Pow(10, exponent);
            if (_val < 0)
                mantissa *= -1;
        }

        /// <summary>
        /// Returns SpecialNumber whenever either operand is NaN or infinite, and only then is
        /// equals meaningful. Mixed special and finite values are always unequal, and two specials
        /// are equal only when of the same kind, in which case the result is
        /// specialNumbersAreEqual.
        /// </summary>
        private static EqualsSpecialReturnValue EqualsSpecial(double lhs, double rhs, bool specialNumbersAreEqual, out bool equals)
        {
            bool lhsIsSpecial = double.IsNaN(lhs) || double.IsNegativeInfinity(lhs) || double.IsPositiveInfinity(lhs);
            bool rhsIsSpecial = double.IsNaN(rhs) || double.IsNegativeInfinity(rhs) || double.IsPositiveInfinity(rhs);

            if (!(lhsIsSpecial || rhsIsSpecial))
            {
                equals = false;
                return EqualsSpecialReturnValue.NotSpecialNumber;
            }

            if ((lhsIsSpecial && (!rhsIsSpecial)) || ((!lhsIsSpecial) && rhsIsSpecial))
            {
                equals = false;
                return EqualsSpecialReturnValue.SpecialNumber;
            }

            equals = false;
            if (double.IsNaN(lhs) && double.IsNaN(rhs))
                equals = specialNumbersAreEqual;

            if (double.IsNegativeInfinity(lhs) && double.IsNegativeInfinity(rhs))
                equals = specialNumbersAreEqual;

            if (double.IsPositiveInfinity(lhs) && double.IsPositiveInfinity(rhs))
                equals = specialNumbersAreEqual;

            return EqualsSpecialReturnValue.SpecialNumber;
        }

        private enum EqualsSpecialReturnValue
        {
            SpecialNumber,
            NotSpecialNumber
        }
    }
}
