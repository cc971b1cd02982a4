using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base.Interfaces
{
    /// <summary>
    /// A point with X, Y and Z values.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IHasXYZ
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }
}
