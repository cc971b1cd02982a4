/*
 * Direct reflex target typed as HighPowerLaser, with laser support left on by the base
 * constructor, carrying a laser offset fixed at construction.
 */
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultDirectReflexHighPowerLaserTarget : DefaultDirectReflexTarget, IDirectReflexHighPowerLaserTarget
    {
        public DefaultDirectReflexHighPowerLaserTarget(double laserOffset) : base(TargetType.HighPowerLaser)
        {
            LaserOffset = laserOffset;
        }

        #region IDirectReflexHighPowerLaserTarget Members

        public double LaserOffset { get; private set; }

        #endregion
    }
}
