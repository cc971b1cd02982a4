namespace Brimeto.Ssi.Interfaces.Vision.Property
{
    /// <summary>What a capture holds: the image, or only the image properties.</summary>
    public enum CaptureType
    {
        Image,
        ImageProperties
    }

    public enum FlipType
    {
        NotFlipped,
        HorizontalAndVertical
    }
}
