/*
 * Supplies the passive 360 target by passing its supported working modes, initial working mode and
 * fixed target type to the DefaultPrismAdvancedTarget constructor. It adds no members of its own,
 * so all of its behaviour comes from that base.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    /// <summary>
    /// Target with working modes but no ID, reported as TargetType.Brimeto360Passive.
    /// </summary>
    public class DefaultBrimeto360PassiveTarget : DefaultPrismAdvancedTarget, IBrimeto360PassiveTarget
    {
        public DefaultBrimeto360PassiveTarget(IEnumerable<WorkingMode> supportedWorkingModes,
                                              WorkingMode initialWorkingMode)
                :base(supportedWorkingModes,
                      initialWorkingMode,
                      TargetType.Brimeto360Passive)
        {
        }
    }
}
