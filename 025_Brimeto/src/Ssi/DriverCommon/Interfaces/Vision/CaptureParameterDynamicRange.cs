/*
 * Wraps a single DynamicRange value for the dynamic-range capture parameter. The constructor sets
 * it, and the property can replace it without any check.
 */
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision;

public class CaptureParameterDynamicRange: ICaptureParameterDynamicRange
{
    private DynamicRange _dynamicRange;
        
    public CaptureParameterDynamicRange(DynamicRange range)
    {
        _dynamicRange = range;
    }

    public CaptureParameterType Type => CaptureParameterType.DynamicRange;

    public DynamicRange DynamicRange
    {
        get => _dynamicRange;
        set => _dynamicRange = value;
    }
}
