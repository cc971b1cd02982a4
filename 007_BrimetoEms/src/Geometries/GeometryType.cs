/*
 * Geometry kinds numbered from Point 1 to Transition 19; 0 has no name, so an unset field matches
 * no member. Line and Polyline alias LineString, 2.
 */
namespace Brimeto.Ems.Geometries
{
    public enum GeometryType : byte
    {
        Point = 1,
        LineString = 2,
        Polygon = 3,
        MultiPoint = 4,
        MultiLineString = 5,
        MultiPolygon = 6,
        GeometryCollection = 7,
        CircularString = 8,
        CompoundCurve = 9,
        CurvePolygon = 10,
        MultiCurve = 11,
        MultiSurface = 12,
        Curve = 13,
        Surface = 14,
        PolyhedralSurface = 15,
        TIN = 16,
        Circle = 17,
        Arc = 18,
        Transition = 19,
        Line = LineString,
        Polyline = LineString
    }
}
