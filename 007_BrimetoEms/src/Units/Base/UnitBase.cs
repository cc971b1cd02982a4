namespace Brimeto.Ems.Units.Base
{
    using Brimeto.Ems.Cross;

    /// <summary>
    /// Base of the unit values: one number in the unit the class names.
    /// </summary>
    [Code(Developers.Peter)]
    public abstract class UnitBase
    {
        public double Value { get; protected set; }

        public override string ToString()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
