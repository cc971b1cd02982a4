/* Generated File. Do not modify. */

namespace Brimeto.Core.WirelessNetworking
{
    // MetaEnumInternal
    internal enum RegulatoryDomain : uint
    {
        /// <summary>
        /// WorldWide = 0 is the default domain.
        /// </summary>
        WorldWide = 0,
        Fcc = 1,
        Eu = 2,
        Japan = 3
    }
}
