/*
 * Maps one Datum element of a coordinate-system database file to and from XML through
 * XmlSerializer. Each public field maps to a child element of the same name, and enum fields are
 * written as their enum member names. Optional numeric elements come in pairs with a bool
 * "Specified" field. The serializer writes the value only when that flag is true, and it sets the
 * flag when the element is present on read. Fields without such a flag, such as Type and Default,
 * are always written, even when they still hold their default value.
 */
namespace Brimeto.Ems.Io.CsdXML
{
  using System.Xml.Serialization;

  using Brimeto.Ems.Cross;

  /// <summary>
  /// XmlRoot lets this class be serialized on its own as a Datum root element, not only as an item
  /// inside TglXmlDB.Datums.
  /// </summary>
  [Code(Developers.Melsatix)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="Datum")]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
  public class TglDatum {
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Name;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.DatumType Type;
      
      /// <summary>
      /// DataType="integer" maps xs:integer to a string, so the text is kept as it appears and is
      /// never parsed into an int. The same applies to every *EPSG field below.
      /// </summary>
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string SystemID;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string LocalGeogCSEPSG;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string LocalGeocCSEPSG;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string LocalDatumEPSG;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string DatumTransfoEPSG;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string GlobalGeogCSEPSG;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string GlobalGeocCSEPSG;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string GlobalDatumEPSG;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.BooleanType Default;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Ellipsoid;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public CoreX.DatumDirectionType Direction;
      
      /// <summary>
      /// Leave this false to omit Direction when writing. After reading, false means the element
      /// was absent, and Direction then holds the enum's first member.
      /// </summary>
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool DirectionSpecified;
      
      /// <summary>
      /// The three translations, three rotations and Scaleppm follow the same rule: read each value
      /// only when its Specified flag is true. Otherwise it is 0 because it was missing from the
      /// file, not because the file stored zero.
      /// </summary>
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public double TranslationX;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool TranslationXSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public double TranslationY;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool TranslationYSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public double TranslationZ;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool TranslationZSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public double RotationX;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool RotationXSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public double RotationY;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool RotationYSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public double RotationZ;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool RotationZSpecified;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public double Scaleppm;
      
      [System.Xml.Serialization.XmlIgnoreAttribute()]
      public bool ScaleppmSpecified;
      
      /// <summary>
      /// The file-name fields are plain strings; a missing element leaves the field null.
      /// </summary>
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string FileName;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string LatitudeShiftGridFileName;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string LongitudeShiftGridFileName;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string HeightShiftGridFileName;
  }
}
