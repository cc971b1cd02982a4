/*
 * Datum shift direction relative to WGS84; To is an alias of ToWgs84.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public enum DatumTransformationDirections
    {
        ToWgs84 = 0,
        FromWgs84 = 1,
        To = ToWgs84,
    }
}
