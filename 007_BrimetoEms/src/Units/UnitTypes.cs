/*
 * Lists the units used for lengths, angles, areas, pressures and temperatures. Many members are
 * extra names that share the value of a primary member, so Enum.TryParse gives the same value for
 * any of those names. ToString of such a value may give any one of its names.
 */
namespace Brimeto.Ems.Units
{
    using Brimeto.Ems.Cross;

    /// <summary>
    /// Length units for input and display; meters is another name for Meter.
    /// </summary>
    [Code(Developers.Peter)]
    public enum DistanceType
    {
        /// <summary>
        /// UnitMethods converts lengths by these values: 1 uses 0.3048 m per unit, 2 uses 1200/3937
        /// m, and any other value uses 1.0.
        /// </summary>
        Meter = 0,
        ft_int = 1,
        us_ft = 2,
        meters = Meter,
        METER = Meter,
        Foot = ft_int,
        Feet = ft_int,
        FootInt = ft_int,
        InternationalFoot = ft_int,
        USFoot = us_ft,
        FeetUS = us_ft,
        FootUSSurvey = us_ft,
        USSurveyFoot = us_ft,
        // The settings' length labels: Length_Foot (international feet) and Length_FootDecimal (US survey feet).
        SURVEYFOOT = ft_int,
        /// <summary>
        /// MilliMeter has no case of its own in UnitMethods.MetersPerUnit, so a conversion there
        /// uses the default factor of 1.0, as for Meter.
        /// </summary>
        MilliMeter = 3,
        SURVEYFOOTDECIMAL = us_ft,
        Us_Foot = us_ft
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
        DegreesMinutesSeconds = DMS,
        DEGREE = Decimal,
        DEGREES = Decimal,
        MINUTES = DMS,
        GONS = Gon,
        GRAD = Gon,
        /// <summary>
        /// UnitMethods.ConvertToAngleDouble has no case for SDMS or ZHUFEN, so their values pass
        /// through unchanged as decimal degrees.
        /// </summary>
        SDMS = 4,
        ZHUFEN = 5
    }

    [Code(Developers.Peter)]
    public enum AreaType
    {
        SquareMeter = 0,
        SQUAREMETER = SquareMeter,
        SquareMeters = SquareMeter,
        Meter = SquareMeter,
        SquareFoot = 1,
        SquareFeet = SquareFoot,
        SQUAREFOOT = SquareFoot,
        SquareYard = 2,
        SquareYards = SquareYard,
        Hectare = 3,
        US_Hectares = Hectare,
        US_Acers = 4,
        Mu = 5
    }

    [Code(Developers.Peter)]
    public enum PressureType
    {
        Millibar = 0,
        HPA = Millibar,
        MillimeterMercury = 1,
        MMHG = MillimeterMercury,
        InchMercury = 2,
        InHg = InchMercury,
        Pascal = 3,
        BAR = 4
    }

    [Code(Developers.Peter)]
    public enum TemperatureType
    {
        Celsius = 0,
        Fahrenheit = 1
    }
}
