/*
 * Kinds of datum transformation, with None as -1. The upper-case and alternate names are aliases,
 * so GridOnly and NTV2 both equal GridDatum (4).
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public enum DatumTransformationTypes
    {
        None = -1,
        WGS84 = 0,
        Molodensky = 1,
        SevenParameter = 3,
        GridDatum = 4,
        RecordWgs84TypeUnusedHere = 5,
        RtcmDatum = 6,
        // Other names the callers use.
        NONE = None,
        MOLODENSKY = Molodensky,
        SevenParameters = SevenParameter,
        GridOnly = GridDatum,
        NTV2 = GridDatum
    }
}
