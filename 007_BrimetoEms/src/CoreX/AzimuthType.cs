/*
 * Azimuth kinds serialized as the XML type azimuthType. None (-1) is excluded from the XML mapping
 * by XmlIgnore, and the other three members serialize by name.
 */
namespace Brimeto.Ems.CoreX
{
    using System.Xml.Serialization;
    using Cross;

    [Code(Developers.Peter)]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "azimuthType")]
    public enum AzimuthType
    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        None = -1,
        AzimuthAtCenterOfProjection = 0,
        AzimuthAtEquator = 1,
        AzimuthBetweenTwoPoints = 2,
    }
}
