// Stand-in for the instrument maker's SDK, namespaces Brimeto.Ssi.Interfaces.Utilities.Types and
// .Frame: a direction given by its horizontal and vertical angle, and the rectangular bounds of a
// frame. Written from the callers in this repository.
namespace Brimeto.Ssi.Interfaces.Utilities.Types
{
    /// <summary>A horizontal and a vertical angle, in radians.</summary>
    public class HaVaAngles
    {
        public HaVaAngles(double horizontalAngle, double verticalAngle)
        {
            HorizontalAngle = horizontalAngle;
            VerticalAngle = verticalAngle;
        }

        public double HorizontalAngle { get; private set; }

        public double VerticalAngle { get; private set; }
    }
}

namespace Brimeto.Ssi.Interfaces.Utilities.Frame
{
    using Brimeto.Ssi.Interfaces.Utilities.Types;

    /// <summary>A frame spanned by two opposite corners.</summary>
    public interface IFrameRectangular : IFrame
    {
        HaVaAngles UpperLeftCorner { get; }

        HaVaAngles LowerRightCorner { get; }
    }

    /// <summary>The rectangle that encloses a frame, and its angular size.</summary>
    public interface IFrameBounds
    {
        IFrameRectangular BoundingFrame { get; }

        double HorizontalSpan { get; }

        double VerticalSpan { get; }
    }
}
