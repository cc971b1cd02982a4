using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace TotalStationTargets
{
  /// <summary>Internal target with DR and high power laser functionality.</summary>
  internal class DirectReflexHighPowerLaserTarget : DirectReflexTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IDirectReflexHighPowerLaserTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IDirectReflexTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:TotalStationTargets.DirectReflexHighPowerLaserTarget" /> class for the given <paramref name="proxyObject" />.
    /// </summary>
    protected internal DirectReflexHighPowerLaserTarget(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, TargetType targetType)
      : base(proxyObject, targetType)
    {
    }

    /// <summary>
    /// Gets the high speed laser offset for compensating between the internal laser beam and the actual instrument center.
    /// </summary>
    public double LaserOffset
    {
      get
      {
        // Read from the proxy on every access. This class has no setter for the offset.
        return Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getDirectReflexHighPowerLaserTarget(this.ProxyObject).getLaserOffset();
      }
    }
  }
}
