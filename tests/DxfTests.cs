using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using App.Services.ImportExport;
using IxMilia.Dxf;
using IxMilia.Dxf.Blocks;
using IxMilia.Dxf.Entities;
using Xunit;

namespace Tests
{
    // DxfExporter and DxfImporter do not compile yet (they wait on the survey core 007), so this
    // round-trips through the DXF stand-in the entity kinds that DxfExporter writes, built as it builds them.
    public class DxfTests
    {
        [Theory]
        [InlineData(ImportExportDxfVersion.R12, "AC1009")]
        [InlineData(ImportExportDxfVersion.R2000, "AC1015")]
        public void SavedFileLoadsBackWithTheExportersEntities(ImportExportDxfVersion version, string acadVer)
        {
            var file = new DxfFile();
            file.Header.Version = (DxfAcadVersion)version;
            file.BlockRecords.Add(new DxfBlockRecord("POINTNAMEBLOCK"));
            var block = new DxfBlock { Name = "POINTNAMEBLOCK", Description = "", BasePoint = new DxfPoint(0, 0, 0) };
            block.Entities.Add(new DxfModelPoint(new DxfPoint(0, 0, 0)));
            file.Blocks.Add(block);
            var insert = new DxfInsert { Name = "POINTNAMEBLOCK", Location = new DxfPoint(200.5, 100.25, double.NaN), HasAttributes = true };
            insert.Attributes.Add(new DxfAttribute { AttributeTag = "Name", Value = "P1", Location = new DxfPoint(200.6, 100.25, 5), TextHeight = 0.25 });
            insert.Attributes.Add(new DxfAttribute { AttributeTag = "Code", Value = "TREE", Location = new DxfPoint(200.6, 99.875, 5), TextHeight = 0.25 });
            file.Entities.Add(insert);
            file.Entities.Add(new DxfModelPoint(new DxfPoint(1.5, 2.5, 3.5)));
            file.Entities.Add(new DxfLine { P1 = new DxfPoint(0, 0, 0), P2 = new DxfPoint(1, 1, 2) });
            var open = new DxfPolyline(new List<DxfVertex>()) { Location = new DxfPoint(0, 0, 7) };
            open.Flags ^= DXFPolylineFlag.kContinuouslyAroundVerticesOfPolyline;
            open.Vertices.Add(new DxfVertex(new DxfPoint(0, 0, 7)));
            open.Vertices.Add(new DxfVertex(new DxfPoint(3, 4, 7)));
            open.Vertices.Add(new DxfVertex(new DxfPoint(6, 0, 7)));
            file.Entities.Add(open);
            var closed = new DxfPolyline(new List<DxfVertex>());
            closed.Flags ^= DXFPolylineFlag.kClosed;
            closed.Vertices.Add(new DxfVertex(new DxfPoint(0, 0, 0)));
            closed.Vertices.Add(new DxfVertex(new DxfPoint(0, 5, 0)));
            file.Entities.Add(closed);
            file.Entities.Add(new DxfCircle(new DxfPoint(10, 10, 0), 3));
            file.Entities.Add(new DxfArc(new DxfPoint(20, 20, 0), 4, 10, 100));

            var stream = new MemoryStream();
            file.Save(stream, normalize: true);
            string text = Encoding.UTF8.GetString(stream.ToArray());
            Assert.Contains("$ACADVER\r\n  1\r\n" + acadVer + "\r\n", text);
            Assert.Equal(version > ImportExportDxfVersion.R12, text.Contains("BLOCK_RECORD"));
            Assert.EndsWith("  0\r\nEOF\r\n", text);

            stream.Position = 0;
            var loaded = DxfFile.Load(stream);
            Assert.Equal((DxfAcadVersion)version, loaded.Header.Version);
            Assert.Equal(version > ImportExportDxfVersion.R12 ? new[] { "POINTNAMEBLOCK" } : new string[0], loaded.BlockRecords.Select(r => r.Name));
            var loadedBlock = Assert.Single(loaded.Blocks);
            Assert.Equal("POINTNAMEBLOCK", loadedBlock.Name);
            Assert.Equal(DxfEntityType.ModelPoint, Assert.Single(loadedBlock.Entities).EntityType);
            Assert.Equal(new[] { DxfEntityType.Insert, DxfEntityType.ModelPoint, DxfEntityType.Line, DxfEntityType.Polyline, DxfEntityType.Polyline, DxfEntityType.Circle, DxfEntityType.Arc },
                loaded.Entities.Select(e => e.EntityType));

            var i = (DxfInsert)loaded.Entities[0];
            Assert.Equal(("POINTNAMEBLOCK", 200.5, 100.25, true, 1.0, 0.0), (i.Name, i.Location.X, i.Location.Y, double.IsNaN(i.Location.Z), i.XScaleFactor, i.Rotation));
            Assert.Equal(new[] { "Name=P1", "Code=TREE" }, i.Attributes.Select(a => a.AttributeTag + "=" + a.Value));
            Assert.Equal(99.875, i.Attributes[1].Location.Y);
            Assert.Equal(0.25, i.Attributes[1].TextHeight);
            var point = ((DxfModelPoint)loaded.Entities[1]).Location;
            Assert.Equal((1.5, 2.5, 3.5), (point.X, point.Y, point.Z));
            var line = (DxfLine)loaded.Entities[2];
            Assert.Equal((0.0, 1.0, 2.0), (line.P1.X, line.P2.Y, line.P2.Z));
            var p = (DxfPolyline)loaded.Entities[3];
            Assert.False(p.IsClosed);
            Assert.Equal(128, p.Flags);
            Assert.Equal(7, p.Location.Z);
            Assert.Equal(new[] { 0.0, 3, 6 }, p.Vertices.Select(v => v.Location.X));
            Assert.Equal(new[] { 0.0, 4, 0 }, p.Vertices.Select(v => v.Location.Y));
            var c = (DxfPolyline)loaded.Entities[4];
            Assert.True(c.IsClosed);
            Assert.Equal(2, c.Vertices.Count);
            var circle = (DxfCircle)loaded.Entities[5];
            Assert.Equal((10.0, 10.0, 3.0), (circle.Center.X, circle.Center.Y, circle.Radius));
            var arc = (DxfArc)loaded.Entities[6];
            Assert.Equal((20.0, 4.0, 10.0, 100.0), (arc.Center.X, arc.Radius, arc.StartAngle, arc.EndAngle));
        }
    }
}
