using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace TotalStationTargets
{
  /// <summary>Cateye sticker target implementation.</summary>
  internal class CateyeStickerTarget : PrismWithSizeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ICateyeStickerTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismWithSizeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:TotalStationTargets.CateyeStickerTarget" /> class for the given <paramref name="proxyObject" />.
    /// </summary>
    protected internal CateyeStickerTarget(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, TargetType targetType)
      : base(proxyObject, targetType)
    {
    }
  }
}
