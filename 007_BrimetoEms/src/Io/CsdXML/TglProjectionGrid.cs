/*
 * Maps one ProjectionGrid element, which pairs a Name with a ProjectionGridFile, both written as
 * unqualified child elements.
 */
namespace Brimeto.Ems.Io.CsdXML
{
  using System.Xml.Serialization;

  using Brimeto.Ems.Cross;

  [Code(Developers.Melsatix)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="ProjectionGrid")]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
  public class TglProjectionGrid {
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Name;
      
      [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string ProjectionGridFile;
  }
}
