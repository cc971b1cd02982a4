// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.TotalStation.TargetAiming
// (the parameters; the feature is in Interfaces/TotalStation.cs). Written from the callers in this repository.
namespace Brimeto.Ssi.Interfaces.TotalStation.TargetAiming
{
    public enum KnobSpeedMode
    {
        Normal,
        ConstSpeed
    }

    public interface ITargetAimingParameterKnobSpeed : ITargetAimingParameter
    {
        KnobSpeedMode KnobSpeed { get; set; }
    }

    public interface ITargetAimingParameterLostTargetFollowTime : ITargetAimingParameter
    {
        /// <summary>How long the instrument follows a lost target.</summary>
        double LostTargetFollowTime { get; set; }
    }
}
