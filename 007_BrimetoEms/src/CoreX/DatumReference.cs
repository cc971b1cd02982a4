/*
 * Maps an XML element of schema type datumRefType: the "method" attribute fills Method, and the
 * element's text content fills DatumName.
 */
namespace Brimeto.Ems.CoreX
{
  using System.Xml.Serialization;

  using Brimeto.Ems.Cross;

  [Code(Developers.Melsatix)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="datumRefType")]
  public class DatumReference {
      
      [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="method")]
      public DatumType Method;

      [System.Xml.Serialization.XmlTextAttribute()]
      public string DatumName;
  }
}
