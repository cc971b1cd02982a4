/*
 * Contract for a shapefile polyline record. It holds X and Y vertex arrays, a bounding box, and
 * integer part entries read and written by index. NumParts and NumPoints are read-only, so counts
 * change only through SetNumParts and SetNumPoints.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    [Code(Developers.Joshua)]
    public interface IShapePolyLine:IShape
    {
        double BoundingBoxXMax { get; set; }
        double BoundingBoxXMin { get; set; }
        double BoundingBoxYMax { get; set; }
        double BoundingBoxYMin { get; set; }
        int GetPart(int index);
        int NumParts { get; }
        int NumPoints { get; }
        void SetNumParts(int num);
        void SetNumPoints(int num);
        void SetPart(int index, int value);
        double[] X { get; }
        double[] Y { get; }
    }
}
