/*
 * Prism target tagged with TargetType.PrismFinelock, adding no members of its own.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultPrismFinelockTarget : DefaultPrismTarget, IPrismFinelockTarget
    {
        public DefaultPrismFinelockTarget()
            : base(TargetType.PrismFinelock)
        {
        }
    }
}
