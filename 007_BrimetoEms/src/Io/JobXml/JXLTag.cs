/*
 * Holds element names of the JobXML file as shared string fields, so readers and writers match
 * node names through one definition instead of repeated literals. JxlNodeHeader carries the
 * identifying values of a single parsed node. JobFile.FieldBooks pairs a header with the node's
 * child values.
 */
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.JobXml
{
  /// <summary>
  /// NodeName, Index and TimeStamp are all kept as the raw text read from the node; nothing here
  /// parses Index as a number or TimeStamp as a date.
  /// </summary>
  public class JxlNodeHeader
  {
    public string NodeName { get; set; }
    public string Index { get; set; }
    public string TimeStamp { get; set; }
  }
  /// <summary>
  /// This is supposed to be invariant with Xml file.
  /// </summary>
  public class JXLTag
  {
    // JXL Tag
    public static readonly string kJXLTagJOBFile = "JOBFile"; // container
    /// <summary>
    /// Tags marked "container" name elements that enclose other records rather than carry values
    /// themselves.
    /// </summary>
    public static readonly string kJXLTagFieldBook = "FieldBook"; // container
    public static readonly string kJXLTagReductions = "Reductions"; // container
    public static readonly string kJXLTagEnvironment = "Environment"; // container
    public static readonly string kJXLTagTimeZone = "TimeZone"; // container
    
    /// <summary>
    /// These are static readonly fields, not const. A change takes effect in callers without
    /// recompiling them, but the fields cannot serve as switch case labels.
    /// </summary>
    public static readonly string kJXLTagPointRecord = "PointRecord";
    public static readonly string kJXLTagPoint = "Point";

    /// <summary>
    /// Tags marked FB name record types found inside the FieldBook container.
    /// </summary>
    public static readonly string kJXLTagGPSEquipmentRecord = "GPSEquipmentRecord"; // FB
    public static readonly string kJXLTagAntennaRecord = "AntennaRecord"; // FB
    public static readonly string kJXLTagReferenceRecord = "ReferenceRecord"; // FB
    public static readonly string kJXLTagInstrumentRecord = "InstrumentRecord"; // FB
    public static readonly string kJXLTagAtmosphereRecord = "AtmosphereRecord"; // FB
    public static readonly string kJXLTagStationRecord = "StationRecord"; // FB
    public static readonly string kJXLTagBackBearingRecord = "BackBearingRecord"; // FB
    public static readonly string kJXLTagTargetRecord = "TargetRecord"; // FB

    /// <summary>
    /// General child-element names shared by several record types, such as the identity and
    /// classification of a point.
    /// </summary>
    public static readonly string kJXLTagName = "Name";
    public static readonly string kJXLTagCode = "Code";
    public static readonly string kJXLTagMethod = "Method";
    public static readonly string kJXLTagSurveyMethod = "SurveyMethod";
    public static readonly string kJXLTagClassification = "Classification";
    public static readonly string kJXLTagECEFDeltas = "ECEFDeltas";
    public static readonly string kJXLTagQualityControl1 = "QualityControl1";
    public static readonly string kJXLTagWGS84 = "WGS84";
    public static readonly string kJXLTagGrid = "Grid";

    public static readonly string kJXLTagPrecision = "Precision";

    /// <summary>
    /// The first three names are geodetic coordinate components, and North, East and Elevation are
    /// grid components.
    /// </summary>
    public static readonly string kJXLTagLatitude = "Latitude";
    public static readonly string kJXLTagLongitude = "Longitude";
    public static readonly string kJXLTagHeight = "Height";
    public static readonly string kJXLTagNorth = "North";
    public static readonly string kJXLTagEast = "East";
    public static readonly string kJXLTagElevation = "Elevation";
    
    /// <summary>
    /// ID, TimeStamp and Deleted are record-level attributes of any node. They match the fields of
    /// JxlNodeHeader apart from Deleted.
    /// </summary>
    public static readonly string kJXLTagID = "ID";
    public static readonly string kJXLTagTimeStamp = "TimeStamp";
    public static readonly string kJXLTagDeleted = "Deleted";

    public static readonly string kJXLTagUnitsRecord = "UnitsRecord";

    /// <summary>
    /// Tags marked Environment name unit and display settings read from the Environment container.
    /// </summary>
    public static readonly string kJXLTagDistanceUnits = "DistanceUnits"; // Environment
    public static readonly string kJXLTagHeightUnits = "HeightUnits"; // Environment
    public static readonly string kJXLTagAngleUnits = "AngleUnits"; // Environment
    public static readonly string kJXLTagAzimuthFormat = "AzimuthFormat"; // Environment
    public static readonly string kJXLTagLatitudeLongitudeUnits = "LatitudeLongitudeUnits"; // Environment
    public static readonly string kJXLTagCoordinateOrder = "CoordinateOrder"; // Environment
    public static readonly string kJXLTagTemperatureUnits = "TemperatureUnits"; // Environment
    public static readonly string kJXLTagPressureUnits = "PressureUnits"; // Environment
    public static readonly string kJXLTagGradeUnits = "GradeUnits"; // Environment
    public static readonly string kJXLTagAreaUnits = "AreaUnits"; // Environment
    public static readonly string kJXLTagStationingFormat = "StationingFormat"; // Environment
    public static readonly string kJXLTagDisplaySettings = "DisplaySettings"; // Environment

    /// <summary>
    /// Records that together make up a coordinate system definition inside the job file.
    /// </summary>
    public static readonly string kJXLTagEllipsoidRecord = "EllipsoidRecord"; // coordinate system definition
    public static readonly string kJXLTagProjectionRecord = "ProjectionRecord"; // coordinate system definition
    public static readonly string kJXLTagDatumRecord = "DatumRecord"; // coordinate system definition
    public static readonly string kJXLTagHorizontalAdjustmentRecord = "HorizontalAdjustmentRecord"; // coordinate system definition
    public static readonly string kJXLTagVerticalAdjustmentRecord = "VerticalAdjustmentRecord"; // coordinate system definition
    public static readonly string kJXLTagCoordinateSystemRecord = "CoordinateSystemRecord"; // coordinate system definition
  }
}
