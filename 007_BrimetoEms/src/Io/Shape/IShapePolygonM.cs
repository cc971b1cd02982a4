/*
 * Adds an M measure array and its min/max range to the polygon contract.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    [Code(Developers.Joshua)]
    public interface IShapePolygonM : IShapePolygon, IShape
    {
        double BoundingBoxMMax { get; set; }
        double BoundingBoxMMin { get; set; }
        double[] M { get; }
    }
}
