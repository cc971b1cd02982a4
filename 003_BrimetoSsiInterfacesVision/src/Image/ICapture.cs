namespace Brimeto.Ssi.Interfaces.Vision.Image
{
    /// <summary>
    /// A capture taken by a camera.
    /// </summary>
    public interface ICapture
    {
    }

    /// <summary>
    /// A capture that carries the imaging properties it was taken with.
    /// </summary>
    public interface IImagePropertyCapture : ICapture
    {
    }

    /// <summary>
    /// A still image.
    /// </summary>
    public interface IImageCapture : IImagePropertyCapture
    {
    }
}
