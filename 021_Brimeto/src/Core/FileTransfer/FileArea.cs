/* Generated File. Do not modify. */

namespace Brimeto.Core.FileTransfer
{
    // MetaEnumInternal
    internal enum FileArea : byte
    {
        None = 0,
        Scan = 1,
        Images = 2,
        Trace = 3,
        Service = 4,
        Variables = 5,
        Firmware = 6,
        ThumbDrive = 7,
        Memory = 8,
        Panorama = 9,
        /// <summary>
        /// Temp takes 255, apart from the contiguous areas 0–9; None (0) names no area.
        /// </summary>
        Temp = 255
    }
}
