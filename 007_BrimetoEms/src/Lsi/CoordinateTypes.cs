using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// The values 6 and 7 are unused. Do not fill them in, because these numbers may be stored.
    /// </summary>
    [Code(Developers.Peter)]
    public enum CoordinateTypes
    {
        ReferenceGlobalXYZ = 0,
        ReferenceGlobalLLH = 1,
        ReferenceGlobalLLE = 2,
        LocalXYZ = 3,
        LocalLLH = 4,
        LocalLLE = 5,
        OrientatedNEH = 8,
        OrientatedNEE = 9,
        Itrf08XYZ = 10,
        Itrf08LLH = 11,
        LAT_LON_ELEVATION = LocalLLE,
        NORTH_EAST_ELEVATION = OrientatedNEE,
        Local = 12,
        XYZ = 13
    }
}
