/*
 * Models a MultiTrack ID target that holds a check-ID mode on top of the target ID handled by
 * DefaultPrismIdTarget. The allowed modes are stored first, and the initial mode then goes through
 * the same checked setter that later changes use. The mode is therefore tested against the list
 * both at construction and on each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultBrimetoMultiTrackTarget : DefaultPrismIdTarget, IBrimetoMultiTrackTarget
    {
        /// <summary>
        /// Unlike the array in the 360 target, this is any sequence, kept as passed. The setter's
        /// Contains call and ListSupportedCheckIdModes both use it directly, so a lazily built
        /// sequence is enumerated again each time.
        /// </summary>
        private readonly IEnumerable<BrimetoMultiTrackCheckIdMode> _supportedCheckIdModes;
        public DefaultBrimetoMultiTrackTarget(IEnumerable<WorkingMode> supportedWorkingModes,
                                               WorkingMode initialWorkingMode,
                                               IEnumerable<int> supportedTargetIds,
                                               int initialTargetId,
                                               IEnumerable<BrimetoMultiTrackCheckIdMode> supportedCheckIdModes,
                                               BrimetoMultiTrackCheckIdMode initialCheckIdMode)
            : base(supportedWorkingModes,
                   initialWorkingMode,
                   supportedTargetIds,
                   initialTargetId,
                   TargetType.BrimetoMultiTrack)
        {
            _supportedCheckIdModes = supportedCheckIdModes;
            CheckIdMode = initialCheckIdMode;
        }

        private BrimetoMultiTrackCheckIdMode _checkIdMode;
        public BrimetoMultiTrackCheckIdMode CheckIdMode
        {
            get { return _checkIdMode; }
            set
            {
                // For example, with supported modes {A, B}, setting C throws ArgumentException and
                // the previous mode stays in place.
                if (!_supportedCheckIdModes.Contains(value))
                {
                    throw new ArgumentException("Value is not in list of supported check target ID modes.", "value");
                }
                _checkIdMode = value;
            }
        }

        public IEnumerable<BrimetoMultiTrackCheckIdMode> ListSupportedCheckIdModes()
        {
            return _supportedCheckIdModes;
        }
    }
}
