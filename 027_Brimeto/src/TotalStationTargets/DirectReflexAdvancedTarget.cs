using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace TotalStationTargets
{
  /// <summary>DirectReflex target with stuff which is configurable</summary>
  internal class DirectReflexAdvancedTarget : DirectReflexTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IDirectReflexAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IDirectReflexTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:TotalStationTargets.DirectReflexAdvancedTarget" /> class for the given <paramref name="proxyObject" />.
    /// </summary>
    protected internal DirectReflexAdvancedTarget(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, TargetType targetType)
      : base(proxyObject, targetType)
    {
    }

    /// <summary>
    /// Gets/sets if the weak signal should be used when prisms are far away
    /// </summary>
    public bool UseWeakSignal
    {
      // Each access looks up the advanced proxy again instead of holding one, so a later change to
      // ProxyObject is followed.
      get
      {
        return this.AdvancedTarget.isUsingWeakSignal();
      }
      set
      {
        this.AdvancedTarget.useWeakSignal(value);
      }
    }

    /// <summary>
    /// Gets the min limit of the DR search range
    /// </summary>
    public double DRSearchRangeMinLimit
    {
      // The limit reads as reported by the proxy, with no conversion.
      get
      {
        return this.AdvancedTarget.getDRSearchRangeMinLimit();
      }
    }

    /// <summary>
    /// Gets the max limit of the DR search range
    /// </summary>
    public double DRSearchRangeMaxLimit
    {
      get
      {
        return this.AdvancedTarget.getDRSearchRangeMaxLimit();
      }
    }

    /// <summary>Gets/sets the DR search range min (in meter)</summary>
    public double DRSearchRangeMin
    {
      get
      {
        return this.AdvancedTarget.getDRSearchRangeMin();
      }
      set
      {
        // The value goes to the proxy unchecked; nothing here compares it to the min and max
        // limits or to DRSearchRangeMax.
        this.AdvancedTarget.setDRSearchRangeMin(value);
      }
    }

    /// <summary>Gets/sets the DR search range max (in meter)</summary>
    public double DRSearchRangeMax
    {
      get
      {
        return this.AdvancedTarget.getDRSearchRangeMax();
      }
      set
      {
        // Passed to the proxy unchecked, like DRSearchRangeMin; no ordering against the min is
        // enforced here.
        this.AdvancedTarget.setDRSearchRangeMax(value);
      }
    }

    /// <summary>
    /// Looked up from ProxyObject on every call and never cached.
    /// </summary>
    private IDirectReflexAdvancedTargetProxy AdvancedTarget
    {
      get
      {
        return ITargetProxy.getDirectReflexAdvancedTarget(this.ProxyObject);
      }
    }
  }
}
