// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Utilities.Frame:
// the frames (areas) a scan or panorama covers, bounded by the driver's limits. Written from the
// callers in this repository.
using Brimeto.Ssi.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Utilities.Types;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Utilities.Frame
{
    /// <summary>A frame of a kind, with the smallest and largest size the driver accepts.</summary>
    public abstract class FrameBase : IFrame
    {
        private readonly FrameType frameType;

        protected FrameBase(FrameType frameType, double min, double max)
        {
            this.frameType = frameType;
            Min = min;
            Max = max;
        }

        public double Min { get; private set; }

        public double Max { get; private set; }

        public virtual FrameType FrameType => frameType;
    }

    /// <summary>A frame spanned by two opposite corners; it is its own bounding frame.</summary>
    public class FrameRectangular : FrameBase, IFrameRectangular, IFrameBounds
    {
        public FrameRectangular(double min, double max) : base(FrameType.FrameRectangular, min, max) { }

        public HaVaAngles UpperLeftCorner { get; private set; }

        public HaVaAngles LowerRightCorner { get; private set; }

        public void SetOppositeCorners(HaVaAngles upperLeftCorner, HaVaAngles lowerRightCorner)
        {
            UpperLeftCorner = upperLeftCorner;
            LowerRightCorner = lowerRightCorner;
        }

        public IFrameRectangular BoundingFrame
        {
            get { return this; }
        }

        public double HorizontalSpan
        {
            get { return System.Math.Abs(LowerRightCorner.HorizontalAngle - UpperLeftCorner.HorizontalAngle); }
        }

        public double VerticalSpan
        {
            get { return System.Math.Abs(LowerRightCorner.VerticalAngle - UpperLeftCorner.VerticalAngle); }
        }
    }

    public class FrameRectangularComplementary : FrameBase
    {
        public FrameRectangularComplementary(double min, double max) : base(FrameType.FrameRectangularComplementary, min, max) { }
    }

    public class FramePolygonal : FrameBase
    {
        public FramePolygonal(double min, double max) : base(FrameType.FramePolygonal, min, max) { }
    }

    public class FrameFull : FrameBase
    {
        public FrameFull(double min, double max) : base(FrameType.FrameFull, min, max) { }
    }

    public class FrameRing : FrameBase
    {
        public FrameRing(double min, double max) : base(FrameType.FrameRing, min, max) { }
    }

    public class FrameDome : FrameBase
    {
        public FrameDome(double min, double max) : base(FrameType.FrameDome, min, max) { }
    }

    public class FramePlanar : FrameBase
    {
        public FramePlanar(double min, double max) : base(FrameType.FramePlanar, min, max) { }
    }
}
