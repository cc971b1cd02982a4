// Stand-in for IxMilia.Dxf's entity classes (the library is not served by NuGet): POINT, LINE, CIRCLE,
// ARC, ARCALIGNEDTEXT, POLYLINE with VERTEX, LWPOLYLINE and INSERT with ATTRIB, each read from and
// written as DXF group-code/value pairs.
using System.Collections.Generic;

namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// Only eight entity kinds exist in this stub, whereas IxMilia.Dxf's DxfEntityType has a member
    /// for every entity that library supports, including text, ellipse and spline.
    /// </summary>
    public enum DxfEntityType
    {
        ModelPoint,
        Line,
        Circle,
        Arc,
        ArcAlignedText,
        Polyline,
        LwPolyline,
        Insert,
    }

    /// <summary>
    /// Unlike IxMilia.Dxf's DxfEntity, this base keeps no shared properties such as Layer or Color,
    /// so an entity's layer (group code 8) read from a file is dropped by every Apply below.
    /// </summary>
    public abstract class DxfEntity
    {
        public abstract DxfEntityType EntityType { get; }

        internal abstract void Apply(int code, string value);

        internal abstract void Write(DxfWriter w);

        /// <summary>Reads one VERTEX or ATTRIB that belongs to this entity, if one comes next.</summary>
        internal virtual bool ReadChild(DxfReader r) => false;

        /// <summary>An empty entity for a DXF type name, or null for a kind this library does not read.</summary>
        internal static DxfEntity Create(string type)
        {
            switch (type)
            {
                case "POINT": return new DxfModelPoint(default);
                case "LINE": return new DxfLine();
                case "CIRCLE": return new DxfCircle(default, 0);
                case "ARC": return new DxfArc(default, 0, 0, 0);
                case "ARCALIGNEDTEXT": return new DxfArcAlignedText();
                case "POLYLINE": return new DxfPolyline(new List<DxfVertex>());
                case "LWPOLYLINE": return new DxfLwPolyline();
                case "INSERT": return new DxfInsert();
                default: return null;
            }
        }
    }

    public class DxfModelPoint : DxfEntity
    {
        public DxfModelPoint(DxfPoint location)
        {
            Location = location;
        }

        public override DxfEntityType EntityType => DxfEntityType.ModelPoint;
        public DxfPoint Location { get; set; }

        internal override void Apply(int code, string value)
        {
            if (code == 10 || code == 20 || code == 30)
                Location = Location.With(code - 10, value);
        }

        internal override void Write(DxfWriter w)
        {
            w.Entity("POINT", "AcDbPoint");
            w.Point(10, Location);
        }
    }

    /// <summary>
    /// Only the two end points are kept; IxMilia.Dxf's DxfLine also carries thickness and extrusion
    /// direction, which this stub neither reads nor writes.
    /// </summary>
    public class DxfLine : DxfEntity
    {
        public override DxfEntityType EntityType => DxfEntityType.Line;
        public DxfPoint P1 { get; set; }
        public DxfPoint P2 { get; set; }

        internal override void Apply(int code, string value)
        {
            switch (code)
            {
                case 10: case 20: case 30: P1 = P1.With(code - 10, value); break;
                case 11: case 21: case 31: P2 = P2.With(code - 11, value); break;
            }
        }

        internal override void Write(DxfWriter w)
        {
            w.Entity("LINE", "AcDbLine");
            w.Point(10, P1);
            w.Point(11, P2);
        }
    }

    public class DxfCircle : DxfEntity
    {
        public DxfCircle(DxfPoint center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        public override DxfEntityType EntityType => DxfEntityType.Circle;
        public DxfPoint Center { get; set; }
        public double Radius { get; set; }

        internal override void Apply(int code, string value)
        {
            switch (code)
            {
                case 10: case 20: case 30: Center = Center.With(code - 10, value); break;
                case 40: Radius = DxfReader.Double(value); break;
            }
        }

        internal override void Write(DxfWriter w)
        {
            w.Entity("CIRCLE", "AcDbCircle");
            w.Point(10, Center);
            w.Pair(40, Radius);
        }
    }

    /// <summary>An arc running counter-clockwise from StartAngle to EndAngle, in degrees.</summary>
    public class DxfArc : DxfCircle
    {
        public DxfArc(DxfPoint center, double radius, double startAngle, double endAngle)
            : base(center, radius)
        {
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public override DxfEntityType EntityType => DxfEntityType.Arc;
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        internal override void Apply(int code, string value)
        {
            switch (code)
            {
                case 50: StartAngle = DxfReader.Double(value); break;
                case 51: EndAngle = DxfReader.Double(value); break;
                default: base.Apply(code, value); break;
            }
        }

        internal override void Write(DxfWriter w)
        {
            w.Entity("ARC", "AcDbCircle");
            w.Point(10, Center);
            w.Pair(40, Radius);
            w.Sub("AcDbArc");
            w.Pair(50, StartAngle);
            w.Pair(51, EndAngle);
        }
    }

    /// <summary>Text set along an arc; only its arc (centre, radius, angles) is kept.</summary>
    public class DxfArcAlignedText : DxfEntity
    {
        public override DxfEntityType EntityType => DxfEntityType.ArcAlignedText;
        public DxfPoint CenterPoint { get; set; }
        public double ArcRadius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        internal override void Apply(int code, string value)
        {
            switch (code)
            {
                case 10: case 20: case 30: CenterPoint = CenterPoint.With(code - 10, value); break;
                case 40: ArcRadius = DxfReader.Double(value); break;
                case 50: StartAngle = DxfReader.Double(value); break;
                case 51: EndAngle = DxfReader.Double(value); break;
            }
        }

        internal override void Write(DxfWriter w)
        {
            w.Entity("ARCALIGNEDTEXT", "AcDbArcAlignedText");
            w.Point(10, CenterPoint);
            w.Pair(40, ArcRadius);
            w.Pair(50, StartAngle);
            w.Pair(51, EndAngle);
        }
    }

    /// <summary>
    /// Here a vertex is a plain class holding only location and bulge, while in IxMilia.Dxf
    /// DxfVertex is itself an entity with many more properties.
    /// </summary>
    public class DxfVertex
    {
        public DxfVertex(DxfPoint location)
        {
            Location = location;
        }

        public DxfPoint Location { get; set; }

        /// <summary>Tangent of a quarter of the included angle of the arc to the next vertex; 0 for a straight segment.</summary>
        public double Bulge { get; set; }

        internal void Apply(int code, string value)
        {
            switch (code)
            {
                case 10: case 20: case 30: Location = Location.With(code - 10, value); break;
                case 42: Bulge = DxfReader.Double(value); break;
            }
        }
    }

    /// <summary>A POLYLINE: its VERTEX entities follow it, closed by SEQEND.</summary>
    public class DxfPolyline : DxfEntity
    {
        public DxfPolyline(List<DxfVertex> vertices)
        {
            Vertices = vertices;
        }

        public override DxfEntityType EntityType => DxfEntityType.Polyline;
        public List<DxfVertex> Vertices { get; }
        public DxfPoint Location { get; set; }

        /// <summary>Group code 70: 1 closed, 8 3D polyline, 128 linetype continuous around the vertices, ...</summary>
        public int Flags { get; set; }

        public bool IsClosed
        {
            get => (Flags & 1) != 0;
            set => Flags = value ? Flags | 1 : Flags & ~1;
        }

        internal override void Apply(int code, string value)
        {
            switch (code)
            {
                case 10: case 20: case 30: Location = Location.With(code - 10, value); break;
                case 70: Flags = DxfReader.Int(value); break;
            }
        }

        internal override bool ReadChild(DxfReader r)
        {
            if (!r.Is(0, "VERTEX"))
                return false;
            var vertex = new DxfVertex(default);
            r.ReadObject(vertex.Apply);
            Vertices.Add(vertex);
            return true;
        }

        internal override void Write(DxfWriter w)
        {
            bool is3D = (Flags & 8) != 0;
            w.Entity("POLYLINE", is3D ? "AcDb3dPolyline" : "AcDb2dPolyline");
            w.Pair(66, 1);
            w.Point(10, Location);
            w.Pair(70, Flags);
            foreach (var vertex in Vertices)
            {
                w.Entity("VERTEX", "AcDbVertex");
                w.Sub(is3D ? "AcDb3dPolylineVertex" : "AcDb2dVertex");
                w.Point(10, vertex.Location);
                if (vertex.Bulge != 0)
                    w.Pair(42, vertex.Bulge);
                w.Pair(70, is3D ? 32 : 0);
            }
            w.Entity("SEQEND");
        }
    }

    public class DxfLwPolylineVertex
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Bulge { get; set; }
    }

    /// <summary>A LWPOLYLINE: 2D vertices held in the entity's own pairs (10, 20, 42 per vertex).</summary>
    public class DxfLwPolyline : DxfEntity
    {
        public override DxfEntityType EntityType => DxfEntityType.LwPolyline;
        public List<DxfLwPolylineVertex> Vertices { get; } = new List<DxfLwPolylineVertex>();
        public bool IsClosed { get; set; }

        internal override void Apply(int code, string value)
        {
            switch (code)
            {
                case 10: Vertices.Add(new DxfLwPolylineVertex { X = DxfReader.Double(value) }); break;
                case 20: if (Vertices.Count > 0) Vertices[Vertices.Count - 1].Y = DxfReader.Double(value); break;
                case 42: if (Vertices.Count > 0) Vertices[Vertices.Count - 1].Bulge = DxfReader.Double(value); break;
                case 70: IsClosed = (DxfReader.Int(value) & 1) != 0; break;
            }
        }

        internal override void Write(DxfWriter w)
        {
            w.Entity("LWPOLYLINE", "AcDbPolyline");
            w.Pair(90, Vertices.Count);
            w.Pair(70, IsClosed ? 1 : 0);
            foreach (var vertex in Vertices)
            {
                w.Pair(10, vertex.X);
                w.Pair(20, vertex.Y);
                if (vertex.Bulge != 0)
                    w.Pair(42, vertex.Bulge);
            }
        }
    }

    /// <summary>An ATTRIB: a tagged text value of an INSERT.</summary>
    public class DxfAttribute
    {
        public string AttributeTag { get; set; }
        public string Value { get; set; }
        public DxfPoint Location { get; set; }
        public double TextHeight { get; set; }

        internal void Apply(int code, string value)
        {
            switch (code)
            {
                case 1: Value = value; break;
                case 2: AttributeTag = value; break;
                case 10: case 20: case 30: Location = Location.With(code - 10, value); break;
                case 40: TextHeight = DxfReader.Double(value); break;
            }
        }
    }

    /// <summary>An INSERT of a block; with HasAttributes its ATTRIB entities follow it, closed by SEQEND.</summary>
    public class DxfInsert : DxfEntity
    {
        public override DxfEntityType EntityType => DxfEntityType.Insert;
        public string Name { get; set; }
        public DxfPoint Location { get; set; }
        public double XScaleFactor { get; set; } = 1.0;
        public double YScaleFactor { get; set; } = 1.0;
        public double ZScaleFactor { get; set; } = 1.0;

        /// <summary>Degrees, counter-clockwise.</summary>
        public double Rotation { get; set; }

        public bool HasAttributes { get; set; }
        public List<DxfAttribute> Attributes { get; } = new List<DxfAttribute>();

        internal override void Apply(int code, string value)
        {
            switch (code)
            {
                case 2: Name = value; break;
                case 10: case 20: case 30: Location = Location.With(code - 10, value); break;
                case 41: XScaleFactor = DxfReader.Double(value); break;
                case 42: YScaleFactor = DxfReader.Double(value); break;
                case 43: ZScaleFactor = DxfReader.Double(value); break;
                case 50: Rotation = DxfReader.Double(value); break;
                case 66: HasAttributes = DxfReader.Int(value) != 0; break;
            }
        }

        internal override bool ReadChild(DxfReader r)
        {
            if (!r.Is(0, "ATTRIB"))
                return false;
            var attribute = new DxfAttribute();
            r.ReadObject(attribute.Apply);
            Attributes.Add(attribute);
            return true;
        }

        internal override void Write(DxfWriter w)
        {
            w.Entity("INSERT", "AcDbBlockReference");
            if (HasAttributes)
                w.Pair(66, 1);
            w.Pair(2, Name);
            w.Point(10, Location);
            w.Pair(41, XScaleFactor);
            w.Pair(42, YScaleFactor);
            w.Pair(43, ZScaleFactor);
            w.Pair(50, Rotation);
            if (!HasAttributes)
                return;
            foreach (var attribute in Attributes)
            {
                w.Entity("ATTRIB", "AcDbText");
                w.Point(10, attribute.Location);
                w.Pair(40, attribute.TextHeight);
                w.Pair(1, attribute.Value);
                w.Sub("AcDbAttribute");
                w.Pair(2, attribute.AttributeTag);
                w.Pair(70, 0);
            }
            w.Entity("SEQEND");
        }
    }
}
