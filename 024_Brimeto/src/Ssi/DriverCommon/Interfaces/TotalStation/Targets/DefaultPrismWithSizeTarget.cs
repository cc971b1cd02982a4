/*
 * Adds a target size to the working-mode target. The public constructor fixes the type to
 * TargetType.PrismSize, and the internal constructor lets derived targets such as the reflective
 * foil sticker supply their own type.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultPrismWithSizeTarget : DefaultPrismAdvancedTarget, IPrismWithSizeTarget
    {
        public DefaultPrismWithSizeTarget(IEnumerable<WorkingMode> supportedWorkingModes, WorkingMode initialWorkingMode, double targetSize)
            : this(supportedWorkingModes, initialWorkingMode, targetSize, TargetType.PrismSize)
        {
        }

        internal DefaultPrismWithSizeTarget(IEnumerable<WorkingMode> supportedWorkingModes, WorkingMode initialWorkingMode, double targetSize, TargetType type)
            : base(supportedWorkingModes, initialWorkingMode, type)
        {
            // Only the constructor checks the size: -0.5 throws ArgumentException and 0.0 is
            // accepted. Later writes to TargetSize are stored without this check.
            if (targetSize < 0.0)
            {
                throw new ArgumentException("The size of the target must not be smaller than 0.0.", "targetSize");
            }

            TargetSize = targetSize;
        }

        private double _targetSize;
        public double TargetSize
        {
            get { return _targetSize; }
            set { _targetSize = value; }
        }
    }
}
