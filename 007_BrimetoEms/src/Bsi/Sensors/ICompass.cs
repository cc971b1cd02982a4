namespace Brimeto.Ems.Bsi.Sensors
{
    using Definition;

    /// <summary>
    /// The device's compass: azimuth, pitch and roll readings while started.
    /// </summary>
    public interface ICompass : ISensor<CompassReading>
    {
    }
}
