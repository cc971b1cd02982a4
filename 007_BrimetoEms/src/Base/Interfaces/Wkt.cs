/*
 * Turns geometries into the text form and back. Serialize takes the coordinate type from the first
 * coordinate it finds and writes it as the SRID prefix; Write then recurses over the geometry,
 * with WriteList giving every bracketed list the same shape and Number writing each double in
 * round-trip form. DeSerialize strips the prefix and passes the rest to a private Reader, a
 * recursive-descent parser whose methods share one cursor; each consumes its tokens and leaves the
 * cursor after them, and ExpectEnd rejects trailing text. The prefix type is stamped on every
 * coordinate read, so all coordinates read back carry that one type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;

namespace Brimeto.Ems.Base.Interfaces
{
    /// <summary>
    /// Geometry text as stored with each feature: OGC well-known text with Z, M or ZM, led by
    /// "SRID=n;" where n is the CoordinateType of the coordinates. Arcs, circles and transitions,
    /// which OGC text has no form for, are written as
    /// ARC (cx cy [cz], radius startAngle endAngle), CIRCLE (cx cy [cz], radius) and
    /// TRANSITION (type direction, sx sy [sz], ex ey [ez], azimuth length startRadius endRadius).
    /// Latitudes and longitudes that coordinates may carry are not kept.
    /// </summary>
    [Code(Developers.Peter)]
    public static class Wkt
    {
        /// <summary>
        /// An empty geometry has no first coordinate and is written with Unknown; the enum is
        /// written as its byte value.
        /// </summary>
        public static string Serialize(IGeometry geometry)
        {
            Requires.NotNull(geometry, "geometry");
            var first = Coordinates(geometry).FirstOrDefault();
            var type = first == null ? CoordinateType.Unknown : first.CoordinateType;
            var text = new StringBuilder();
            text.Append("SRID=").Append(((byte)type).ToString(CultureInfo.InvariantCulture)).Append(';');
            Write(text, geometry);
            return text.ToString();
        }

        public static IGeometry DeSerialize(string text)
        {
            Requires.NotNullOrWhiteSpace(text, "text");
            var type = CoordinateType.Unknown;
            var semicolon = text.IndexOf(';');
            // The prefix is optional, and without it every coordinate gets Unknown; leading
            // whitespace before SRID= is allowed, and a semicolon must follow somewhere after the
            // start.
            if (text.TrimStart().StartsWith("SRID=", StringComparison.OrdinalIgnoreCase) && semicolon > 0)
            {
                // The text between the first '=' and the first ';' is trimmed and parsed as a
                // byte, so anything non-numeric or outside 0 to 255 throws.
                type = (CoordinateType)byte.Parse(text.Substring(text.IndexOf('=') + 1, semicolon - text.IndexOf('=') - 1).Trim(), CultureInfo.InvariantCulture);
                text = text.Substring(semicolon + 1);
            }
            var reader = new Reader(text, type);
            var geometry = reader.ReadGeometry();
            // A complete geometry followed by anything other than whitespace is rejected here
            // rather than ignored.
            reader.ExpectEnd();
            return geometry;
        }

        #region writing

        /// <summary>
        /// Feeds both the SRID type and the dimension tag. Null point coordinates and centers are
        /// filtered out, so empty geometries yield nothing. Collections are flattened in member
        /// order, so the first coordinate of the first non-empty member decides. A polygon is
        /// judged by its shell only.
        /// </summary>
        private static IEnumerable<Coordinate> Coordinates(IGeometry geometry)
        {
            if (geometry is Point) return new[] { ((Point)geometry).Coordinate }.Where(c => c != null);
            if (geometry is LineString) return ((LineString)geometry).Coordinates;
            if (geometry is Polygon) return ((Polygon)geometry).Shell.Coordinates;
            if (geometry is GeometryCollection) return ((GeometryCollection)geometry).Geometries.SelectMany(Coordinates);
            if (geometry is Arc) return new[] { ((Arc)geometry).Center }.Where(c => c != null);
            if (geometry is Circle) return new[] { ((Circle)geometry).Center }.Where(c => c != null);
            if (geometry is Transition) return new[] { ((Transition)geometry).StartPoint };
            throw new NotSupportedException("No text form for geometry type " + geometry.Type);
        }

        /// <summary>
        /// Only the first coordinate decides, giving ' ZM', ' Z', ' M' or nothing; the leading
        /// space lets callers append the tag straight after the keyword.
        /// </summary>
        private static string Tag(IEnumerable<Coordinate> coordinates)
        {
            var c = coordinates.FirstOrDefault();
            if (c == null) return string.Empty;
            return c.Is3D && c.IsMeasured ? " ZM" : c.Is3D ? " Z" : c.IsMeasured ? " M" : string.Empty;
        }

        private static void Write(StringBuilder text, IGeometry geometry)
        {
            // The tag is computed for every type, but the GEOMETRYCOLLECTION branch does not write
            // it; instead each member writes its own keyword and tag through the recursive Write.
            var tag = Tag(Coordinates(geometry));
            switch (geometry.Type)
            {
                case GeometryType.Point:
                    var point = (Point)geometry;
                    text.Append("POINT").Append(tag);
                    // A point without a coordinate becomes POINT EMPTY, which the reader turns
                    // back into a parameterless Point.
                    if (point.Coordinate == null) text.Append(" EMPTY");
                    else { text.Append(" ("); WriteCoordinate(text, point.Coordinate); text.Append(')'); }
                    break;
                case GeometryType.LineString:
                    text.Append("LINESTRING").Append(tag).Append(' ');
                    WriteSequence(text, ((LineString)geometry).Coordinates);
                    break;
                case GeometryType.Polygon:
                    text.Append("POLYGON").Append(tag).Append(' ');
                    WritePolygon(text, (Polygon)geometry);
                    break;
                case GeometryType.MultiPoint:
                    text.Append("MULTIPOINT").Append(tag).Append(' ');
                    // Each point gets its own brackets, for example MULTIPOINT ((1 2), (3 4)); the
                    // reader accepts this form as well as the bare one.
                    WriteList(text, ((GeometryCollection)geometry).Geometries, g =>
                    {
                        text.Append('(');
                        WriteCoordinate(text, ((Point)g).Coordinate);
                        text.Append(')');
                    });
                    break;
                case GeometryType.MultiLineString:
                    text.Append("MULTILINESTRING").Append(tag).Append(' ');
                    WriteList(text, ((GeometryCollection)geometry).Geometries, g => WriteSequence(text, ((LineString)g).Coordinates));
                    break;
                case GeometryType.MultiPolygon:
                    text.Append("MULTIPOLYGON").Append(tag).Append(' ');
                    WriteList(text, ((GeometryCollection)geometry).Geometries, g => WritePolygon(text, (Polygon)g));
                    break;
                case GeometryType.GeometryCollection:
                    text.Append("GEOMETRYCOLLECTION ");
                    WriteList(text, ((GeometryCollection)geometry).Geometries, g => Write(text, g));
                    break;
                case GeometryType.Arc:
                    var arc = (Arc)geometry;
                    text.Append("ARC").Append(tag).Append(" (");
                    WriteCoordinate(text, arc.Center);
                    // Radius, start angle and end angle go in this order because the reader takes
                    // them with three Number calls in the same order.
                    text.Append(", ").Append(Number(arc.Radius)).Append(' ').Append(Number(arc.StartAngle)).Append(' ').Append(Number(arc.EndAngle)).Append(')');
                    break;
                case GeometryType.Circle:
                    var circle = (Circle)geometry;
                    text.Append("CIRCLE").Append(tag).Append(" (");
                    WriteCoordinate(text, circle.Center);
                    text.Append(", ").Append(Number(circle.Radius)).Append(')');
                    break;
                case GeometryType.Transition:
                    var transition = (Transition)geometry;
                    // The transition type and direction are written as their integer enum values
                    // and are cast back the same way when read.
                    text.Append("TRANSITION").Append(tag).Append(" (")
                        .Append(((int)transition.TransitionType).ToString(CultureInfo.InvariantCulture)).Append(' ')
                        .Append(((int)transition.Direction).ToString(CultureInfo.InvariantCulture)).Append(", ");
                    WriteCoordinate(text, transition.StartPoint);
                    text.Append(", ");
                    WriteCoordinate(text, transition.EndPoint);
                    text.Append(", ").Append(Number(transition.Azimuth)).Append(' ').Append(Number(transition.Length)).Append(' ')
                        .Append(Number(transition.StartRadius)).Append(' ').Append(Number(transition.EndRadius)).Append(')');
                    break;
                default:
                    throw new NotSupportedException("No text form for geometry type " + geometry.Type);
            }
        }

        /// <summary>
        /// Materialises the items once. An empty sequence writes EMPTY without brackets; otherwise
        /// the items go inside one pair of brackets separated by ', ', so two coordinates give (1
        /// 2, 3 4).
        /// </summary>
        private static void WriteList<T>(StringBuilder text, IEnumerable<T> items, Action<T> write)
        {
            var list = items.ToList();
            if (list.Count == 0) { text.Append("EMPTY"); return; }
            text.Append('(');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) text.Append(", ");
                write(list[i]);
            }
            text.Append(')');
        }

        private static void WriteSequence(StringBuilder text, IEnumerable<Coordinate> coordinates)
        {
            WriteList(text, coordinates, c => WriteCoordinate(text, c));
        }

        private static void WritePolygon(StringBuilder text, Polygon polygon)
        {
            // The shell comes first and the holes follow, which is the order ReadPolygon relies on
            // when it takes ring 0 as the shell.
            WriteList(text, new[] { polygon.Shell }.Concat(polygon.Holes), ring => WriteSequence(text, ring.Coordinates));
        }

        private static void WriteCoordinate(StringBuilder text, Coordinate c)
        {
            // Z follows Y and M comes last, matching the order in which ReadCoordinate reads Z, M
            // and ZM.
            text.Append(Number(c.X)).Append(' ').Append(Number(c.Y));
            var z = c as CoordinateZ;
            var m = c as CoordinateM;
            var zm = c as CoordinateZM;
            if (z != null) text.Append(' ').Append(Number(z.Z));
            if (m != null) text.Append(' ').Append(Number(m.Measure));
            if (zm != null) text.Append(' ').Append(Number(zm.Z)).Append(' ').Append(Number(zm.Measure));
        }

        private static string Number(double value)
        {
            // The round-trip format with the invariant culture gives a '.' decimal point and
            // enough digits for double.Parse in Number to restore the value, whatever the thread
            // culture.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        #endregion

        /// <summary>
        /// Reads the text form back, token by token.
        /// </summary>
        private sealed class Reader
        {
            private readonly string text;
            private readonly CoordinateType type;
            /// <summary>
            /// Index of the next unread character, shared by all reading methods; each one advances
            /// it past what it consumed, and the Try and lookahead methods put it back when nothing
            /// matched.
            /// </summary>
            private int pos;

            public Reader(string text, CoordinateType type)
            {
                this.text = text;
                this.type = type;
            }

            public void ExpectEnd()
            {
                SkipSpace();
                if (pos != text.Length)
                    throw new FormatException("Unexpected text at " + pos);
            }

            public IGeometry ReadGeometry()
            {
                // The keyword is matched case-insensitively. For POINT Z (1 2 3), word is POINT
                // and dims is Z, so ReadCoordinate reads three numbers into a CoordinateZ that
                // carries the prefix's type.
                var word = Word().ToUpperInvariant();
                var dims = Dimensions();
                switch (word)
                {
                    case "POINT":
                        // EMPTY is checked after the dimension word, so both POINT EMPTY and POINT
                        // Z EMPTY are read.
                        if (TryEmpty()) return new Point();
                        Expect('(');
                        var point = new Point(ReadCoordinate(dims));
                        Expect(')');
                        return point;
                    case "LINESTRING":
                        return new LineString(ReadSequence(dims));
                    case "POLYGON":
                        return ReadPolygon(dims);
                    case "MULTIPOINT":
                        return new MultiPoint(ReadList(() =>
                        {
                            // Brackets around each point are optional, so MULTIPOINT (1 2, 3 4)
                            // and MULTIPOINT ((1 2), (3 4)) both work.
                            var bracketed = Peek('(');
                            if (bracketed) Expect('(');
                            var p = new Point(ReadCoordinate(dims));
                            if (bracketed) Expect(')');
                            return p;
                        }));
                    case "MULTILINESTRING":
                        return new MultiLineString(ReadList(() => new LineString(ReadSequence(dims))));
                    case "MULTIPOLYGON":
                        return new MultiPolygon(ReadList(() => ReadPolygon(dims)));
                    case "GEOMETRYCOLLECTION":
                        // Members are read by recursing into ReadGeometry, so each member needs
                        // its own keyword, and nested collections are allowed.
                        return new GeometryCollection(ReadList(ReadGeometry));
                    case "ARC":
                        Expect('(');
                        var center = ReadCoordinate(dims);
                        Expect(',');
                        // C# evaluates arguments left to right, so the three numbers become the
                        // radius, start angle and end angle as written; the coordinate list starts
                        // empty because the text holds none.
                        var arc = new Arc(center, Number(), Number(), Number(), new List<Coordinate>());
                        Expect(')');
                        return arc;
                    case "CIRCLE":
                        Expect('(');
                        var circleCenter = ReadCoordinate(dims);
                        Expect(',');
                        var circle = new Circle(circleCenter, Number(), new List<Coordinate>());
                        Expect(')');
                        return circle;
                    case "TRANSITION":
                        Expect('(');
                        // The numbers are truncated to int and cast back to the enums, mirroring
                        // how Write emits them.
                        var transitionType = (TransitionType)(int)Number();
                        var direction = (LineDirection)(int)Number();
                        Expect(',');
                        var s = ReadCoordinate(dims);
                        Expect(',');
                        var e = ReadCoordinate(dims);
                        Expect(',');
                        // The start and end keep only X, Y and Z, with NaN for Z when a coordinate
                        // is 2D; azimuth, length, start radius and end radius are then read in
                        // that order.
                        var transition = new Transition(transitionType, direction, s.X, s.Y, Z(s), e.X, e.Y, Z(e), type,
                            Number(), Number(), Number(), Number(), null);
                        Expect(')');
                        return transition;
                    default:
                        throw new FormatException("Unknown geometry " + word);
                }
            }

            private static double Z(Coordinate c)
            {
                var z = c as CoordinateZ;
                return z == null ? double.NaN : z.Z;
            }

            private Polygon ReadPolygon(string dims)
            {
                var rings = ReadList(() => new LinearRing(ReadSequence(dims)));
                // POLYGON EMPTY gives an empty Polygon; otherwise the first ring is the shell and
                // the rest are holes.
                return rings.Count == 0 ? new Polygon() : new Polygon(rings[0], rings.Skip(1));
            }

            private List<Coordinate> ReadSequence(string dims)
            {
                return ReadList(() => ReadCoordinate(dims));
            }

            /// <summary>
            /// Reads either EMPTY, giving an empty list, or '(' item {',' item} ')'. At least one
            /// item must follow '(', so '()' throws; the writer never produces it because it writes
            /// EMPTY instead.
            /// </summary>
            private List<T> ReadList<T>(Func<T> read)
            {
                var items = new List<T>();
                if (TryEmpty()) return items;
                Expect('(');
                do items.Add(read());
                while (TryTake(','));
                Expect(')');
                return items;
            }

            private Coordinate ReadCoordinate(string dims)
            {
                var x = Number();
                var y = Number();
                // dims comes from the word after the keyword. An M coordinate reads its third
                // number as the measure, and a ZM coordinate reads Z before M.
                switch (dims)
                {
                    case "Z": return new CoordinateZ(x, y, Number(), type);
                    case "M": return new CoordinateM(x, y, Number(), type);
                    case "ZM":
                        var z = Number();
                        return new CoordinateZM(x, y, z, Number(), type);
                    default: return new Coordinate(x, y, type);
                }
            }

            private string Dimensions()
            {
                // Tries the next run of letters as Z, M or ZM and rewinds otherwise. In POINT (1
                // 2) the empty word before '(' leaves pos unchanged, and in POINT EMPTY the word
                // EMPTY is left for TryEmpty.
                var save = pos;
                var word = Word().ToUpperInvariant();
                if (word == "Z" || word == "M" || word == "ZM") return word;
                pos = save;
                return string.Empty;
            }

            private bool TryEmpty()
            {
                var save = pos;
                if (Word().ToUpperInvariant() == "EMPTY") return true;
                pos = save;
                return false;
            }

            private string Word()
            {
                SkipSpace();
                var start = pos;
                while (pos < text.Length && char.IsLetter(text[pos])) pos++;
                return text.Substring(start, pos - start);
            }

            private double Number()
            {
                SkipSpace();
                var start = pos;
                while (pos < text.Length && !char.IsWhiteSpace(text[pos]) && text[pos] != ',' && text[pos] != ')' && text[pos] != '(') pos++;
                return double.Parse(text.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            private bool Peek(char c)
            {
                SkipSpace();
                return pos < text.Length && text[pos] == c;
            }

            private bool TryTake(char c)
            {
                if (!Peek(c)) return false;
                pos++;
                return true;
            }

            private void Expect(char c)
            {
                // On failure it reports the expected character and the cursor position after any
                // skipped whitespace.
                if (!TryTake(c))
                    throw new FormatException("Expected '" + c + "' at " + pos);
            }

            private void SkipSpace()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
            }
        }
    }
}
