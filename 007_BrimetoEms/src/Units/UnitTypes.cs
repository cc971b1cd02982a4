namespace Brimeto.Ems.Units
{
    using Brimeto.Ems.Cross;

    /// <summary>
    /// Length units for input and display; meters is another name for Meter.
    /// </summary>
    [Code(Developers.Peter)]
    public enum DistanceType
    {
        Meter = 0,
        ft_int = 1,
        us_ft = 2,
        meters = Meter
    }

    /// <summary>
    /// Angle formats: decimal degrees, degrees-minutes-seconds, gon and radians.
    /// </summary>
    [Code(Developers.Peter)]
    public enum AngleType
    {
        Decimal = 0,
        DMS = 1,
        Gon = 2,
        Radian = 3,
        DD = Decimal,
        DegreeMinuteSecond = DMS,
        DegreesMinutesSeconds = DMS
    }

    [Code(Developers.Peter)]
    public enum AreaType
    {
        SquareMeter = 0
    }

    [Code(Developers.Peter)]
    public enum PressureType
    {
        Millibar = 0
    }

    [Code(Developers.Peter)]
    public enum TemperatureType
    {
        Celsius = 0
    }
}
