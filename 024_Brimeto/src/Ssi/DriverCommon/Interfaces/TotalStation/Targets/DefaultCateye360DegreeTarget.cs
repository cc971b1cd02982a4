/*
 * Cateye 360 degree target: passes its supported working modes, initial mode and size to the sized
 * prism base, fixes the type to TargetType.Cateye360Degree and adds no members.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultCateye360DegreeTarget : DefaultPrismWithSizeTarget, ICateye360DegreeTarget
    {
        public DefaultCateye360DegreeTarget(IEnumerable<WorkingMode> supportedWorkingModes, WorkingMode initialWorkingMode, double targetSize) :
            base(supportedWorkingModes, initialWorkingMode, targetSize, TargetType.Cateye360Degree)
        {
        }
    }
}
