using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace TotalStationTargets
{
  /// <summary>Internal traget with DR functionality</summary>
  internal class DirectReflexTarget : TargetBase, Brimeto.Ssi.Interfaces.TotalStation.Targets.IDirectReflexTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:TotalStationTargets.DirectReflexTarget" /> class for the given <paramref name="proxyObject" />.
    /// </summary>
    protected internal DirectReflexTarget(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, TargetType targetType)
      : base(proxyObject, targetType)
    {
    }

    /// <summary>Gets/sets the use of the laser pointer.</summary>
    public bool UseLaserPointer
    {
      get
      {
        // The direct-reflex proxy is looked up from ProxyObject on each get and set.
        return ITargetProxy.getDirectReflexTarget(this.ProxyObject).getLaserPointerActive();
      }
      set
      {
        ITargetProxy.getDirectReflexTarget(this.ProxyObject).setLaserPointerActive(value);
      }
    }

    /// <summary>Gets if the current target supports the laser pointer</summary>
    public bool IsLaserSupported
    {
      get
      {
        // Always true for this class and every subclass, whatever the instrument reports.
        return true;
      }
    }
  }
}
