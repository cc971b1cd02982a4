/*
 * Adds to the SquareMeter partial class a shared zero area, a constructor that stores the area in
 * Value, and implicit conversions that let a SquareMeter and a double be used in place of each
 * other.
 */
namespace Brimeto.Ems.Units
{
    using Brimeto.Ems.Cross;

    /// <summary>
    /// Construction and conversions of <see cref="SquareMeter"/>.
    /// </summary>
    [Code(Developers.Peter)]
    public partial class SquareMeter
    {
        public static readonly SquareMeter Zero = new SquareMeter(0);

        public SquareMeter(double value)
        {
            Value = value;
        }

        public static implicit operator double(SquareMeter area)
        {
            return area.Value;
        }

        public static implicit operator SquareMeter(double value)
        {
            return new SquareMeter(value);
        }
    }
}
