namespace Brimeto.Ems.Bsi.Sensors
{
    using Cross;

    /// <summary>
    /// A monitor of one kind; the platform names its monitor exports by this property.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IPositionMonitor
    {
        PositionMonitorType Monitor { get; }
    }

    /// <summary>
    /// A reading provider of one instrument kind; the platform names its controller exports by
    /// this property.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IPositionReadingProvider
    {
        PositionInstrumentType Instrument { get; }
    }
}
