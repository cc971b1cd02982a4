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
        NORTH_EAST_ELEVATION = OrientatedNEE,
        // The app's names for the kinds the coordinate engine transforms. The engine has no ground
        // plane, so ground north/east reads as grid. The names of latitude/longitude kinds hold
        // "LL", which Crs reads from their text.
        Cartesian = ReferenceGlobalXYZ,
        cdtXYZ = ReferenceGlobalXYZ,
        XYZ = ReferenceGlobalXYZ,
        CrdSysCoordinateType_LL_Rad = LocalLLH,
        Grid = OrientatedNEE,
        LocalGrid = OrientatedNEE,
        CoordTypeGridNEE = OrientatedNEE,
        CoordTypeGroundNEE = OrientatedNEE,
        CrdSysCoordinateType_NEE = OrientatedNEE,
        WGS84_DEG_NEE = OrientatedNEE,
        ctGrid = OrientatedNEE,
        cstGrid = OrientatedNEE
    }
}
