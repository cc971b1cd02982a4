/*
 * Map projection kinds serialized as projectionType. Several names share one value:
 * Lambert1Parallel equals Lambert2Parallel (4), and ObliqueMercatorTwoPoints and RSO equal
 * ObliqueMercatorAngle (8), so these cannot be told apart once stored. No member has 0 or 13, so a
 * default-initialized value matches no name.
 */
namespace Brimeto.Ems.CoreX
{
    using System.Xml.Serialization;
    using Cross;

    [Code(Developers.Peter)]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "projectionType")]
    public enum ProjectionType
    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        None = -1,
        AlbersEqualAreaConic = 1,
        CassiniSoldner = 2,
        Krovak = 3,
        Lambert2Parallel = 4,
        Lambert1Parallel = 4,
        Mercator = 5,
        NewZealandMapGrid = 6,
        ObliqueConformalCylindrical = 7,
        ObliqueMercatorAngle = 8,
        ObliqueMercatorTwoPoints = 8,
        RSO = 8,
        ObliqueStereographic = 9,
        Plane = 10,
        PolarStereographic = 11,
        RDStereographic = 12,
        TransverseMercator = 14,
        UnitedKingdomNationalGrid = 15,
        Denmark = 16,
        HungarianEOV = 17,
        StereographicDouble = 18,
        ProjectionGrid = 19,
    }
}
