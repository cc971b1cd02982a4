namespace Brimeto.Ssi.Interfaces.Vision
{
    /// <summary>
    /// The vision (camera) interface of a sensor.
    /// </summary>
    public interface ISsiVision : ISsiInterface
    {
    }
}
