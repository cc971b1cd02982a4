/* Generated File. Do not modify. */

namespace Brimeto.Core.DeviceCommon
{
    // MetaEnumInternal
    internal enum TaskType : uint
    {
        /// <summary>
        /// All = 255 is a selector for every task type, not a bitwise OR of Command and Background.
        /// </summary>
        Command = 1,
        Background = 2,
        All = 255
    }
}
