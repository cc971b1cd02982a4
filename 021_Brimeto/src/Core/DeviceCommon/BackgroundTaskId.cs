/* Generated File. Do not modify. */

namespace Brimeto.Core.DeviceCommon
{
    // MetaEnumInternal
    internal enum BackgroundTaskId : uint
    {
        /// <summary>
        /// Numbering starts at 1, so 0 does not name a background task.
        /// </summary>
        Tracking = 1,
        Video = 2
    }
}
