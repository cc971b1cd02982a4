/* Generated File. Do not modify. */

namespace Brimeto.Core.WirelessNetworking
{
    // MetaEnumInternal
    internal enum ApplyChangesTimeframe : uint
    {
        /// <summary>
        /// Immediate = 0 is the default when no timeframe is given.
        /// </summary>
        Immediate = 0,
        CurrentConnectionClose = 1
    }
}
