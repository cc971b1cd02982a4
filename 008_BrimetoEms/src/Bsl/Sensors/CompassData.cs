/*
 * Immutable value holding one compass heading measured from magnetic north, with equality, hashing
 * and text output all based on that single number.
 */
namespace Brimeto.Ems.Bsl.Sensors
{
    public struct CompassData: System.IEquatable <CompassData>
    {
        public CompassData(double headingMagneticNorth)
        {
            HeadingMagneticNorth = headingMagneticNorth;
        }

        public double HeadingMagneticNorth { get; }

        public override bool Equals(object obj)
        {
            if (obj is CompassData)
            {
                CompassData other = (CompassData) obj;
                return Equals(other);
            }
            return false;
        }

        public bool Equals(CompassData other)
        {
            // double.Equals treats two NaN headings as equal, unlike the double == operator, so
            // equality stays reflexive.
            return HeadingMagneticNorth.Equals(other.HeadingMagneticNorth);
        }

        /// <summary>
        /// Routes through Equals, so a NaN heading compares equal to itself here too.
        /// </summary>
        public static bool operator == (CompassData left, CompassData right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CompassData left, CompassData right)
        {
            return !left.Equals(right);
        }
        
        public override int GetHashCode()
        {
            // Hashes the same field Equals compares, keeping equal values in one hash bucket.
            return HeadingMagneticNorth.GetHashCode();
        }

        public override string ToString()
        {
            return $"{nameof(HeadingMagneticNorth)}: {HeadingMagneticNorth}";
        }
    }
}
