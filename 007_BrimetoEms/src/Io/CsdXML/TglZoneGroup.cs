/*
 * Maps one ZoneGroup element, which holds a name, an integer identifier kept as a string, and a
 * Zones wrapper of Zone items.
 */
namespace Brimeto.Ems.Io.CsdXML
{
  using System.Xml.Serialization;

  using Brimeto.Ems.Cross;

  [Code(Developers.Melsatix)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="ZoneGroup")]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
  public class TglZoneGroup {
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Name;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string SystemID;
      
      /// <summary>
      /// The wrapper element is named Zones, and each item is a Zone element; null entries are not
      /// written.
      /// </summary>
      [System.Xml.Serialization.XmlArrayItemAttribute("Zone", IsNullable=false)]
      public TglZone[] Zones;
  }
}
