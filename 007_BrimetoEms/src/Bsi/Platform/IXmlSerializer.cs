using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Platform
{
    /// <summary>
    /// A text serializer writing XML.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IXmlSerializer : ITextSerializer
    {
    }
}
