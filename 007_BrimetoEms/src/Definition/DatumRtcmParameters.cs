using Brimeto.Ems.Cross;


namespace Brimeto.Ems.Definition
{
  /// <summary>
  /// Datum RTCM (Radio Technical Commission for Maritime Services) parameters
  /// </summary>
  /// <remarks>
  /// <para>If your GNSS rover receiver is built to support the RTCM Paper 194-95 specification, you can access this information within applications to perform datum conversions.</para>
  /// <para>The Radio Technical Commission for Maritime Services (RTCM) is a worldwide body that focuses on standards for the manufacturing, performance, and operation of maritime navigation and radiocommunications equipment.</para>
  /// <para>The RTCM recommended standards provide the maritime industry with a basis for designing and manufacturing equipment that operates in the international maritime and offshore radiocommunications environment.</para>
  /// <para>A 1995 RTCM standards paper states that most GNSS rover receivers need datum parameters to convert GNSS baseline solution values (ECEF X, Y, and Z) from one datum to another.</para>
  /// <para>This record contains several attributes (parameters) that hold information about datum shifts.</para>
  /// <para>When the algorithms used to generate a set of datum shift parameters do not include any height/altitude adjustments, you can expect two solution sets — horizontal and 3-dimensional (3D).</para>
  /// <para>When the datum shift parameters are generated using a procedure that includes height/altitude adjustments,  there are two solution sets (horizontal and vertical) that provide position and altitude transformation information.</para>
  /// </remarks>
  public class DatumRtcmParameters
  {
    /// <summary>
    /// The name is used as it stands. This flag has no summary, unlike every other member of this
    /// record.
    /// </summary>
    public bool hacked { get; set; }

    /// <summary>
    /// Datum calculation indicator
    /// </summary>
    public RtcmDatumCalculationType ComputationIndicator { get; set; }

    /// <summary>
    /// Translation in X axis
    /// </summary>
    public double DX { get; set; }

    /// <summary>
    /// Translation in Y axis
    /// </summary>
    public double DY { get; set; }

    /// <summary>
    /// Translation in Z axis
    /// </summary>
    public double DZ { get; set; }

    /// <summary>
    /// Height indicator
    /// </summary>
    public RtcmHeightIndicationType HeightIndicator { get; set; }

    /// <summary>
    /// Horizontal 95% quality indicator
    /// </summary>
    public int Horz7PQualityIndicator { get; set; }

    /// <summary>
    /// Involved Transformation Messages
    /// </summary>
    public int InvolvedTransformationMessages { get; set; }

    /// <summary>
    /// Message number
    /// </summary>
    public int MessageNumber { get; set; }

    /// <summary>
    /// Molodensky Badekas Transformation Factor in X axis
    /// </summary>
    public double MoloBadekasX { get; set; }

    /// <summary>
    /// Molodensky Badekas Transformation Factor in Y axis
    /// </summary>
    public double MoloBadekasY { get; set; }

    /// <summary>
    /// Molodensky Badekas Transformation Factor in Z axis
    /// </summary>
    public double MoloBadekasZ { get; set; }


    /// <summary>
    /// Tectonic Plate Number
    /// </summary>
    public int PlateNumber { get; set; }

    /// <summary>
    /// Rotation about X axis
    /// </summary>
    public double RX { get; set; }

    /// <summary>
    /// Rotation about Y axis
    /// </summary>
    public double RY { get; set; }

    /// <summary>
    /// Rotation about Z axis
    /// </summary>
    public double RZ { get; set; }

    /// <summary>
    /// Scale
    /// </summary>
    public double SF { get; set; }

    /// <summary>
    /// Source reference frame key
    /// </summary>
    /// <remarks>
    /// Identifies the reference frame of the three coordinate figures for datum shift parameters published by various organizations.
    /// The format is a four-character string, where the first three characters identify the reference frame, such as "WGE" (for the WGS84 ellipsoid frame),
    /// "C54" (for the NAD27 [Conus] reference frame), or "E50" (for the EUREF89 [ETRS89] network). 
    /// The fourth character identifies the realization within that reference frame; NULL (x'00') indicates a generic realization.
    /// </remarks>
    public string SourceKey { get; set; }

    /// <summary>
    /// Source coordinate reference system name
    /// </summary>
    public string SourceName { get; set; }

    /// <summary>
    /// Number of words in the Source Coordinate Reference System Name field
    /// </summary>
    public int SourceNameCounter { get; set; }

    /// <summary>
    /// Source rectangular semi-major coordinate (X axis)
    /// </summary>
    public double SourceSemiMajorAxis { get; set; }

    /// <summary>
    /// Source rectangular semi-minor coordinate (Y axis)
    /// </summary>
    public double SourceSemiMinorAxis { get; set; }

    /// <summary>
    /// System ID Number
    /// </summary>
    public int SystemIDNumber { get; set; }

    /// <summary>
    /// Target reference frame key
    /// </summary>
    /// <remarks>
    /// Identifies the reference frame of the three coordinate figures for datum shift parameters published by various organizations. 
    /// The format is a four-character string, where the first three characters identify the reference frame, 
    /// such as "WGE" (for the WGS84 ellipsoid frame), "C54" (for the NAD27 [Conus] reference frame), 
    /// or "E50" (for the EUREF89 [ETRS89] network). 
    /// The fourth character identifies the realization within that reference frame; NULL (x'00') indicates a generic realization.
    /// </remarks>
    public string TargetKey { get; set; }

    /// <summary>
    /// Target coordinate reference system name
    /// </summary>
    public string TargetName { get; set; }

    /// <summary>
    /// Number of words in the Target Coordinate Reference System Name field
    /// </summary>
    public int TargetNameCounter { get; set; }

    /// <summary>
    /// Target rectangular semi-major coordinate (X axis)
    /// </summary>
    public double TargetSemiMajorAxis { get; set; }

    /// <summary>
    /// Target rectangular semi-minor coordinate (Y axis)
    /// </summary>
    public double TargetSemiMinorAxis { get; set; }

    /// <summary>
    /// Valid area latitude extents
    /// </summary>
    public double ValidAreaLatExtents { get; set; }

    /// <summary>
    /// Valid area latitude origin
    /// </summary>
    public double ValidAreaLatOrigin { get; set; }

    /// <summary>
    /// Valid area longitude extents
    /// </summary>
    public double ValidAreaLongExtents { get; set; }

    /// <summary>
    /// Valid area longitude origin
    /// </summary>
    public double ValidAreaLongOrigin { get; set; }

    /// <summary>
    /// Vertical 95% quality indicator
    /// </summary>
    public int Vert7PQualityIndicator { get; set; }
  }
}
