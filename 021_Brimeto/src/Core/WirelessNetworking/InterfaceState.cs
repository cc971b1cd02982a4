/* Generated File. Do not modify. */

namespace Brimeto.Core.WirelessNetworking
{
    // MetaEnumInternal
    internal enum InterfaceState : uint
    {
        /// <summary>
        /// NotReady takes 0, so an InterfaceState left at its default value reads as NotReady.
        /// </summary>
        NotReady = 0,
        Connected = 1,
        AdhocNetworkFormed = 2,
        Disconnecting = 3,
        Disconnected = 4,
        Associating = 5,
        Discovering = 6,
        Authenticating = 7
    }
}
