/*
 * Platforms by byte value; Droid is 0, so it is the default.
 */
namespace Brimeto.Ems.Internal {
    using Brimeto.Ems.Cross;

    [Code(Developers.Peter)]
    internal enum Platforms : byte
    {
        Droid = 0,
        Win = 1,
        IOS = 2,
        WPH = 3,
        WINCE = 4,
        MAC = 5
    }
}
