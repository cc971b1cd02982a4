/*
 * Datum kinds serialized as datumType. No member has the value 5, and NoDatum (-1) carries no
 * XmlIgnore, so it keeps an XML form.
 */
namespace Brimeto.Ems.CoreX
{
    using System.Xml.Serialization;
    using Cross;

    [Code(Developers.Peter)]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "datumType")]
    public enum DatumType
    {
        NoDatum = -1,
        WGS84Datum = 0,
        Molodensky = 1,
        MultipleRegression = 2,
        SevenParameter = 3,
        GridDatum = 4,
        RtcmDatum = 6,
    }
}
