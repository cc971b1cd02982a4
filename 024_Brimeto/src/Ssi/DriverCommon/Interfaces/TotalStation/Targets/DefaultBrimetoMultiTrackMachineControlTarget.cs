/*
 * Builds the MultiTrack machine-control ID target entirely through the internal
 * DefaultPrismIdTarget constructor, which stores the supported IDs and assigns the initial one
 * through the checked TargetId setter. An empty ID list therefore makes every construction fail
 * with ArgumentException.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    /// <summary>
    /// ID target that differs from its base only in reporting
    /// TargetType.BrimetoMultiTrackMachineControl.
    /// </summary>
    public class DefaultBrimetoMultiTrackMachineControlTarget : DefaultPrismIdTarget, IBrimetoMultiTrackMachineControlTarget
    {
        public DefaultBrimetoMultiTrackMachineControlTarget(IEnumerable<WorkingMode> supportedWorkingModes,
                                       WorkingMode initialWorkingMode,
                                       IEnumerable<int> supportedTargetIds,
                                       int initialTargetId)
            : base(supportedWorkingModes,
                   initialWorkingMode,
                   supportedTargetIds,
                   initialTargetId,
                   TargetType.BrimetoMultiTrackMachineControl)
        {
        }
    }
}
