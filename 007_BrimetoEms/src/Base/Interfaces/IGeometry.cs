using Brimeto.Ems.Cross;
using Brimeto.Ems.Geometries;

namespace Brimeto.Ems.Base.Interfaces
{
    /// <summary>
    /// A geometry of the survey core, see <see cref="Geometry"/>.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IGeometry : ISpatialEquatable
    {
        GeometryType Type { get; }
        bool Is3D { get; }
        bool IsMeasured { get; }
        EnvelopeLL GetBoundingBox();
        string ToWktString();
    }
}
