using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    /// <summary>
    /// A shape record without geometry; it carries only its attributes.
    /// </summary>
    [Code(Developers.Joshua)]
    public interface IShapeNull : IShape
    {
    }
}
