namespace Brimeto.Ssi.Interfaces.Vision.Panorama
{
    public enum PanoramaState
    {
        NotRunning,
        Running
    }

    /// <summary>
    /// Progress of a panorama.
    /// </summary>
    public interface IPanoramaEstimate
    {
    }
}
