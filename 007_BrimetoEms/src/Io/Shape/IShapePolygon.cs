/*
 * Contract for a shapefile polygon record that declares the same members as IShapePolyLine. These
 * are X and Y vertex arrays, a bounding box, integer part entries by index, and count setters in
 * place of property setters.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    [Code(Developers.Joshua)]
    public interface IShapePolygon: IShape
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
