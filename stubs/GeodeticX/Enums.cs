// Stand-in for the enums of the maker's native coordinate-system engine (CsdManagement and
// GeodeticX wrappers). Where a value has a counterpart in Brimeto.Ems.CoreX (the enums a SiteEntity
// stores), it carries the same number, so a cast between the two keeps its meaning. Names without
// the csm prefix are the other spellings the callers use for the same value.
namespace Brimeto.CsdManagementWrapper
{
    public enum csmErrorCode
    {
        ecsmCSS_NO_ERROR = 0,
        ecsmCSS_INTERNAL_ERROR_SYSTEM_FAILURE = 1,
        ecsmCSS_DATABASE_NOT_LOADED = 2,
        ecsmCSS_INVALID_DATABASE = 3,
        ecsmCSS_NOT_FOUND = 4,
        ecsmCSS_INVALID_PARAMETER = 5,
        ecsmCSS_GEODATA_FILE_NOT_AVAILABLE = 6,
    }

    /// <summary>Projection of a zone; values follow Brimeto.Ems.CoreX.ProjectionType, 0 is none.</summary>
    public enum csmZoneTypes
    {
        csmNoProjection = 0,
        csmAlbersEqualAreaConic = 1, AlbersEqualAreaConic = 1,
        csmCassiniSoldner = 2, Cassini = 2,
        csmKROVAK = 3, KrovakProjectionType = 3,
        csmLambert = 4, LambertConformalConic = 4,
        csmMercator = 5, MercatorMeters = 5,
        csmNewZealandMapGrid = 6, NewZealandMapGrid = 6,
        csmObliqueConformalCylindrical = 7, KrovakModifiedProjectionType = 7,
        csmObliqueMercator = 8, MercatorAngle = 8,
        csmObliqueStereographic = 9, ObliqueStereographic = 9,
        csmUPS = 11, PolarStereographic = 11,
        csmRD = 12, CDOT88 = 12,
        csmTransverseMercator = 14, TransverseMercator = 14,
        csmUnitedKingdomNationalGrid = 15,
        csmDenmark = 16, DenmarkSystem = 16,
        csmEOV = 17, HungarianEOV = 17,
        csmPoland1965 = 18, StereographicDouble = 18,
        csmProjGrid = 19, ProjectionGrid = 19,
    }

    /// <summary>Datum method; values follow Brimeto.Ems.CoreX.DatumType.</summary>
    public enum csmDatumTypes
    {
        csmNoDatum = -1,
        csmWGS84 = 0,
        csmThreeParameter = 1,
        csmMultipleRegression = 2,
        csmSevenParameter = 3,
        csmGridDatum = 4,
        csmRtcmGrid = 6,
    }

    public enum csmMercAngleAzimuthType
    {
        csmAzimOriginAtProjectionCentre = 0, AltMapProjAzimuth = 0,
        csmAzimOriginAtEquator = 1, EquatorAzimuth = 1,
        csmAzimTwoPoints = 2,
    }

    public enum csmMercAngleOriginType
    {
        csmOriginAtEquator = 0, EquatorOrigin = 0,
        csmOriginAtProjectionCentre = 1, AltMapProjOrigin = 1,
    }

    public enum csmDenmarkSystem
    {
        csmNoDenmarkSystem = 0,
        csmJutland = 1, Jutland = 1,
        csmZeeland = 2, Zeeland = 2,
        csmBornholm = 3, Bornholm = 3,
    }

    /// <summary>Kind of geodata file a coordinate system needs.</summary>
    public enum csmGeodataFileType
    {
        csmDatumGridFile,
        csmRtdFile,
        csmGeoidFile,
        csmShiftGridFile,
        csmProjectionGridFile,
    }
}

namespace Brimeto.GeodeticXWrapper
{
    public enum geoErrorCode
    {
        geoNoError = 0, egeo_NO_ERROR = 0,
        egeo_INVALID_CSIB = 1,
        egeo_UNSUPPORTED_COORDINATE_TYPE = 2,
        egeo_UNSUPPORTED_PROJECTION = 3,
        egeo_GEODATA_NOT_AVAILABLE = 4,
        egeo_TRANSFORMATION_FAILED = 5,
    }
}
