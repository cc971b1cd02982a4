/*
 * Length units serialized under the XML name distUnitsType rather than the enum's own name. Metres
 * is 0, the default value.
 */
namespace Brimeto.Ems.CoreX
{
    using System.Xml.Serialization;
    using Cross;

    [Code(Developers.Peter)]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "distUnitsType")]
    public enum LengthUnitsType
    {
        Metres = 0,
        InternationalFeet = 1,
        USSurveyFeet = 2,
        NamibianMetres = 3,
        Yards = 4,
        Chains = 5,
    }
}
