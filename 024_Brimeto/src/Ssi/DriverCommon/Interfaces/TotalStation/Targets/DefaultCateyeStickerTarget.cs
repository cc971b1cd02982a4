/*
 * Cateye sticker target: passes its supported working modes, initial mode and size to the sized
 * prism base, fixes the type to TargetType.CateyeSticker and adds no members.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public class DefaultCateyeStickerTarget : DefaultPrismWithSizeTarget, ICateyeStickerTarget
    {
        public DefaultCateyeStickerTarget(IEnumerable<WorkingMode> supportedWorkingModes, WorkingMode initialWorkingMode, double targetSize) :
            base(supportedWorkingModes, initialWorkingMode, targetSize, TargetType.CateyeSticker)
        {
        }
    }
}
