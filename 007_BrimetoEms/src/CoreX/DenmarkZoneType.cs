/*
 * Danish zone systems for the XML type denmarkZoneType. None (0) has no XML form, and the three
 * zones serialize by name.
 */
namespace Brimeto.Ems.CoreX
{
    using System.Xml.Serialization;
    using Cross;

    [Code(Developers.Peter)]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "denmarkZoneType")]
    public enum DenmarkZoneType
    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        None = 0,
        System34Jutland = 1,
        System34Zeeland = 2,
        System45Bornholm = 3,
    }
}
