namespace Brimeto.Ems.Units
{
    using System;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Units.Base;

    /// <summary>
    /// An angle in arc seconds (datum rotations).
    /// </summary>
    [Code(Developers.Peter)]
    public class ArcSecond : UnitBase
    {
        public ArcSecond(double value)
        {
            Value = value;
        }

        public static explicit operator ArcSecond(double value)
        {
            return new ArcSecond(value);
        }

        public static explicit operator ArcSecond(Radian radian)
        {
            return new ArcSecond(radian.Value * 180.0 * 3600.0 / Math.PI);
        }

        public static explicit operator Radian(ArcSecond arcSecond)
        {
            return new Radian(arcSecond.Value * Math.PI / (180.0 * 3600.0));
        }
    }
}
