/*
 * Describes a multipatch shape with X, Y and Z coordinate arrays, parts and part types addressed
 * by index, and bounding boxes over X, Y, Z and M. The arrays are get-only, so coordinates are
 * written into the returned arrays rather than assigned.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    [Code(Developers.Joshua)]
    public interface IShapeMultiPatch : IShape
    {
        double BoundingBoxMMax { get; set; }
        double BoundingBoxMMin { get; set; }
        double BoundingBoxXMax { get; set; }
        double BoundingBoxXMin { get; set; }
        double BoundingBoxYMax { get; set; }
        double BoundingBoxYMin { get; set; }
        double BoundingBoxZMax { get; set; }
        double BoundingBoxZMin { get; set; }
        int GetPart(int index);
        PartType GetPartType(int index);
        int NumParts { get; }
        int NumPoints { get; }
        void SetNumParts(int num);
        void SetNumPoints(int num);
        void SetPart(int index, int value);
        void SetPartType(int index, PartType type);
        /// <summary>
        /// Sets an index's part type and value in one call.
        /// </summary>
        void SetPartTypeAndValue(int index, PartType type, int value);
        double[] X { get; }
        double[] Y { get; }
        double[] Z { get; }
    }

}
