/*
 * XML booleanType whose True and False serialize as the strings "true" and "false". None, the
 * default 0, is excluded from the XML mapping.
 */
namespace Brimeto.Ems.CoreX
{
    using System.Xml.Serialization;
    using Cross;

    [Code(Developers.Peter)]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "booleanType")]
    public enum BooleanType
    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        None = 0,

        [System.Xml.Serialization.XmlEnumAttribute("true")]
        True = 1,

        [System.Xml.Serialization.XmlEnumAttribute("false")]
        False = 2,
    }
}
