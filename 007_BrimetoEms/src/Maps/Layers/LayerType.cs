/*
 * Names four map layer kinds with byte values spaced ten apart.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Layers
{
    [Code(Developers.Peter)]
    public enum LayerType : byte
    {
        GridBack = 0,
        Basemap = 10,
        Operational = 20,
        Graphics = 30
    }
}
