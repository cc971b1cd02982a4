/*
 * The reflective foil sticker target uses the same working modes and size handling as
 * DefaultPrismWithSizeTarget, including the rejection of negative sizes. It reports
 * TargetType.ReflectiveFoilSticker through the internal constructor.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultReflectiveFoilStickerTarget : DefaultPrismWithSizeTarget, IReflectiveFoilStickerTarget
    {
        public DefaultReflectiveFoilStickerTarget(IEnumerable<WorkingMode> supportedWorkingModes, 
            WorkingMode initialWorkingMode, double targetSize) :
            base(supportedWorkingModes, initialWorkingMode, targetSize, TargetType.ReflectiveFoilSticker)
        {
        }
    }
}
