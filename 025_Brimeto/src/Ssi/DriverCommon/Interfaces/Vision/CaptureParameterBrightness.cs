/*
 * Holds a brightness setting with minimum and maximum bounds fixed at construction. The bounds
 * have private setters, and the public setter rejects values outside them.
 */
using System;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision;

public class CaptureParameterBrightness : ICaptureParameterBrightness
{
    private int _brightness;
    private int _minBrightness;
    private int _maxBrightness;
 
    public CaptureParameterBrightness(Int32 minBrightness, Int32 maxBrightness, Int32 defaultBrightness)
    {
        MinBrightness = minBrightness;
        MaxBrightness = maxBrightness;
        // The default is written to the field directly, so the setter's range check is not applied
        // to it.
        _brightness = defaultBrightness;
    }

    public CaptureParameterType Type => CaptureParameterType.Brightness;

    public Int32 MinBrightness
    {
        get => _minBrightness;
        private set => _minBrightness = value;
    }

    public Int32 MaxBrightness
    {
        get => _maxBrightness;
        private set => _maxBrightness = value;
    }

    public Int32 Brightness
    {
        get => _brightness;
        set
        {
            // Both bounds are inclusive: with min 0 and max 100, a value of 100 is stored and 101
            // throws.
            if (value < MinBrightness)
                throw new ArgumentOutOfRangeException("value", "Brightness must not be smaller than min brightness.");
            else if (value > MaxBrightness)
                throw new ArgumentOutOfRangeException("value", "Brightness must not be greater than max brightness.");

            _brightness = value;
        }
    }
}
