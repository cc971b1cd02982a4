/*
 * 360 degree prism target that, on top of the sized prism's working modes and size, adds a target
 * lock mode restricted to a list given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultPrism360DegreeTarget : DefaultPrismWithSizeTarget, IPrism360DegreeTarget
    {
        private readonly IEnumerable<Prism360DegreeTargetLockMode> _supportedPrism360DegreeLockModes;
        private Prism360DegreeTargetLockMode _targetLockMode;

        public DefaultPrism360DegreeTarget(IEnumerable<WorkingMode> supportedWorkingModes, WorkingMode initialWorkingMode,
                                           double targetSize, IEnumerable<Prism360DegreeTargetLockMode> supportedPrism360DegreeLockModes,
                                           Prism360DegreeTargetLockMode initialTargetLockMode)
            : base(supportedWorkingModes, initialWorkingMode, targetSize, TargetType.Prism360)
        {
            // Stored before TargetLockMode is assigned, so the initial mode is validated against
            // it; an initial mode not in the list makes the constructor throw.
            _supportedPrism360DegreeLockModes = supportedPrism360DegreeLockModes;
            TargetLockMode = initialTargetLockMode;
        }

        public Prism360DegreeTargetLockMode TargetLockMode
        {
            get { return _targetLockMode; }
            set
            {
                // The supported modes are enumerated again on every assignment, so a lazily built
                // sequence is re-run each time.
                if (!_supportedPrism360DegreeLockModes.ToList().Contains(value))
                    throw new ArgumentException("Value is not in list of supported check target ID modes.", "value");
                _targetLockMode = value;
            }
        }

        public IEnumerable<Prism360DegreeTargetLockMode> ListSupportedTargetLockModes()
        {
            return _supportedPrism360DegreeLockModes;
        }
    }
}
