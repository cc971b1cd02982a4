// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.Utilities.Point (the
// spherical point; the other points are in Interfaces/Utilities.cs). Written from the callers in this repository.
namespace Brimeto.Ssi.Interfaces.Utilities.Point
{
    /// <summary>A point seen from the instrument: two angles in radians and a slope distance.</summary>
    public class Spherical3DPoint : I3DPoint
    {
        public Spherical3DPoint(double horizontalAngle, double verticalAngle, double slopeDistance)
        {
            HorizontalAngle = horizontalAngle;
            VerticalAngle = verticalAngle;
            SlopeDistance = slopeDistance;
        }

        public double HorizontalAngle { get; private set; }

        public double VerticalAngle { get; private set; }

        public double SlopeDistance { get; private set; }
    }
}
