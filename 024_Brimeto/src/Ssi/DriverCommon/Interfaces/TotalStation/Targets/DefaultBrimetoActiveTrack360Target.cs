/*
 * Creates the ActiveTrack 360 ID target by forwarding working modes, target IDs and their initial
 * values, together with TargetType.BrimetoActiveTrack360, to the internal DefaultPrismIdTarget
 * constructor. That constructor checks the initial ID against the supported list, so an
 * unsupported ID throws ArgumentException here as well.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    /// <summary>
    /// ID target that differs from its base only in reporting TargetType.BrimetoActiveTrack360.
    /// </summary>
    public class DefaultBrimetoActiveTrack360Target : DefaultPrismIdTarget, IBrimetoActiveTrack360Target
    {
        public DefaultBrimetoActiveTrack360Target(IEnumerable<WorkingMode> supportedWorkingModes,
                                       WorkingMode initialWorkingMode,
                                       IEnumerable<int> supportedTargetIds,
                                       int initialTargetId)
            : base(supportedWorkingModes,
                   initialWorkingMode,
                   supportedTargetIds,
                   initialTargetId,
                   TargetType.BrimetoActiveTrack360)
        {
        }
    }
}
