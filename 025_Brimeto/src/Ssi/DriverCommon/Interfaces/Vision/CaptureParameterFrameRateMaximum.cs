/*
 * Holds the maximum frame rate chosen from a supported list. The setter accepts only listed rates
 * and throws NotSupportedException for any other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Video;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision;

public class CaptureParameterFrameRateMaximum: ICaptureParameterFrameRateMaximum
{
    private readonly IEnumerable<FrameRate> _supportedFrameRates;
    private FrameRate _frameRate;

    public CaptureParameterFrameRateMaximum(IEnumerable<FrameRate> supportedFrameRates, FrameRate defaultFrameRate)
    {
        _supportedFrameRates = supportedFrameRates;
        // The default goes straight to the field, so it is not checked against the supported list.
        _frameRate = defaultFrameRate;
    }

    public IEnumerable<FrameRate> ListSupportedFrameRates() => _supportedFrameRates;

    /// <summary>
    /// Membership uses Contains with FrameRate's default equality over the stored sequence.
    /// </summary>
    public bool IsSupported(FrameRate frameRate) => ListSupportedFrameRates().Contains(frameRate);

    public FrameRate FrameRateMaximum
    {
        get => _frameRate;
        set
        {
            if (!IsSupported(value))
                throw new NotSupportedException("Unsupported framerate.");
            _frameRate = value;
        }
    }

    public CaptureParameterType Type => CaptureParameterType.FrameRateMaximum;
}
