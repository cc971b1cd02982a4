/*
 * Writes two polyline features to a shapefile through the exporter, then reopens the file through
 * the host's shapefile manager and checks it. The check covers the header, the attribute table,
 * each feature's points and parts, and its attribute values. The host is started before export
 * because the exporter gets the manager from it. The host is reset and the temporary folder
 * deleted in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Lsl.ImporterExporter;
using Brimeto.Ems.Units;
using Base = Brimeto.Ems.Base;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shapefile export as the import/export job runs it: 007's ShapeFileExporter takes 008's shapefile
    /// manager from the host and writes SHP/SHX/DBF; the file is read back through the same manager.
    /// </summary>
    public class ShapeFileTests
    {
        /// <summary>
        /// Every coordinate is built as Grid, so the coordinates are written as given with no
        /// coordinate system.
        /// </summary>
        static Base.CoordinateZ C(double x, double y, double z)
        {
            return new Base.CoordinateZ(x, y, z, CoordinateType.Grid);
        }

        [Fact]
        public void ExportedLinesReadBackWithPartsAndAttributes()
        {
            // A new folder named with a GUID keeps runs from sharing files, and it is deleted
            // recursively at the end.
            var dir = Path.Combine(Path.GetTempPath(), "shp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, "lines.shp");
            // The host starts with no extra assemblies, and the manager resolved below comes from
            // it.
            PlatBase.StartWithAssemblies(new string[0]);
            try
            {
                using (var exporter = new ShapeFileExporter())
                {
                    // The null and 0 arguments write the file without a coordinate system.
                    Assert.True(exporter.WriteBegin(path, null, 0));
                    Assert.True(exporter.WriteNext(new LineString(C(100, 200, 1), C(110, 205, 2), C(120, 190, 3)),
                        new Dictionary<string, string> { { "Name", "Kerb" }, { "Code", "KB1" } }, DistanceType.Meter));
                    // The two parts have 2 and 3 points, so the feature reads back as 5 points
                    // with parts starting at indexes 0 and 2.
                    Assert.True(exporter.WriteNext(new MultiLineString(
                            new LineString(C(0, 0, 0), C(0, 10, 0)),
                            new LineString(C(5, 5, 0), C(6, 6, 0), C(7, 5, 0))),
                        new Dictionary<string, string> { { "Name", "Fence" }, { "Code", "" } }, DistanceType.Meter));
                    // Every feature of a file has the first one's type.
                    Assert.False(exporter.WriteNext(new Point(C(1, 2, 3)), new Dictionary<string, string> { { "Name", "P" }, { "Code", "X" } }, DistanceType.Meter));
                    // WriteEnd(true) completes the files before Dispose, and only then is the file
                    // opened for reading.
                    Assert.True(exporter.WriteEnd(true));
                }

                var shp = PlatBase.GetDenpendency<IShapeFileMgr>().CreateShapeFile();
                Assert.True(shp.Open(path));
                try
                {
                    Assert.Equal(ShapeType.PolyLineZ, shp.ShapeType);
                    Assert.Equal(2, shp.Count);
                    // The exporter writes coordinate Y as shapefile X, so X comes from the Y
                    // values 200, 205, 190, 0, 10, 5, 6 and 5, giving a minimum of 0 and a maximum
                    // of 205.
                    Assert.Equal(0, shp.BoundingBoxXMin);
                    Assert.Equal(205, shp.BoundingBoxXMax);
                    // Two fields come from the two attribute keys, Name and Code.
                    Assert.Equal(2, shp.DB.FieldCount);
                    Assert.Equal("Name", shp.DB.GetFieldName(0));
                    Assert.Equal(DBFFieldType.FTString, shp.DB.GetFieldType(1));

                    // The exporter writes coordinate Y as shapefile X and X as Y; without a
                    // coordinate system Z is the coordinate's own.
                    var first = (IShapePolyLineZ)shp.ReadObject(0);
                    Assert.Equal(new double[] { 200, 205, 190 }, first.X);
                    Assert.Equal(new double[] { 100, 110, 120 }, first.Y);
                    Assert.Equal(2, first.Z[1]);
                    Assert.Equal(1, first.NumParts);
                    Assert.Equal("Kerb", first.MetaData[0].Data);
                    Assert.Equal("KB1", first.MetaData[1].Data);

                    var second = (IShapePolyLineZ)shp.ReadObject(1);
                    Assert.Equal(5, second.NumPoints);
                    Assert.Equal(2, second.NumParts);
                    Assert.Equal(0, second.GetPart(0));
                    Assert.Equal(2, second.GetPart(1));
                    Assert.Equal(new double[] { 0, 10, 5, 6, 5 }, second.X);
                    Assert.Equal(new double[] { 0, 0, 5, 6, 7 }, second.Y);
                    Assert.Equal("Fence", second.MetaData[0].Data);
                    Assert.Equal("", second.MetaData[1].Data);
                    // The refused point was never written, so there is no third feature.
                    Assert.Null(shp.ReadObject(2));
                }
                finally
                {
                    shp.Close();
                }
            }
            finally
            {
                PlatBase.Reset();
                Directory.Delete(dir, true);
            }
        }
    }
}
