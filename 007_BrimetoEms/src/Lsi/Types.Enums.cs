/*
 * Defines the enumerations for projection kinds, vertical adjustment kinds, unit categories and
 * measure calculation methods. Several members are aliases that share another member's value. Such
 * a pair cannot appear as two case labels in one switch, and Enum.ToString may return either name.
 */
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

using Brimeto.Ems.Base;
using Brimeto.Ems.Units;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Io;


namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public enum ProjectionTypes : byte
    {
        None = 0,
        Mercator = 0x1,
        TransverseMercator = 0x02,
        Lambert1Parallel = 0x03,
        Lambert2Parallel = 0x04,
        ObliqueMercatorAngleRSO = 0x05,
        ObliqueMercatorTwoPoints = 0x06,
        ObliqueConformalCylindrical = 0x07,
        ObliqueStereographic = 0x08,
        PolarStereographic = 0x09,
        RDStereographic = 0x0A,
        AlbersEqualAreaConic = 0x0B,
        CassiniSoldner = 0x0C,
        Krovak = 0x0D,
        NewZealandMapGrid = 0x0E,
        Denmark = 0x0F,
        HungarianEOV = 0x10,
        StereographicDouble = 0x11,
        GridProjection = 0x12,
        /// <summary>
        /// Aliases reuse existing values, so Grid equals GridProjection (0x12) and World_Mercator
        /// equals Mercator (0x1).
        /// </summary>
        Grid = GridProjection,
        World_Mercator = Mercator,
        Transverse_Mercator = TransverseMercator,
        Lambert = Lambert1Parallel,
        Hotine_Oblique_Mercator_2_Points = ObliqueMercatorTwoPoints,
        Hotine_Oblique_Mercator_Point_Azimuth = ObliqueMercatorAngleRSO,
        Two_SPs_exc_Col_Origin = Lambert2Parallel,
        /// <summary>
        /// Set explicitly because the implicit value would follow Two_SPs_exc_Col_Origin (4) and
        /// become 5, the same as ObliqueMercatorAngleRSO. The members after it count up by one from
        /// 0x13, so Two_SPs_by_Scale is 0x14.
        /// </summary>
        Two_SPs_inc_Col_Origin = 0x13,
        Two_SPs_by_Scale,
        SP_Scale,
        SP_Scale_at_Eastings_Northings,
        SP_Parallel_at_Eastings_Northings,
        SP_Satellite_Tracking,
        At_Eastings_Northings,
        Real_Origin_at_Eastings_Northings,
        Lat_and_Scale_at_Eastings_Northings,
        Azimuthal_Equidistant_3,
        Standard_Cylindrical,
        Modified_Transverse_Mercator,
        LocalTransverseMercator,
        /// <summary>
        /// Ends at 0x20 (0x13 plus 13 steps), well inside the byte range.
        /// </summary>
        LocalTangentPlane
    }

    [Code(Developers.Peter)]
    public enum VerticalAdjustmentTypes
    {
        /// <summary>
        /// None is -1 and no member is 0, so a field left at its default value of 0 matches no
        /// named member.
        /// </summary>
        None = -1,
        Constant = 1,
        InclinedPlane = 2
    }

    [Code(Developers.Peter)]
    public enum UnitType : byte
    {
        /// <summary>
        /// Values run from 0 to 3 in declaration order, and Distance reuses Length's 1.
        /// </summary>
        Angle,
        Length,
        Scale,
        Time,
        /// <summary>
        /// Distance is the app's name for Length.
        /// </summary>
        Distance = Length
    }

    [Code(Developers.Peter)]
    public enum MeasureCalcMethods
    {
        /// <summary>
        /// Value 0, which is also the default of any MeasureCalcMethods field.
        /// </summary>
        Average,
        /// <summary>
        /// The name the survey service asks for; it is computed as Average.
        /// </summary>
        Median = Average
    }
}
