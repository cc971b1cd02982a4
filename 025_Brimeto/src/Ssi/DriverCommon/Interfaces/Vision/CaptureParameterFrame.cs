/*
 * Creates frame objects for the frame capture parameter and holds the one currently chosen. Only
 * types in the supported list given at construction can be created, and every created frame gets
 * the same min and max bounds. The Frame property is independent of this factory: it starts null
 * and accepts any frame, including one not built here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon.Interfaces.Utilities.Frame;
using Brimeto.Ssi.DriverCommon.Interfaces.Utilities.Types;
using Brimeto.Ssi.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Utilities.Types;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision;

public class CaptureParameterFrame : ICaptureParameterFrame
{
    private readonly IEnumerable<FrameType> _supportedFrameTypes;
    private readonly Double _frameMin;
    private readonly Double _frameMax;
    private IFrame _frame;

    public CaptureParameterFrame(IEnumerable<FrameType> supportedFrameTypes, double min, double max)
    {
        // The sequence is kept by reference and is enumerated again on every ListAllFrameTypes
        // check.
        _supportedFrameTypes = supportedFrameTypes;
        _frameMin = min;
        _frameMax = max;
    }

    public IEnumerable<FrameType> ListAllFrameTypes() => _supportedFrameTypes;

    public IFrame CreateFrame(FrameType frameType)
    {
        // The list check runs first, so an unlisted type gets ArgumentException. A listed type
        // with no case below reaches the default branch and gets ArgumentOutOfRangeException
        // instead.
        if (!ListAllFrameTypes().Contains(frameType))
            throw new ArgumentException("Unsupported frame type.");

        switch (frameType)
        {
            case FrameType.FrameRectangular:
                return new FrameRectangular(_frameMin, _frameMax);
            case FrameType.FrameRectangularComplementary:
                return new FrameRectangularComplementary(_frameMin, _frameMax);
            case FrameType.FramePolygonal:
                return new FramePolygonal(_frameMin, _frameMax);
            case FrameType.FrameFull:
                return new FrameFull(_frameMin, _frameMax);
            case FrameType.FrameRing:
                return new FrameRing(_frameMin, _frameMax);
            case FrameType.FrameDome:
                return new FrameDome(_frameMin, _frameMax);
            case FrameType.FramePlanar:
                return new FramePlanar(_frameMin, _frameMax);
            default:
                throw new ArgumentOutOfRangeException("frameType", frameType, null);
        }
    }

    public IFrame Frame
    {
        get => _frame;
        set => _frame = value;
    }

    public CaptureParameterType Type => CaptureParameterType.Frame;
}
