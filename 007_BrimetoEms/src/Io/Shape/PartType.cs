/*
 * Part kinds for shapefile multipatch records, numbered 0 to 5.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    [Code(Developers.Joshua, License = Licenses.LGPLv2)]
    public enum PartType
    {
        TriangleStrip = 0,
        TriangleFan = 1,
        OuterRing = 2,
        InnerRing = 3,
        FirstRing = 4,
        Ring = 5,
    }
}
