/*
 * Maps one Zone element, which describes a projected coordinate system inside a ZoneGroup, to and
 * from XML. Enum-typed fields use CoreX enums and are written as their member names. DatumRef
 * nests a datumRefType element: its "method" attribute and text fill DatumReference. Numeric and
 * enum fields that are optional are paired with a bool "Specified" flag. XmlSerializer writes such
 * a field only when its flag is true and sets the flag when the element is read. The latitude,
 * longitude, parallel and azimuth values are kept as raw strings, so this class never parses or
 * checks their format.
 */
namespace Brimeto.Ems.Io.CsdXML
{
  using System.Xml.Serialization;

  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="Zone")]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
  public class TglZone {
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Name;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.ProjectionType Type;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string SystemID;
      
      /// <summary>
      /// xs:integer identifiers are kept as strings; an absent element leaves null rather than 0.
      /// </summary>
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string ProjCSEPSG;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string CompdCSEPSG;
      
      /// <summary>
      /// SouthAzimuth, GridOrientation and both unit fields have no Specified flag, so they are
      /// always written. When read back without the element, they hold their enum's first member.
      /// </summary>
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.BooleanType SouthAzimuth;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.GridOrientType GridOrientation;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.LengthUnitsType HorizontalUnits;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.LengthUnitsType VerticalUnits;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string MinimumLatitude;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string MaximumLatitude;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string MinimumLongitude;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string MaximumLongitude;
      
      /// <summary>
      /// A missing DatumRef element leaves this null, so callers must check it before reading
      /// Method or DatumName.
      /// </summary>
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.DatumReference DatumRef;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Geoid;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string ShiftGridFile;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string OriginLatitude;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string OriginLongitude;
      
      /// <summary>
      /// FalseNorthing, FalseEasting and ScaleFactor must be checked through their Specified flag.
      /// Without it, an absent ScaleFactor reads as 0, not as a neutral 1.
      /// </summary>
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public double FalseNorthing;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool FalseNorthingSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public double FalseEasting;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool FalseEastingSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public double ScaleFactor;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool ScaleFactorSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string NorthParallel;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string SouthParallel;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.BooleanType Rectified;
      
      /// <summary>
      /// To write Rectified, both set the value and set this flag to true; setting the value alone
      /// emits nothing.
      /// </summary>
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool RectifiedSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.OriginType OriginType;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool OriginTypeSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.AzimuthType AzimuthType;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool AzimuthTypeSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Azimuth;
      
      /// <summary>
      /// DenmarkZone uses the same pairing as the enums above: DenmarkZoneSpecified false keeps the
      /// element out of the output.
      /// </summary>
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.DenmarkZoneType DenmarkZone;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool DenmarkZoneSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string ProjectionGridFile;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string UKNGNorthShiftGridFile;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string UKNGEastShiftGridFile;
      
      /// <summary>
      /// The two point latitude and longitude pairs are raw strings, written only when not null.
      /// </summary>
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string PointOneLatitude;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string PointOneLongitude;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string PointTwoLatitude;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string PointTwoLongitude;
  }
}
