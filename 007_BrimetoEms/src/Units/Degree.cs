namespace Brimeto.Ems.Units
{
    using System;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Units.Base;

    /// <summary>
    /// An angle in degrees.
    /// </summary>
    [Code(Developers.Peter)]
    public class Degree : UnitBase
    {
        public static readonly Degree Zero = new Degree(0);

        public Degree(double value)
        {
            Value = value;
        }

        public static double ToRadian(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        public double Cos()
        {
            return Math.Cos(ToRadian(Value));
        }

        public double Sin()
        {
            return Math.Sin(ToRadian(Value));
        }

        public static implicit operator double(Degree degree)
        {
            return degree.Value;
        }

        public static explicit operator Degree(double value)
        {
            return new Degree(value);
        }

        public static Degree operator +(Degree degree, double value)
        {
            return new Degree(degree.Value + value);
        }

        public static explicit operator Radian(Degree degree)
        {
            return new Radian(ToRadian(degree.Value));
        }
    }
}
