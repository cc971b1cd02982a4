/*
 * A plain prism target with no settings of its own, reporting TargetType.PrismLongRange through
 * the internal DefaultPrismTarget constructor.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultPrismLongRangeTarget : DefaultPrismTarget, IPrismLongRangeTarget
    {
        public DefaultPrismLongRangeTarget() : base(TargetType.PrismLongRange)
        {
        }
    }
}
