namespace Brimeto.Ems.Units
{
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Units.Base;

    /// <summary>
    /// A length in metres.
    /// </summary>
    [Code(Developers.Peter)]
    public class Meter : UnitBase
    {
        public static readonly Meter Zero = new Meter(0);

        public Meter(double value)
        {
            Value = value;
        }

        /// <summary>
        /// Inches in the given number of metres (1 in = 0.0254 m).
        /// </summary>
        public static double ToInch(double meters)
        {
            return meters / 0.0254;
        }

        public static implicit operator double(Meter meter)
        {
            return meter.Value;
        }

        public static implicit operator Meter(double value)
        {
            return new Meter(value);
        }
    }
}
