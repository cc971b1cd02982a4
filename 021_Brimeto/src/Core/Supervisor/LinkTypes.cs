/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum LinkTypes : byte
    {
        /// <summary>
        /// Wired links use low values and wireless links have the high bit set (129, 130, 132). Any
        /// = 255 is a wildcard, not a link.
        /// </summary>
        Invalid = 0,
        Usb = 1,
        Ethernet = 2,
        Bluetooth = 129,
        WiFi = 130,
        Cirronet = 132,
        Any = 255
    }
}
