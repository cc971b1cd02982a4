/*
 * XML datumDirectionType giving the direction of a datum transformation between WGS84 and local.
 * None (0) is excluded from the XML mapping.
 */
namespace Brimeto.Ems.CoreX
{
    using System.Xml.Serialization;
    using Cross;

    [Code(Developers.Peter)]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "datumDirectionType")]
    public enum DatumDirectionType
    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        None = 0,
        WGS84ToLocal = 1,
        LocalToWGS84 = 2,
    }
}
