/*
 * Adds a validated target ID to the working-mode target and is the base for the 360, ActiveTrack
 * 360 and MultiTrack ID targets. The public constructor fixes the type to TargetType.PrismId. The
 * internal constructor lets derived targets in the same assembly pass their own TargetType. It
 * stores the supported IDs before assigning the initial ID through the TargetId setter, which
 * rejects any value not in that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultPrismIdTarget : DefaultPrismAdvancedTarget, IPrismIdTarget
    {
        private readonly IEnumerable<int> _supportedTargetIds;
        public DefaultPrismIdTarget(IEnumerable<WorkingMode> supportedWorkingModes,
                                       WorkingMode initialWorkingMode,
                                       IEnumerable<int> supportedTargetIds,
                                       int initialTargetId)
            : this(supportedWorkingModes,
                   initialWorkingMode,
                   supportedTargetIds,
                   initialTargetId,
                   TargetType.PrismId)
        {
        }

        internal DefaultPrismIdTarget(IEnumerable<WorkingMode> supportedWorkingModes,
                                      WorkingMode initialWorkingMode,
                                      IEnumerable<int> supportedTargetIds,
                                      int initialTargetId,
                                      TargetType type)
            : base(supportedWorkingModes,
                   initialWorkingMode,
                   type)
        {
            _supportedTargetIds = supportedTargetIds;
            TargetId = initialTargetId;
        }

        private int _targetId;
        public int TargetId
        {
            get { return _targetId; }
            set
            {
                // For example, with supported IDs {1, 2, 3}, setting 2 stores it, while setting 7
                // throws ArgumentException and keeps the old ID. An empty list rejects every ID,
                // including the initial one in the constructor.
                if (!_supportedTargetIds.Contains(value))
                {
                    throw new ArgumentException("Value is not in list of supported target ID's.", "value");
                }
                _targetId = value;
            }
        }

        public IEnumerable<int> ListSupportedTargetIds()
        {
            return _supportedTargetIds;
        }
    }
}
