/*
 * Prism target tagged with TargetType.PrismFinelockLongRange; it adds no members to
 * DefaultPrismTarget.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultPrismFinelockLongRangeTarget : DefaultPrismTarget, IPrismFinelockLongRangeTarget
    {
        public DefaultPrismFinelockLongRangeTarget()
            : base(TargetType.PrismFinelockLongRange)
        {
        }
    }
}
