/*
 * Grid axis orientations for the XML type gridOrientType. The default 0 is IncreasingNorthEast,
 * and every member has an XML form.
 */
namespace Brimeto.Ems.CoreX
{
    using System.Xml.Serialization;
    using Cross;

    [Code(Developers.Peter)]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "gridOrientType")]
    public enum GridOrientType
    {
        IncreasingNorthEast = 0,
        IncreasingSouthWest = 1,
        IncreasingNorthWest = 2,
        IncreasingSouthEast = 3,
    }
}
