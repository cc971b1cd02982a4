/*
 * Creates the passive MultiTrack target, which has working modes only. Its constructor forwards
 * the supported modes, the initial mode and TargetType.BrimetoMultiTrackPassive to the
 * DefaultPrismAdvancedTarget constructor, and the class carries no target ID or check-ID mode.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    /// <summary>
    /// Target with working modes but no ID, reported as TargetType.BrimetoMultiTrackPassive.
    /// </summary>
    public class DefaultBrimetoMultiTrackPassiveTarget : DefaultPrismAdvancedTarget, IBrimetoMultiTrackPassiveTarget
    {
        public DefaultBrimetoMultiTrackPassiveTarget(IEnumerable<WorkingMode> supportedWorkingModes,
                                              WorkingMode initialWorkingMode)
                :base(supportedWorkingModes,
                      initialWorkingMode,
                      TargetType.BrimetoMultiTrackPassive)
        {
        }
    }
}
