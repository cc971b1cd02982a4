/*
 * Describes a brightness reference window by its centre column, centre row and size, each a
 * normalized value in the closed range 0 to 1. The constructor assigns through the property
 * setters, so an out-of-range argument throws before the object exists.
 */
using System;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision;

public class CaptureParameterBrightnessReferenceWindow : ICaptureParameterBrightnessReferenceWindow
{
    private Double _normalizedCenterColumn;
    private Double _normalizedCenterRow;
    private Double _normalizedWindowSize;

    public CaptureParameterBrightnessReferenceWindow(double normCol, double normRow, double normSize)
    {
        NormalizedCenterColumn = normCol;
        NormalizedCenterRow = normRow;
        NormalizedWindowSize = normSize;
    }

    public CaptureParameterType Type => CaptureParameterType.BrightnessReferenceWindow;

    public Double NormalizedCenterColumn
    {
        get => _normalizedCenterColumn;
        set
        {
            // Both ends are allowed: 0.0 and 1.0 pass, while 1.2 or -0.1 throw
            // ArgumentOutOfRangeException.
            if (value < 0.0 || value > 1.0)
                throw new ArgumentOutOfRangeException("value", "Value must be between 0 and 1.");
            _normalizedCenterColumn = value;
        }
    }

    public Double NormalizedCenterRow
    {
        get => _normalizedCenterRow;
        set
        {
            if (value < 0.0 || value > 1.0)
                throw new ArgumentOutOfRangeException("value", "Value must be between 0 and 1.");
            _normalizedCenterRow = value;
        }
    }

    public Double NormalizedWindowSize
    {
        get => _normalizedWindowSize;
        set
        {
            // The size is checked only against its own range and not against the centre, so a
            // centre of 0.9 with a size of 0.5 is accepted.
            if (value < 0.0 || value > 1.0)
                throw new ArgumentOutOfRangeException("value", "Value must be between 0 and 1.");
            _normalizedWindowSize = value;
        }
    }
}
