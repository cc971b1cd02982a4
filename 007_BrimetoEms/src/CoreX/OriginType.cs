/*
 * Projection origin choices for the XML type originType. None (-1) is excluded from the XML
 * mapping, so only the equator and centre members serialize.
 */
namespace Brimeto.Ems.CoreX
{
    using System.Xml.Serialization;
    using Cross;

    [Code(Developers.Peter)]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "originType")]
    public enum OriginType
    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        None = -1,
        OriginAtEquator = 0,
        OriginAtCentreOfProjection = 1,
    }
}
