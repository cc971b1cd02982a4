using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base.Interfaces
{
    /// <summary>
    /// Something that stands at one coordinate.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IPosition
    {
        Coordinate GetCoordinate();
    }
}
