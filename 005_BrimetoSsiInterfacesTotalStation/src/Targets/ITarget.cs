namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
    /// <summary>
    /// The target the instrument aims at: a prism, a reflector or none (direct reflex).
    /// </summary>
    public interface ITarget
    {
    }

    public interface ISsiTargets : ISsiInterface
    {
        ITarget GetTarget();
    }
}
