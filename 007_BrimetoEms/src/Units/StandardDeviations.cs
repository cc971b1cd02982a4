namespace Brimeto.Ems.Units
{
    using System.Globalization;
    using Brimeto.Ems.Cross;

    /// <summary>
    /// Text of a standard deviation (metres) as a receiver reports it, in the current culture,
    /// so that double.Parse reads it back.
    /// </summary>
    [Code(Developers.Peter)]
    public static class StandardDeviations
    {
        public static string Format(double value)
        {
            return value.ToString("R", CultureInfo.CurrentCulture);
        }
    }
}
