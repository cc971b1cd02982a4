// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.Servo: turning the
// instrument to given angles. Written from the callers in this repository.
namespace Brimeto.Ssi.Interfaces.Servo
{
    public interface ITurnToParameterAngle : ITurnToParameter
    {
        /// <summary>The angles to turn to, in radians.</summary>
        SphericalAngles Angles { get; set; }

        double MinimumVerticalAngle { get; }

        double MaximumVerticalAngle { get; }

        double MinimumHorizontalAngle { get; }

        double MaximumHorizontalAngle { get; }
    }

    public interface ITurnToParameterVerticalAngle : ITurnToParameter
    {
        /// <summary>The vertical angle to turn to, in radians.</summary>
        double VerticalAngle { get; set; }
    }
}
