using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Platform
{
    /// <summary>
    /// A text serializer writing JSON.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IJsonSerializer : ITextSerializer
    {
    }
}
