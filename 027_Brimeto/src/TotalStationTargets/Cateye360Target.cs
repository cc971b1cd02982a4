using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace TotalStationTargets
{
  /// <summary>Cateye 360 degree target implementation.</summary>
  internal class Cateye360Target : PrismWithSizeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ICateye360DegreeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismWithSizeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:TotalStationTargets.Cateye360Target" /> class for the given <paramref name="proxyObject" />.
    /// </summary>
    protected internal Cateye360Target(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, TargetType targetType)
      : base(proxyObject, targetType)
    {
    }
  }
}
