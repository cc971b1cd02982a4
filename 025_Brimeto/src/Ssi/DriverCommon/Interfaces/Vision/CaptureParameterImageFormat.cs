/*
 * Creates image format objects for the format capture parameter and holds the current one. The
 * constructor sets the current format from the first supported type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision;

public class CaptureParameterImageFormat : ICaptureParameterImageFormat
{
    private readonly double _defaultQuality;
    private readonly IEnumerable<ImageFormatType> _supportedFormats;
    private IImageFormat _currentFormat;

    public CaptureParameterImageFormat(IEnumerable<ImageFormatType> supportedFormats, double defaultQuality)
    {
        _supportedFormats = supportedFormats;
        _defaultQuality = defaultQuality;
        // An empty supported list makes First throw InvalidOperationException. A first type other
        // than Jpeg, Tiff or Gray makes CreateImageFormat throw ArgumentException.
        ImageFormat = CreateImageFormat(_supportedFormats.First());
    }

    public IEnumerable<ImageFormatType> ListSupportedImageFormatTypes() => _supportedFormats;

    public bool IsSupported(ImageFormatType imageFormatType) => ListSupportedImageFormatTypes().Contains(imageFormatType);

    public IImageFormat CreateImageFormat(ImageFormatType type)
    {
        // Creation does not check the supported list. Only Jpeg takes the default quality, while
        // Tiff and Gray both get the basic format.
        if (type == ImageFormatType.Jpeg)
            return new ImageFormatJpeg(_defaultQuality);
        else if (type == ImageFormatType.Tiff || type == ImageFormatType.Gray)
            return new ImageFormatBasic(type);
        else
            throw new ArgumentException("Unsupported Image format type.", "type");
    }

    public IImageFormat ImageFormat
    {
        get => _currentFormat;
        // Any format is stored here without a support check.
        set => _currentFormat = value;
    }
    public CaptureParameterType Type => CaptureParameterType.ImageFormat;
}
