/*
 * Byte connection states. Connecting is 0, the default, so an unset status reads as Connecting.
 */
namespace Brimeto.Ems.Definition
{
    using Cross;

    [Code(Developers.Jianlin)]
    public enum ConnectionStatus : byte
    {
        Connecting = 0,
        Connected,
        Disconnecting,
        Disconnected,
        Linkdown
    }
}
