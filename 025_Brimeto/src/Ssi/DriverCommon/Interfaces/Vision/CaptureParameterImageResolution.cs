/*
 * Holds the current image resolution alongside the list of supported ones. IsSupported tests
 * membership, but neither the constructor nor the setter calls it, so any resolution can be
 * stored.
 */
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision;

public class CaptureParameterImageResolution : ICaptureParameterImageResolution
{
    private readonly IEnumerable<Resolution> _supportedResolutions;
    private Resolution _resolution;

    public CaptureParameterImageResolution(IEnumerable<Resolution> supportedResolutions, Resolution defaultResolution)
    {
        _supportedResolutions = supportedResolutions;
        Resolution = defaultResolution;
    }

    public IEnumerable<Resolution> ListSupportedResolutions() => _supportedResolutions;

    /// <summary>
    /// Contains compares with Resolution's default equality and enumerates the stored sequence on
    /// each call.
    /// </summary>
    public bool IsSupported(Resolution imageResolution) => ListSupportedResolutions().Contains(imageResolution);

    public Resolution Resolution
    {
        get => _resolution;
        set => _resolution = value;
    }

    public CaptureParameterType Type => CaptureParameterType.ImageResolution;
}
