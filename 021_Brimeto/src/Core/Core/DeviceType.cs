/* Generated File. Do not modify. */

namespace Brimeto.Core.Core
{
    // MetaEnumInternal
    internal enum DeviceType : byte
    {
        /// <summary>
        /// Only the two highest codes are listed here. Supervisor takes the top byte value, 255.
        /// </summary>
        Test = 100,
        Supervisor = 255
    }
}
