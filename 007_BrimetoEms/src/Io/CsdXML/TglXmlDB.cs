/*
 * Root object of the coordinate-system database XML document, named
 * BrimetoCoordinateSystemDatabase. Each array field becomes a wrapper element named after the
 * field, and the wrapper holds item elements named by XmlArrayItem. Zones are nested one level
 * deeper, inside each TglZoneGroup.
 */
namespace Brimeto.Ems.Io.CsdXML
{
  using System.Xml.Serialization;

  using Brimeto.Ems.Cross;

  [Code(Developers.Melsatix)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="BrimetoCoordinateSystemDatabase")]
  [System.Xml.Serialization.XmlRootAttribute("BrimetoCoordinateSystemDatabase", Namespace="", IsNullable=false)]
  public class TglXmlDB {
      
      /// <summary>
      /// IsNullable=false means null array entries are skipped when writing rather than written as
      /// xsi:nil elements.
      /// </summary>
      [System.Xml.Serialization.XmlArrayItemAttribute("Ellipsoid", IsNullable=false)]
      public TglEllipsoid[] Ellipsoids;
      
      [System.Xml.Serialization.XmlArrayItemAttribute("Datum", IsNullable=false)]
      public TglDatum[] Datums;
      
      [System.Xml.Serialization.XmlArrayItemAttribute("Geoid", IsNullable=false)]
      public TglGeoid[] Geoids;
      
      [System.Xml.Serialization.XmlArrayItemAttribute("ZoneGroup", IsNullable=false)]
      public TglZoneGroup[] ZoneGroups;
      
      /// <summary>
      /// The wrapper element takes the field name, ZoneGrids, while its items are ShiftGrid
      /// elements.
      /// </summary>
      [System.Xml.Serialization.XmlArrayItemAttribute("ShiftGrid", IsNullable=false)]
      public TglShiftGrid[] ZoneGrids;
      
      [System.Xml.Serialization.XmlArrayItemAttribute("ProjectionGrid", IsNullable=false)]
      public TglProjectionGrid[] ProjectionGrids;
      
      /// <summary>
      /// The three fields below are XML attributes of the root element, not child elements.
      /// </summary>
      [System.Xml.Serialization.XmlAttributeAttribute()]
      public double version;
      
      [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
      public string databaseVersion;
      
      [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
      public string lastSystemID;
  }
}
