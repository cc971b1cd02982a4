using System;
using SQLite.Net.Attributes;
using Brimeto.Ems.CoreX;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel.CoreX
{
  /// <summary>
  /// The table name and column names below are what the database schema uses; renaming a property
  /// keeps its column only because each one carries an explicit ColumnAttribute.
  /// </summary>
  [Serializable]
  /// <summary>
  /// See http://sqlite.net/wintrt/
  /// </summary>
  [Code(Developers.Peter)]
  [TableAttribute("Entity_Crs_Site")]
  internal class SiteEntity : TimestampedEntity
  {

    /// <summary>
    /// Public constant for the first site ID; nothing in this class applies it, so any use lies
    /// with the code that assigns IDs.
    /// </summary>
    public const  int StartID = 20000;
    
    /// <summary>
    /// Create a new instance of <see cref="SiteEntity"/>.
    /// </summary>
    public SiteEntity()
    {
      // The timestamp properties are named Utc and are filled with UTC time here.
      CreatedUtc = DateTime.UtcNow;
      UpdatedUtc = DateTime.UtcNow;
      // ZoneID is the auto-increment primary key; leaving it at zero lets the library assign the
      // next ID on insert.
      GroupID = 0;
      ZoneID = 0;
      DatumId = 0;
      EllipsoidID = 0;
      GeoidID = 0;
      // Name strings start empty rather than null so stored rows hold empty text in these columns;
      // Name itself is left null and must be set before insert, since its column is NotNull.
      GroupName = "";
      ZoneName = "";
      EllipsoidName = "";
      DatumName = "";
      DatumLatitudeShiftGridFileName = "";
      DatumLongitudeShiftGridFileName = "";
      DatumHeightShiftGridFileName = "";
      DatumRtdFileName = "";
      // The EPSG code properties are unsigned, so zero is the only value here that can mean no
      // code is set.
      DatumTransfoEPSG = 0;
      GlobalDatumEPSG = 0;
      GlobalGeogCSEPSG = 0;
      GlobalGeocCSEPSG = 0;
      LocalGeogCSEPSG = 0;
      LocalGeocCSEPSG = 0;
      LocalDatumEPSG = 0;
      ZoneNorthGridFileName = "";
      ZoneEastGridFileName = "";
      ZoneGridFileName = "";
      ZoneShiftGridFileName = "";
      GeoidName = "";
      GeoidFileName = "";
      VertCSEPSG = 0;
      VertDatumEPSG = 0;
      // Every flag starts false, so a new site claims no geoid, adjustments, local parameters or
      // valid region until a flag is set.
      ZoneIsSouthGrid = false;
      ZoneIsWestGrid = false;
      ZoneIsSouthAzimuth = false;
      ZoneRectify = false;
      LocalSiteIsGroundScaleFactorComputed = false;
      DatumHasHeightShiftGridFile = false;
      DatumIsReadOnly = false;
      EllipseIsReadOnly = false;
      GeoidIsReadOnly = false;
      HasGeoid = false;
      HasHorizAdjustment = false;
      HasLocalSiteParameters = false;
      HasValidRegion = false;
      HorizAdjustmentIsReadOnly = false;
      IsReadOnly = false;
      LocalSiteIsReadOnly = false;
      HasVertAdjustment = false;
      VertAdjustmentIsReadOnly = false;
      ZoneHasNorthParallel = false;
      ZoneHasOriginScale = false;
      ZoneHasShiftGridFile = false;
      ZoneHasSouthParallel = false;
      ZoneIsReadOnly = false;
      ProjCSEPSG = 0;
      // Enum properties start at their None or NoDatum member, matching the values the default
      // column attributes give.
      DatumType = DatumType.NoDatum;
      ZoneType = ProjectionType.None;
      ZoneAzimuthType = AzimuthType.None;
      ZoneOriginType = OriginType.None;
      ZoneDenmarkCoordinateSystem = DenmarkZoneType.None;
      CompdCSEPSG = 0;
      // -9.99e+27 is used throughout as a not-set marker for numeric parameters; code reading them
      // should check for this value, and for the matching Has flag, before using the number.
      EllipsoidA = Defaults.Double_CoreX_Missing;
      EllipsoidInverseFlat = Defaults.Double_CoreX_Missing;
      EllipsoidEPSG = 0;
      DatumTranslationX = Defaults.Double_CoreX_Missing;
      DatumTranslationY = Defaults.Double_CoreX_Missing;
      DatumTranslationZ = Defaults.Double_CoreX_Missing;
      DatumRotationX = Defaults.Double_CoreX_Missing;
      DatumRotationY = Defaults.Double_CoreX_Missing;
      DatumRotationZ = Defaults.Double_CoreX_Missing;
      DatumScale = Defaults.Double_CoreX_Missing;
      ZoneOriginLatitude = Defaults.Double_CoreX_Missing;
      ZoneOriginLongitude = Defaults.Double_CoreX_Missing;
      ZoneOriginNorth = Defaults.Double_CoreX_Missing;
      ZoneOriginEast = Defaults.Double_CoreX_Missing;
      ZoneOriginScale = Defaults.Double_CoreX_Missing;
      ZoneNorthParallel = Defaults.Double_CoreX_Missing;
      ZoneSouthParallel = Defaults.Double_CoreX_Missing;
      ZoneFerroConstant = Defaults.Double_CoreX_Missing;
      ZonePointOneLatitude = Defaults.Double_CoreX_Missing;
      ZonePointOneLongitude = Defaults.Double_CoreX_Missing;
      ZonePointTwoLatitude = Defaults.Double_CoreX_Missing;
      ZonePointTwoLongitude = Defaults.Double_CoreX_Missing;
      ZoneAzimuth = Defaults.Double_CoreX_Missing;
      // Local offsets start at zero and the ground scale factor at one, so applying unset local
      // parameters leaves coordinates unchanged; for example, an offset of 0.0 and a scale of 1.0
      // map 1000.0 to 1000.0.
      LocalSiteNorthingOffset = 0.0;
      LocalSiteEastingOffset = 0.0;
      LocalSiteGroundScaleFactor = 1.0;
      // The local site location still uses the not-set marker, unlike the offsets and scale above.
      LocalSiteLocationLatitude = Defaults.Double_CoreX_Missing;
      LocalSiteLocationLongitude = Defaults.Double_CoreX_Missing;
      LocalSiteLocationHeight = Defaults.Double_CoreX_Missing;
      HorizAdjustmentOriginNorth = Defaults.Double_CoreX_Missing;
      HorizAdjustmentOriginEast = Defaults.Double_CoreX_Missing;
      HorizAdjustmentTranslationNorth = Defaults.Double_CoreX_Missing;
      HorizAdjustmentTranslationEast = Defaults.Double_CoreX_Missing;
      HorizAdjustmentRotation = Defaults.Double_CoreX_Missing;
      HorizAdjustmentScale = Defaults.Double_CoreX_Missing;
      VertAdjustmentOriginNorth = Defaults.Double_CoreX_Missing;
      VertAdjustmentOriginEast = Defaults.Double_CoreX_Missing;
      VertAdjustmentConstantAdjustment = Defaults.Double_CoreX_Missing;
      VertAdjustmentSlopeNorth = Defaults.Double_CoreX_Missing;
      VertAdjustmentSlopeEast = Defaults.Double_CoreX_Missing;
      // With all four bounds at the marker, any range test of the form min <= value <= max fails
      // for ordinary coordinates, so HasValidRegion should be checked first.
      ValidRegionMaxLat = Defaults.Double_CoreX_Missing;
      ValidRegionMinLat = Defaults.Double_CoreX_Missing;
      ValidRegionMaxLng = Defaults.Double_CoreX_Missing;
      ValidRegionMinLng = Defaults.Double_CoreX_Missing;
    }

    #region "General"

    /// <summary>
    /// Gets or sets the Name.
    /// </summary>
    /// <value>The Name.</value>
    [Unique, NotNull, ColumnAttribute("Name")]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the GroupID.
    /// </summary>
    /// <value>The GroupID.</value>
    [Indexed, ColumnAttribute("GroupID")]
    public int GroupID { get; set; }

    /// <summary>
    /// Gets or sets the GroupName.
    /// </summary>
    /// <value>The GroupName.</value>
    [Indexed, ColumnAttribute("GroupName")]
    public string GroupName { get; set; }

    /// <summary>
    /// Gets or sets the ZoneID.
    /// </summary>
    /// <value>The ZoneID.</value>
    [PrimaryKey,AutoIncrement, ColumnAttribute("Id")]
    public int ZoneID { get; set; }
 
    /// <summary>
    /// Gets or sets the Zone Name.
    /// </summary>
    /// <value>The Zone Name.</value>
    [Indexed, ColumnAttribute("ZoneName")]
    public string ZoneName { get; set; }

    /// <summary>
    /// Gets or sets the DatumId.
    /// </summary>
    /// <value>The DatumId.</value>
    [Indexed, ColumnAttribute("DatumId")]
    public int DatumId { get; set; }

    /// <summary>
    /// Gets or sets the DatumName.
    /// </summary>
    /// <value>The DatumName.</value>
    [Indexed, ColumnAttribute("DatumName")]
    public string DatumName { get; set; }

    /// <summary>
    /// Gets or sets the EllipsoidID.
    /// </summary>
    /// <value>The EllipsoidID.</value>
    [Indexed, ColumnAttribute("EllipsoidID")]
    public int EllipsoidID { get; set; }

    /// <summary>
    /// Gets or sets the EllipsoidName.
    /// </summary>
    /// <value>The EllipsoidName.</value>
    [Indexed, ColumnAttribute("EllipsoidName")]
    public string EllipsoidName { get; set; }



    #endregion

    #region "Ellipse/Ellipsoid"

    /// <summary>
    /// Gets or sets the EllipsoidA.
    /// </summary>
    /// <value>The EllipsoidA.</value>
    [ColumnAttribute("EllipsoidA")]
    public double EllipsoidA { get; set; }

    /// <summary>
    /// Gets or sets the EllipsoidInverseFlat.
    /// </summary>
    /// <value>The EllipsoidInverseFlat.</value>
    [ColumnAttribute("EllipsoidInverseFlat")]
    public double EllipsoidInverseFlat { get; set; }

    /// <summary>
    /// Gets or sets the EllipsoidEPSG.
    /// </summary>
    /// <value>The EllipsoidEPSG.</value>
    [ColumnAttribute("EllipsoidEPSG")]
    public uint EllipsoidEPSG { get; set; }

    /// <summary>
    /// Gets or sets the EllipseIsReadOnly.
    /// </summary>
    /// <value>The EllipseIsReadOnly.</value>
    [ColumnAttribute("EllipseIsReadOnly")]
    public bool EllipseIsReadOnly { get; set; }

    #endregion

    #region "Datum"

    /// <summary>
    /// Gets or sets the DatumType.
    /// </summary>
    /// <value>The DatumType.</value>
    [ColumnAttribute("DatumType")]
    public DatumType DatumType { get; set; }

    /// <summary>
    /// Gets or sets the DatumTranslationX.
    /// </summary>
    /// <value>The DatumTranslationX.</value>
    [ColumnAttribute("DatumTranslationX")]
    public double DatumTranslationX { get; set; }

    /// <summary>
    /// Gets or sets the DatumTranslationY.
    /// </summary>
    /// <value>The DatumTranslationY.</value>
    [ColumnAttribute("DatumTranslationY")]
    public double DatumTranslationY { get; set; }

    /// <summary>
    /// Gets or sets the DatumTranslationZ.
    /// </summary>
    /// <value>The DatumTranslationZ.</value>
    [ColumnAttribute("DatumTranslationZ")]
    public double DatumTranslationZ { get; set; }

    /// <summary>
    /// Gets or sets the DatumRotationX.
    /// </summary>
    /// <value>The DatumRotationX.</value>
    [ColumnAttribute("DatumRotationX")]
    public double DatumRotationX { get; set; }

    /// <summary>
    /// Gets or sets the DatumRotationY.
    /// </summary>
    /// <value>The DatumRotationY.</value>
    [ColumnAttribute("DatumRotationY")]
    public double DatumRotationY { get; set; }

    /// <summary>
    /// Gets or sets the DatumRotationZ.
    /// </summary>
    /// <value>The DatumRotationZ.</value>
    [ColumnAttribute("DatumRotationZ")]
    public double DatumRotationZ { get; set; }

    /// <summary>
    /// Gets or sets the DatumScale.
    /// </summary>
    /// <value>The DatumScale.</value>
    [ColumnAttribute("DatumScale")]
    public double DatumScale { get; set; }

    /// <summary>
    /// Gets or sets the DatumLatitudeShiftGridFileName.
    /// </summary>
    /// <value>The DatumLatitudeShiftGridFileName.</value>
    [ColumnAttribute("DatumLatitudeShiftGridFileName")]
    public string DatumLatitudeShiftGridFileName { get; set; }

    /// <summary>
    /// Gets or sets the DatumLongitudeShiftGridFileName.
    /// </summary>
    /// <value>The DatumLongitudeShiftGridFileName.</value>
    [ColumnAttribute("DatumLongitudeShiftGridFileName")]
    public string DatumLongitudeShiftGridFileName { get; set; }

    /// <summary>
    /// Gets or sets the DatumHeightShiftGridFileName.
    /// </summary>
    /// <value>The DatumHeightShiftGridFileName.</value>
    [ColumnAttribute("DatumHeightShiftGridFileName")]
    public string DatumHeightShiftGridFileName { get; set; }

    /// <summary>
    /// Gets or sets the DatumHasHeightShiftGridFile.
    /// </summary>
    /// <value>The DatumHasHeightShiftGridFile.</value>
    [ColumnAttribute("DatumHasHeightShiftGridFile")]
    public bool DatumHasHeightShiftGridFile { get; set; }

    /// <summary>
    /// Gets or sets the DatumRtdFileName.
    /// </summary>
    /// <value>The DatumRtdFileName.</value>
    [ColumnAttribute("DatumRtdFileName")]
    public string DatumRtdFileName { get; set; }

    /// <summary>
    /// Gets or sets the DatumTransfoEPSG.
    /// </summary>
    /// <value>The DatumTransfoEPSG.</value>
    [ColumnAttribute("DatumTransfoEPSG")]
    public uint DatumTransfoEPSG { get; set; }

    /// <summary>
    /// Gets or sets the GlobalDatumEPSG.
    /// </summary>
    /// <value>The GlobalDatumEPSG.</value>
    [ColumnAttribute("GlobalDatumEPSG")]
    public uint GlobalDatumEPSG { get; set; }

    /// <summary>
    /// Gets or sets the GlobalGeogCSEPSG.
    /// </summary>
    /// <value>The GlobalGeogCSEPSG.</value>
    [ColumnAttribute("GlobalGeogCSEPSG")]
    public uint GlobalGeogCSEPSG { get; set; }

    /// <summary>
    /// Gets or sets the GlobalGeocCSEPSG.
    /// </summary>
    /// <value>The GlobalGeocCSEPSG.</value>
    [ColumnAttribute("GlobalGeocCSEPSG")]
    public uint GlobalGeocCSEPSG { get; set; }

    /// <summary>
    /// Gets or sets the LocalGeogCSEPSG.
    /// </summary>
    /// <value>The LocalGeogCSEPSG.</value>
    [ColumnAttribute("LocalGeogCSEPSG")]
    public uint LocalGeogCSEPSG { get; set; }

    /// <summary>
    /// Gets or sets the LocalGeocCSEPSG.
    /// </summary>
    /// <value>The LocalGeocCSEPSG.</value>
    [ColumnAttribute("LocalGeocCSEPSG")]
    public uint LocalGeocCSEPSG { get; set; }

    /// <summary>
    /// Gets or sets the LocalDatumEPSG.
    /// </summary>
    /// <value>The LocalDatumEPSG.</value>
    [ColumnAttribute("LocalDatumEPSG")]
    public uint LocalDatumEPSG { get; set; }

    /// <summary>
    /// Gets or sets the DatumIsReadOnly.
    /// </summary>
    /// <value>The DatumIsReadOnly.</value>
    [ColumnAttribute("DatumIsReadOnly")]
    public bool DatumIsReadOnly { get; set; }

    #endregion

    #region "Projection Zone"

    /// <summary>
    /// Gets or sets the ProjectionType.
    /// </summary>
    /// <value>The ProjectionType.</value>
    [ColumnAttribute("ProjectionType")]
    public ProjectionType ZoneType { get; set; }

    /// <summary>
    /// Gets or sets the CompdCSEPSG.
    /// </summary>
    /// <value>The CompdCSEPSG.</value>
    [ColumnAttribute("CompdCSEPSG")]
    public uint CompdCSEPSG { get; set; }

    /// <summary>
    /// Gets or sets the ZoneOriginLatitude.
    /// </summary>
    /// <value>The ZoneOriginLatitude.</value>
    [ColumnAttribute("ZoneOriginLatitude")]
    public double ZoneOriginLatitude { get; set; }

    /// <summary>
    /// Gets or sets the ZoneOriginLongitude.
    /// </summary>
    /// <value>The ZoneOriginLongitude.</value>
    [ColumnAttribute("ZoneOriginLongitude")]
    public double ZoneOriginLongitude { get; set; }

    /// <summary>
    /// Gets or sets the ZoneOriginNorth.
    /// </summary>
    /// <value>The ZoneOriginNorth.</value>
    [ColumnAttribute("ZoneOriginNorth")]
    public double ZoneOriginNorth { get; set; }

    /// <summary>
    /// Gets or sets the ZoneOriginEast.
    /// </summary>
    /// <value>The ZoneOriginEast.</value>
    [ColumnAttribute("ZoneOriginEast")]
    public double ZoneOriginEast { get; set; }

    /// <summary>
    /// Gets or sets the ZoneOriginScale.
    /// </summary>
    /// <value>The ZoneOriginScale.</value>
    [ColumnAttribute("ZoneOriginScale")]
    public double ZoneOriginScale { get; set; }

    /// <summary>
    /// Gets or sets the ZoneNorthParallel.
    /// </summary>
    /// <value>The ZoneNorthParallel.</value>
    [ColumnAttribute("ZoneNorthParallel")]
    public double ZoneNorthParallel { get; set; }

    /// <summary>
    /// Gets or sets the ZoneSouthParallel.
    /// </summary>
    /// <value>The ZoneSouthParallel.</value>
    [ColumnAttribute("ZoneSouthParallel")]
    public double ZoneSouthParallel { get; set; }

    /// <summary>
    /// Gets or sets the ZoneFerroConstant.
    /// </summary>
    /// <value>The ZoneFerroConstant.</value>
    [ColumnAttribute("ZoneFerroConstant")]
    public double ZoneFerroConstant { get; set; }

    /// <summary>
    /// Gets or sets the ZonePointOneLatitude.
    /// </summary>
    /// <value>The ZonePointOneLatitude.</value>
    [ColumnAttribute("ZonePointOneLatitude")]
    public double ZonePointOneLatitude { get; set; }

    /// <summary>
    /// Gets or sets the ZonePointOneLongitude.
    /// </summary>
    /// <value>The ZonePointOneLongitude.</value>
    [ColumnAttribute("ZonePointOneLongitude")]
    public double ZonePointOneLongitude { get; set; }

    /// <summary>
    /// Gets or sets the ZonePointTwoLatitude.
    /// </summary>
    /// <value>The ZonePointTwoLatitude.</value>
    [ColumnAttribute("ZonePointTwoLatitude")]
    public double ZonePointTwoLatitude { get; set; }

    /// <summary>
    /// Gets or sets the ZonePointTwoLongitude.
    /// </summary>
    /// <value>The ZonePointTwoLongitude.</value>
    [ColumnAttribute("ZonePointTwoLongitude")]
    public double ZonePointTwoLongitude { get; set; }

    /// <summary>
    /// Gets or sets the AzimuthType.
    /// </summary>
    /// <value>The AzimuthType.</value>
    [ColumnAttribute("AzimuthType")]
    public AzimuthType ZoneAzimuthType { get; set; }

    /// <summary>
    /// Gets or sets the ZoneRectify.
    /// </summary>
    /// <value>The ZoneRectify.</value>
    [ColumnAttribute("ZoneRectify")]
    public bool ZoneRectify { get; set; }

    /// <summary>
    /// Gets or sets the OriginType.
    /// </summary>
    /// <value>The OriginType.</value>
    [ColumnAttribute("ZoneOriginType")]
    public OriginType ZoneOriginType { get; set; }

    /// <summary>
    /// Gets or sets the ZoneAzimuth.
    /// </summary>
    /// <value>The ZoneAzimuth.</value>
    [ColumnAttribute("ZoneAzimuth")]
    public double ZoneAzimuth { get; set; }

    /// <summary>
    /// Gets or sets the ZoneDenmarkCoordinateSystem.
    /// </summary>
    /// <value>The ZoneDenmarkCoordinateSystem.</value>
    [ColumnAttribute("ZoneDenmarkCoordinateSystem")]
    public DenmarkZoneType ZoneDenmarkCoordinateSystem { get; set; }

    /// <summary>
    /// Gets or sets the ZoneNorthGridFileName.
    /// </summary>
    /// <value>The ZoneNorthGridFileName.</value>
    [ColumnAttribute("ZoneNorthGridFileName")]
    public string ZoneNorthGridFileName { get; set; }

    /// <summary>
    /// Gets or sets the ZoneEastGridFileName.
    /// </summary>
    /// <value>The ZoneEastGridFileName.</value>
    [ColumnAttribute("ZoneEastGridFileName")]
    public string ZoneEastGridFileName { get; set; }

    /// <summary>
    /// Gets or sets the ZoneGridFileName.
    /// </summary>
    /// <value>The ZoneGridFileName.</value>
    [ColumnAttribute("ZoneGridFileName")]
    public string ZoneGridFileName { get; set; }

    /// <summary>
    /// Gets or sets the ZoneShiftGridFileName.
    /// </summary>
    /// <value>The ZoneShiftGridFileName.</value>
    [ColumnAttribute("ZoneShiftGridFileName")]
    public string ZoneShiftGridFileName { get; set; }

    /// <summary>
    /// Gets or sets the ZoneIsSouthGrid.
    /// </summary>
    /// <value>The ZoneIsSouthGrid.</value>
    [ColumnAttribute("ZoneIsSouthGrid")]
    public bool ZoneIsSouthGrid { get; set; }

    /// <summary>
    /// Gets or sets the ZoneIsWestGrid.
    /// </summary>
    /// <value>The ZoneIsWestGrid.</value>
    [ColumnAttribute("ZoneIsWestGrid")]
    public bool ZoneIsWestGrid { get; set; }

    /// <summary>
    /// Gets or sets the ZoneIsSouthAzimuth.
    /// </summary>
    /// <value>The ZoneIsSouthAzimuth.</value>
    [ColumnAttribute("ZoneIsSouthAzimuth")]
    public bool ZoneIsSouthAzimuth { get; set; }

    /// <summary>
    /// Gets or sets the ProjCSEPSG.
    /// </summary>
    /// <value>The ProjCSEPSG.</value>
    [ColumnAttribute("ProjCSEPSG")]
    public uint ProjCSEPSG { get; set; }

    /// <summary>
    /// Gets or sets the ZoneHasNorthParallel.
    /// </summary>
    /// <value>The ZoneHasNorthParallel.</value>
    [ColumnAttribute("ZoneHasNorthParallel")]
    public bool ZoneHasNorthParallel { get; set; }

    /// <summary>
    /// Gets or sets the ZoneHasOriginScale.
    /// </summary>
    /// <value>The ZoneHasOriginScale.</value>
    [ColumnAttribute("ZoneHasOriginScale")]
    public bool ZoneHasOriginScale { get; set; }

    /// <summary>
    /// Gets or sets the ZoneHasShiftGridFile.
    /// </summary>
    /// <value>The ZoneHasShiftGridFile.</value>
    [ColumnAttribute("ZoneHasShiftGridFile")]
    public bool ZoneHasShiftGridFile { get; set; }

    /// <summary>
    /// Presence flag for the south parallel; ZoneSouthParallel holds the not-set marker unless this
    /// is true.
    /// </summary>
    [ColumnAttribute("ZoneHasSouthParallel")]
    public bool ZoneHasSouthParallel { get; set; }

    /// <summary>
    /// Gets or sets the ZoneIsReadOnly.
    /// </summary>
    /// <value>The ZoneIsReadOnly.</value>
    [ColumnAttribute("ZoneIsReadOnly")]
    public bool ZoneIsReadOnly { get; set; }
    #endregion

    #region "Geoid"

    /// <summary>
    /// Gets or sets the GeoidID.
    /// </summary>
    /// <value>The GeoidID.</value>
    [ColumnAttribute("GeoidID")]
    public int GeoidID { get; set; }

    /// <summary>
    /// Gets or sets the GeoidName.
    /// </summary>
    /// <value>The GeoidName.</value>
    [ColumnAttribute("GeoidName")]
    public string GeoidName { get; set; }

    /// <summary>
    /// Gets or sets the GeoidFileName.
    /// </summary>
    /// <value>The GeoidFileName.</value>
    [ColumnAttribute("GeoidFileName")]
    public string GeoidFileName { get; set; }

    /// <summary>
    /// Gets or sets the VertCSEPSG.
    /// </summary>
    /// <value>The VertCSEPSG.</value>
    [ColumnAttribute("VertCSEPSG")]
    public uint VertCSEPSG { get; set; }

    /// <summary>
    /// Gets or sets the VertDatumEPSG.
    /// </summary>
    /// <value>The VertDatumEPSG.</value>
    [ColumnAttribute("VertDatumEPSG")]
    public uint VertDatumEPSG { get; set; }

    /// <summary>
    /// Gets or sets the GeoidIsReadOnly.
    /// </summary>
    /// <value>The GeoidIsReadOnly.</value>
    [ColumnAttribute("GeoidIsReadOnly")]
    public bool GeoidIsReadOnly { get; set; }

    /// <summary>
    /// Gets or sets the HasGeoid.
    /// </summary>
    /// <value>The HasGeoid.</value>
    [ColumnAttribute("HasGeoid")]
    public bool HasGeoid { get; set; }

    #endregion

    #region "Local Parameters"

    /// <summary>
    /// Gets or sets the LocalSiteNorthingOffset.
    /// </summary>
    /// <value>The LocalSiteNorthingOffset.</value>
    [ColumnAttribute("LocalSiteNorthingOffset")]
    public double LocalSiteNorthingOffset { get; set; }

    /// <summary>
    /// Gets or sets the LocalSiteEastingOffset.
    /// </summary>
    /// <value>The LocalSiteEastingOffset.</value>
    [ColumnAttribute("LocalSiteEastingOffset")]
    public double LocalSiteEastingOffset { get; set; }

    /// <summary>
    /// Gets or sets the LocalSiteGroundScaleFactor.
    /// </summary>
    /// <value>The LocalSiteGroundScaleFactor.</value>
    [ColumnAttribute("LocalSiteGroundScaleFactor")]
    public double LocalSiteGroundScaleFactor { get; set; }

    /// <summary>
    /// Gets or sets the LocalSiteLocationLatitude.
    /// </summary>
    /// <value>The LocalSiteLocationLatitude.</value>
    [ColumnAttribute("LocalSiteLocationLatitude")]
    public double LocalSiteLocationLatitude { get; set; }

    /// <summary>
    /// Gets or sets the LocalSiteLocationLongitude.
    /// </summary>
    /// <value>The LocalSiteLocationLongitude.</value>
    [ColumnAttribute("LocalSiteLocationLongitude")]
    public double LocalSiteLocationLongitude { get; set; }

    /// <summary>
    /// Gets or sets the LocalSiteLocationHeight.
    /// </summary>
    /// <value>The LocalSiteLocationHeight.</value>
    [ColumnAttribute("LocalSiteLocationHeight")]
    public double LocalSiteLocationHeight { get; set; }

    /// <summary>
    /// Gets or sets the LocalSiteIsGroundScaleFactorComputed.
    /// </summary>
    /// <value>The LocalSiteIsGroundScaleFactorComputed.</value>
    [ColumnAttribute("LocalSiteIsGroundScaleFactorComputed")]
    public bool LocalSiteIsGroundScaleFactorComputed { get; set; }

    /// <summary>
    /// Gets or sets the HasLocalSiteParameters.
    /// </summary>
    /// <value>The HasLocalSiteParameters.</value>
    [ColumnAttribute("HasLocalSiteParameters")]
    public bool HasLocalSiteParameters { get; set; }

    /// <summary>
    /// Gets or sets the LocalSiteIsReadOnly.
    /// </summary>
    /// <value>The LocalSiteIsReadOnly.</value>
    [ColumnAttribute("LocalSiteIsReadOnly")]
    public bool LocalSiteIsReadOnly { get; set; }

    #endregion

    #region "Horizontal Adjustment"

    /// <summary>
    /// Gets or sets the HorizAdjustmentOriginNorth.
    /// </summary>
    /// <value>The HorizAdjustmentOriginNorth.</value>
    [ColumnAttribute("HorizAdjustmentOriginNorth")]
    public double HorizAdjustmentOriginNorth { get; set; }


    /// <summary>
    /// Gets or sets the HorizAdjustmentOriginEast.
    /// </summary>
    /// <value>The HorizAdjustmentOriginEast.</value>
    [ColumnAttribute("HorizAdjustmentOriginEast")]
    public double HorizAdjustmentOriginEast { get; set; }


    /// <summary>
    /// Gets or sets the HorizAdjustmentTranslationNorth.
    /// </summary>
    /// <value>The HorizAdjustmentTranslationNorth.</value>
    [ColumnAttribute("HorizAdjustmentTranslationNorth")]
    public double HorizAdjustmentTranslationNorth { get; set; }

    /// <summary>
    /// Gets or sets the HorizAdjustmentTranslationEast.
    /// </summary>
    /// <value>The HorizAdjustmentTranslationEast.</value>
    [ColumnAttribute("HorizAdjustmentTranslationEast")]
    public double HorizAdjustmentTranslationEast { get; set; }

    /// <summary>
    /// Gets or sets the HorizAdjustmentRotation.
    /// </summary>
    /// <value>The HorizAdjustmentRotation.</value>
    [ColumnAttribute("HorizAdjustmentRotation")]
    public double HorizAdjustmentRotation { get; set; }

    /// <summary>
    /// Gets or sets the HorizAdjustmentScale.
    /// </summary>
    /// <value>The HorizAdjustmentScale.</value>
    [ColumnAttribute("HorizAdjustmentScale")]
    public double HorizAdjustmentScale { get; set; }

    /// <summary>
    /// Gets or sets the HasHorizAdjustment.
    /// </summary>
    /// <value>The HasHorizAdjustment.</value>
    [ColumnAttribute("HasHorizAdjustment")]
    public bool HasHorizAdjustment { get; set; }

    /// <summary>
    /// Gets or sets the HorizAdjustmentIsReadOnly.
    /// </summary>
    /// <value>The HorizAdjustmentIsReadOnly.</value>
    [ColumnAttribute("HorizAdjustmentIsReadOnly")]
    public bool HorizAdjustmentIsReadOnly { get; set; }

    #endregion

    #region "Vertical Adjustment"

    /// <summary>
    /// Gets or sets the VertAdjustmentOriginNorth.
    /// </summary>
    /// <value>The VertAdjustmentOriginNorth.</value>
    [ColumnAttribute("VertAdjustmentOriginNorth")]
    public double VertAdjustmentOriginNorth { get; set; }


    /// <summary>
    /// Gets or sets the VertAdjustmentOriginEast.
    /// </summary>
    /// <value>The VertAdjustmentOriginEast.</value>
    [ColumnAttribute("VertAdjustmentOriginEast")]
    public double VertAdjustmentOriginEast { get; set; }

    /// <summary>
    /// Gets or sets the VertAdjustmentConstantAdjustment.
    /// </summary>
    /// <value>The VertAdjustmentConstantAdjustment.</value>
    [ColumnAttribute("VertAdjustmentConstantAdjustment")]
    public double VertAdjustmentConstantAdjustment { get; set; }

    /// <summary>
    /// Gets or sets the VertAdjustmentSlopeNorth.
    /// </summary>
    /// <value>The VertAdjustmentSlopeNorth.</value>
    [ColumnAttribute("VertAdjustmentSlopeNorth")]
    public double VertAdjustmentSlopeNorth { get; set; }

    /// <summary>
    /// Gets or sets the VertAdjustmentSlopeEast.
    /// </summary>
    /// <value>The VertAdjustmentSlopeEast.</value>
    [ColumnAttribute("VertAdjustmentSlopeEast")]
    public double VertAdjustmentSlopeEast { get; set; }

    /// <summary>
    /// Gets or sets the HasVertAdjustment.
    /// </summary>
    /// <value>The HasVertAdjustment.</value>
    [ColumnAttribute("HasVertAdjustment")]
    public bool HasVertAdjustment { get; set; }

    /// <summary>
    /// Gets or sets the VertAdjustmentIsReadOnly.
    /// </summary>
    /// <value>The VertAdjustmentIsReadOnly.</value>
    [ColumnAttribute("VertAdjustmentIsReadOnly")]
    public bool VertAdjustmentIsReadOnly { get; set; }

    #endregion

    #region "Valid Region"

    /// <summary>
    /// Gets or sets the ValidRegionMaxLat.
    /// </summary>
    /// <value>The ValidRegionMaxLat.</value>
    [ColumnAttribute("ValidRegionMaxLat")]
    public double ValidRegionMaxLat { get; set; }

    /// <summary>
    /// Gets or sets the ValidRegionMinLat.
    /// </summary>
    /// <value>The ValidRegionMinLat.</value>
    [ColumnAttribute("ValidRegionMinLat")]
    public double ValidRegionMinLat { get; set; }

    /// <summary>
    /// Gets or sets the ValidRegionMaxLng.
    /// </summary>
    /// <value>The ValidRegionMaxLng.</value>
    [ColumnAttribute("ValidRegionMaxLng")]
    public double ValidRegionMaxLng { get; set; }

    /// <summary>
    /// Gets or sets the ValidRegionMinLng.
    /// </summary>
    /// <value>The ValidRegionMinLng.</value>
    [ColumnAttribute("ValidRegionMinLng")]
    public double ValidRegionMinLng { get; set; }

    /// <summary>
    /// Gets or sets the HasValidRegion.
    /// </summary>
    /// <value>The HasValidRegion.</value>
    [ColumnAttribute("HasValidRegion")]
    public bool HasValidRegion { get; set; }

    /// <summary>
    /// Gets or sets the IsReadOnly.
    /// </summary>
    /// <value>The IsReadOnly.</value>
    [ColumnAttribute("IsReadOnly")]
    public bool IsReadOnly { get; set; }

    #endregion

  }
}
