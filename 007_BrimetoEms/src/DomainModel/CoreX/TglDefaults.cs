/*
 * Compile-time defaults for coordinate-system settings: Metres for length units,
 * IncreasingNorthEast for grid orientation, NoDatum for the datum, and None for origin, azimuth,
 * DenmarkZoneType, datum direction and projection. Being const, each value is copied into the
 * reading code when it compiles.
 */
namespace Brimeto.Ems.DomainModel.CoreX {
    using Brimeto.Ems.CoreX;
    using Brimeto.Ems.Cross;

    [Code(Developers.Peter)]
    internal static class TglDefaults
    {
        public const OriginType TypeOfOrigin = OriginType.None;
        public const AzimuthType TypeOfAzimuth = AzimuthType.None;
        public const DenmarkZoneType TypeOfDenmarkZone = DenmarkZoneType.None;
        public const LengthUnitsType TypeOfLengthUnits = LengthUnitsType.Metres;
        public const GridOrientType TypeOfGridOrient = GridOrientType.IncreasingNorthEast;
        public const DatumType TypeOfDatum = DatumType.NoDatum;
        public const DatumDirectionType TypeOfDatumDirection = DatumDirectionType.None;
        public const ProjectionType TypeOfProjection = ProjectionType.None;
    }
}
