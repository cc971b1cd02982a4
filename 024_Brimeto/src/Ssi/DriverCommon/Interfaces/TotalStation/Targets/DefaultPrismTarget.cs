/*
 * A prism target without settings. The public constructor reports TargetType.Prism, and the
 * internal one lets subclasses such as the long-range prism choose another type.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultPrismTarget : DefaultTargetBase, IPrismTarget
    {
        public DefaultPrismTarget() : base(TargetType.Prism)
        {
        }

        internal DefaultPrismTarget(TargetType type) : base(type)
        {
        }
    }
}
