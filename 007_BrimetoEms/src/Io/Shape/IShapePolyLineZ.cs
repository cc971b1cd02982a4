/*
 * Adds a Z array and Z min/max bounds on top of the measured polyline contract.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    [Code(Developers.Joshua)]
    public interface IShapePolyLineZ : IShapePolyLineM, IShapePolyLine, IShape
    {
        double BoundingBoxZMax { get; set; }
        double BoundingBoxZMin { get; set; }
        double[] Z { get; }
    }
}
