using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using App.Services.ImportExport;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using Xunit;

namespace Tests
{
    public class ImportExportJobsTests : JobsTestBase
    {
        private static readonly (string Name, string Code, double North, double East, double Elevation)[] Points =
        {
            ("P1", "TREE", 5790000.25, 450000.5, 12.5),
            ("P2", "POLE", 5790010.0, 450020.75, 13.0),
        };

        // Points keyed into the job's first data set (grid values in the job's system).
        private static void SavePoints(JobPoco job)
        {
            var crs = S<ICoordSysService>().GetCoordSys(job.CoordSys.SystemName, job.CoordSys.ZoneName);
            var points = Points.Select(p => new PointPoco
            {
                Name = p.Name, Code = p.Code, North = p.North, East = p.East, Elevation = p.Elevation,
                DataSetId = job.DataSetList[0], CoordinateType = CoordinateType.Grid,
            }).ToList();
            Assert.True(S<IDataService>().SavePoints(points, crs, S<ICoordSysService>().DefaultCrs, true).Status.IsSuccess());
        }

        // The records of the job, as ExportJxlActivity and ExportFileActivity gather them.
        private static DataEnvironment Environment(JobPoco job)
        {
            var environment = S<IDataEnvironmentService>();
            return new DataEnvironment
            {
                ReferenceStations = environment.ListReferenceStation(job), ReceiverRecords = environment.ListReceiverRecords(),
                AntennaRecords = environment.ListAntennaRecords(job), BaseAntennaRecords = environment.ListBaseAntennaRecords(job),
                TotalStationRecords = environment.ListTotalStationRecords(), StationRecords = environment.ListStationRecords(job),
                TargetRecords = environment.ListTargetRecords(job),
            };
        }

        private static void AssertPoints(List<PointPoco> read)
        {
            Assert.Equal(Points.Select(p => (p.Name, p.Code)), read.OrderBy(p => p.Name).Select(p => (p.Name, p.Code)));
            foreach (var (p, q) in Points.Zip(read.OrderBy(p => p.Name)))
            {
                Assert.Equal(p.North, q.North, 4);
                Assert.Equal(p.East, q.East, 4);
                Assert.Equal(p.Elevation, q.Elevation, 4);
            }
        }

        // ImportPointActivity, template "name, code, N/E/Elev" from a CSV file (header line
        // skipped), into a new data set of the job's system, then attached to the job.
        [Fact]
        public void PointsImportedFromCsv_AreListedWithTheJob()
        {
            var job = NewJob("Imp", "UTM", "33 North");
            string path = Path.Combine(folder, "points.csv");
            File.WriteAllLines(path, new[] { "Name,Code,North,East,Elevation" }
                .Concat(Points.Select(p => string.Join(",", p.Name, p.Code, p.North.ToString(CultureInfo.InvariantCulture),
                    p.East.ToString(CultureInfo.InvariantCulture), p.Elevation.ToString(CultureInfo.InvariantCulture)))));

            int srid = job.CoordSys.GetId(S<ICoordSysService>());
            var layer = S<IDataService>().CreateDataSet($"{job.Name}{ConfigTags.ConfigSeparator}{FeatureSourceType.Imported.Name()}_1", srid, DataSetType.Vector); // the screen asks for StandardPoint, not declared
            var importer = new CustomTextPointImporter(ItemParserFactory.Instance.GnssImportParserNameCodeNee.ToList(), ",", true);
            var result = S<IImportExportService>().ImportFromAsync(path, layer, srid, false, false, importer, CancellationToken.None,
                DistanceType.Meter, AngleType.DD).Result;
            Assert.Equal((true, 2, 0), (result.OpResult.IsSuccess(), result.CorrectCount, result.ErrorCount));
            job.DataSetList.Add(layer.Id);
            Assert.True(S<IJobService>().Save(job).Status.IsSuccess());

            var read = S<IDataService>().ListPointsOfJob(S<IJobService>().GetActiveJob(), false, S<ICoordSysService>().DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 100);
            AssertPoints(read);
        }

        // The point import's faults: a line with a column too few, a north that is no number and a blank
        // line are each counted as errors under their line (header not counted), and skipped.
        [Fact]
        public void PointImport_MalformedLinesAreCountedAndSkipped()
        {
            var job = NewJob("Bad", "UTM", "33 North");
            string path = Path.Combine(folder, "bad.csv");
            File.WriteAllLines(path, new[] { "Name,Code,North,East,Elevation", "P1,TREE,450000.5,12.5", "P2,POLE,north,450020.75,13", "", "P3,,5790010,450020.75,13" });
            int srid = job.CoordSys.GetId(S<ICoordSysService>());
            var layer = S<IDataService>().CreateDataSet("Bad:Imported_1", srid, DataSetType.Vector);
            var importer = new CustomTextPointImporter(ItemParserFactory.Instance.GnssImportParserNameCodeNee.ToList(), ",", true);
            var result = S<IImportExportService>().ImportFromAsync(path, layer, srid, false, false, importer, CancellationToken.None, DistanceType.Meter, AngleType.DD).Result;

            Assert.Equal((1, 3), (result.CorrectCount, result.ErrorCount));
            Assert.Equal(new[] { 0, 1, 2 }, importer.ErrorsInfo.Select(e => e.Line));
            Assert.Equal("P3", S<IDataService>().ListPointsOfDataLayer(layer.Id, false, S<ICoordSysService>().DefaultCrs).Single().Name);
        }

        // The JobXML import, with the export (ExportJxlActivity): a job written to JobXML is
        // read back by ImportJxlActivity as a new job with its own system and data sets.
        [Fact]
        public void JobExportedToJobXml_ImportsAsANewJobWithItsSystemAndPoints()
        {
            var job = NewJob("Jxl", "UTM", "33 North");
            SavePoints(job);
            var coordSys = S<ICoordSysService>();
            var info = new JxlExportInfo
            {
                JobName = job.Name, ProductName = "App", ProductVersion = "1.0", TimeZoneName = "UTC", TimeZoneHoursToUTC = 0,
                crsId = job.CoordSys.GetId(coordSys), crsDefaultId = coordSys.DefaultCrs.Id, DatasetIds = job.DataSetList.ToArray(),
                CoordinateSystemType = CoordinateSystemType.ScaleOnly, // the screen's LatLong is not declared RtdFileName = string.Empty,
            };
            string path = Path.Combine(folder, "Jxl.jxl");
            Assert.True(S<IImportExportService>().ExportJobXMLAsync(path, info, Environment(job)).Result.IsSuccess());

            var crs = S<IImportExportService>().ImportJobXMLCrsAsync(path).Result;
            Assert.True(crs.CanShowOrEdit && crs.CanTransform);
            crs.Name = "Copy_Crs";
            Assert.True(coordSys.SaveCoordSys(crs).IsSuccess());
            var result = S<IImportExportService>().ImportJobXMLDataAsync(path, crs, coordSys.DefaultCrs, "Copy:Raw_1").Result;
            Assert.True(result.isSuccess);
            var copy = new JobPoco { Name = "Copy", UpdateTime = DateTime.UtcNow, CoordSys = new CoordSysPoco(crs.SystemName, crs.Name, coordSys) };
            copy.DataSetList.Add(result.dataSet.Id);
            Assert.True(S<IJobService>().Create(copy, true).Status.IsSuccess());

            Restart();
            copy = S<IJobService>().Open(new NamePoco { Name = "Copy" });
            Assert.Equal("Copy_Crs", copy.CoordSys.ZoneName);
            AssertPoints(S<IDataService>().ListPointsOfJob(copy, false, S<ICoordSysService>().DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 100));
        }

        // The JobXML import's fault: a file that is no JobXML gives no system, and the screen stops there.
        [Fact]
        public void JobXmlImport_OfAFileThatIsNoJobXml_GivesNoSystem()
        {
            string path = Path.Combine(folder, "notes.jxl");
            File.WriteAllText(path, "<Notes><Note>not a job</Note></Notes>");
            Assert.Null(S<IImportExportService>().ImportJobXMLCrsAsync(path).Result);
        }

        // ExportCoordinateSystemActivity writes a customised system to a file,
        // ImportCoordinateSystemActivity reads it and stores it under the name typed.
        [Fact]
        public void CoordinateSystemFile_ExportedAndImported_GivesTheSameProjection()
        {
            var coordSys = S<ICoordSysService>();
            var utm = coordSys.GetCoordSys("UTM", "33 North");
            Assert.NotNull(coordSys.CreateCoordSys("Site B", utm.Datum, utm.Geoid, utm.ShiftGrid, utm.Projection,
                HorizontalAdjustment.None, new VerticalAdjustment(3)));
            string path = Path.Combine(folder, "Site B.scs");
            Assert.True(S<IImportExportService>().ExportCrs(path, coordSys.GetBytesFromCrs(coordSys.GetCoordSys(coordSys.CustomizedSystem, "Site B"))).IsSuccess());
            Assert.True(new FileInfo(path).Length > 0);

            Assert.True(S<IImportExportService>().ImportCrs(path, out var bytes).IsSuccess());
            var imported = coordSys.GetCrsFromBytes(bytes);
            imported.Name = "Site C";
            Assert.True(coordSys.SaveCoordSys(imported).IsSuccess());

            Restart();
            var back = S<ICoordSysService>().GetCoordSys(S<ICoordSysService>().CustomizedSystem, "Site C");
            Assert.Equal(3, back.VertAdjustment.Constant);
            var llh = new[] { 52.25, 16.75, 120.0 };
            var expected = S<ICoordSysService>().Transform(S<ICoordSysService>().GetCoordSys("UTM", "33 North"), llh, CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.OrientatedNEE);
            var nee = S<ICoordSysService>().Transform(back, llh, CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.OrientatedNEE);
            Assert.Equal(expected[0], nee[0], 4);
            Assert.Equal(expected[1], nee[1], 4);
            Assert.Equal(expected[2] + 3, nee[2], 4);
        }

        // Exporting a system over a file that exists is refused, the file kept.
        [Fact]
        public void CoordinateSystemExport_OverAnExistingFile_IsRefusedAndKeepsTheFile()
        {
            var coordSys = S<ICoordSysService>();
            var utm = coordSys.GetCoordSys("UTM", "33 North");
            coordSys.CreateCoordSys("Site D", utm.Datum, utm.Geoid, utm.ShiftGrid, utm.Projection, HorizontalAdjustment.None, VerticalAdjustment.None);
            string path = Path.Combine(folder, "Site D.scs");
            File.WriteAllText(path, "kept");
            // ExportCoordinateSystemActivity shows its "file exists" message for this code only.
            Assert.Equal(ReturnCode.FileExists, S<IImportExportService>().ExportCrs(path, coordSys.GetBytesFromCrs(coordSys.GetCoordSys(coordSys.CustomizedSystem, "Site D"))));
            Assert.Equal("kept", File.ReadAllText(path));
        }

        // ImportDxfActivity reads a job without a coordinate system (grid scale) in the
        // default system, a customized one that its id must find again.
        [Fact]
        public void DxfImportedIntoTheDefaultSystem_HoldsItsPoints()
        {
            var job = NewJob("Dxf", "UTM", "33 North");
            SavePoints(job);
            var crs = S<ICoordSysService>().DefaultCrs;
            string path = Path.Combine(folder, "points.dxf");
            Assert.True(S<IImportExportService>().ExportToAsync(path, job.DataSetList.ToArray(), crs.Id, crs, new DxfExporter(ImportExportDxfVersion.R2000),
                CancellationToken.None, DistanceType.Meter, FeatureFlag.All).Result.OpResult.IsSuccess());
            var layer = S<IDataService>().CreateDataSet("Dxf:Imported_D1", crs.Id, default(DataSetType));
            var result = S<IImportExportService>().ImportFromAsync(path, layer, crs.Id, false, false, new DxfImporter(), CancellationToken.None, DistanceType.Meter, default(AngleType)).Result;
            Assert.Equal((true, 2), (result.OpResult.IsSuccess(), result.CorrectCount));
        }

        // DXF text of group codes and values.
        internal static string Dxf(params (int Code, string Value)[] pairs) => string.Concat(pairs.Select(p => $"{p.Code,3}\r\n{p.Value}\r\n"));

        // A DXF of WGS84 input imports its point, line and circle (each threw on the coordinate system that is
        // not looked up for such input).
        [Fact]
        public void DxfImportOfWgs84Input_ReadsItsEntities()
        {
            var crs = S<ICoordSysService>().GetCoordSys("UTM", "33 North");
            string path = Path.Combine(folder, "wgs84.dxf");
            File.WriteAllText(path, Dxf((0, "SECTION"), (2, "ENTITIES"), (0, "POINT"), (8, "0"), (10, "16.75"), (20, "52.25"), (30, "120"),
                (0, "LINE"), (8, "0"), (10, "16.75"), (20, "52.25"), (30, "0"), (11, "16.8"), (21, "52.3"), (31, "0"), (0, "CIRCLE"), (8, "0"), (10, "16.75"), (20, "52.25"), (30, "0"), (40, "0.001"), (0, "ENDSEC"), (0, "EOF")));
            var layer = S<IDataService>().CreateDataSet("Wgs:Imported_D1", crs.Id, default(DataSetType));
            var result = S<IImportExportService>().ImportFromAsync(path, layer, crs.Id, true, false, new DxfImporter(), CancellationToken.None, DistanceType.Meter, default(AngleType)).Result;
            Assert.Equal((true, 3, 0), (result.OpResult.IsSuccess(), result.CorrectCount, result.ErrorCount));
        }

        // A block inserted in a block is placed by both inserts: point (1,0) of INNER, inserted at (1,0) in OUTER,
        // which is inserted at E 450000 N 5790000 twice the size and turned 90 degrees, lands 4 m north of it (it
        // landed at (2,0), the outer insert dropped).
        [Fact]
        public void DxfBlockInsertedInABlock_IsPlacedByBothInserts()
        {
            var crs = S<ICoordSysService>().GetCoordSys("UTM", "33 North");
            string path = Path.Combine(folder, "nested.dxf");
            File.WriteAllText(path, Dxf((0, "SECTION"), (2, "BLOCKS"), (0, "BLOCK"), (2, "INNER"), (10, "0"), (20, "0"), (30, "0"),
                (0, "POINT"), (10, "1"), (20, "0"), (30, "0"), (0, "ENDBLK"), (0, "BLOCK"), (2, "OUTER"), (10, "0"), (20, "0"), (30, "0"),
                (0, "INSERT"), (2, "INNER"), (10, "1"), (20, "0"), (30, "0"), (0, "ENDBLK"), (0, "ENDSEC"), (0, "SECTION"), (2, "ENTITIES"),
                (0, "INSERT"), (2, "OUTER"), (10, "450000"), (20, "5790000"), (30, "0"), (41, "2"), (42, "2"), (43, "2"), (50, "90"), (0, "ENDSEC"), (0, "EOF")));
            var layer = S<IDataService>().CreateDataSet("Nest:Imported_D1", crs.Id, default(DataSetType));
            var result = S<IImportExportService>().ImportFromAsync(path, layer, crs.Id, false, false, new DxfImporter(), CancellationToken.None, DistanceType.Meter, default(AngleType)).Result;
            Assert.Equal((true, 1), (result.OpResult.IsSuccess(), result.CorrectCount));
            var point = S<IDataService>().ListPointsOfDataLayer(layer.Id, false, crs).Single();
            Assert.Equal((5790004.0, 450000.0), (Math.Round(point.North, 6), Math.Round(point.East, 6)));
        }

        // A block is scaled about its base point: point (11,0) of a block based at (10,0), inserted at E 450000 N 5790000
        // twice the size, lands 2 m east of it (it landed 12 m east, scaled about the origin).
        [Fact]
        public void DxfBlockInsertedScaled_IsScaledAboutItsBasePoint()
        {
            var crs = S<ICoordSysService>().GetCoordSys("UTM", "33 North");
            string path = Path.Combine(folder, "scaled.dxf");
            File.WriteAllText(path, Dxf((0, "SECTION"), (2, "BLOCKS"), (0, "BLOCK"), (2, "BLK"), (10, "10"), (20, "0"), (30, "0"),
                (0, "POINT"), (10, "11"), (20, "0"), (30, "0"), (0, "ENDBLK"), (0, "ENDSEC"), (0, "SECTION"), (2, "ENTITIES"),
                (0, "INSERT"), (2, "BLK"), (10, "450000"), (20, "5790000"), (30, "0"), (41, "2"), (42, "2"), (43, "2"), (0, "ENDSEC"), (0, "EOF")));
            var layer = S<IDataService>().CreateDataSet("Scaled:Imported_D1", crs.Id, default(DataSetType));
            var result = S<IImportExportService>().ImportFromAsync(path, layer, crs.Id, false, false, new DxfImporter(), CancellationToken.None, DistanceType.Meter, default(AngleType)).Result;
            Assert.Equal((true, 1), (result.OpResult.IsSuccess(), result.CorrectCount));
            var point = S<IDataService>().ListPointsOfDataLayer(layer.Id, false, crs).Single();
            Assert.Equal((5790000.0, 450002.0), (Math.Round(point.North, 6), Math.Round(point.East, 6)));
        }

        // A file whose extension is written in capitals is of its type (it threw NotSupportedException).
        [Fact]
        public void DataFileWithACapitalisedExtension_IsOfItsType()
        {
            var file = new DataFilePoco(Path.Combine(folder, "POINTS.CSV"));
            Assert.Equal((ImportExportData.Point_Csv, Path.Combine(folder, "POINTS.CSV")), (file.Datas, file.FullName));
        }

        // The point export's back end (ExportToAsync with the text exporter of the
        // "name, code, N/E/Elev" template), in US survey feet.
        [Fact]
        public void PointsExportedToText_AreWrittenOneALineInTheChosenUnit()
        {
            var job = NewJob("Exp", "UTM", "33 North");
            SavePoints(job);
            string path = Path.Combine(folder, "points.txt");
            var exporter = new CustomTextPointExporter(ItemParserFactory.Instance.GnssExportParserNameCodeNee, ",");
            var result = S<IImportExportService>().ExportToAsync(path, job.DataSetList.ToArray(), job.CoordSys.GetId(S<ICoordSysService>()),
                S<ICoordSysService>().DefaultCrs, exporter, CancellationToken.None, DistanceType.us_ft, FeatureFlag.All).Result;
            Assert.Equal((true, 2), (result.OpResult.IsSuccess(), result.CorrectCount));

            var lines = File.ReadAllLines(path).Select(l => l.Split(',')).OrderBy(f => f[0]).ToList();
            Assert.Equal(Points.Select(p => (p.Name, p.Code)), lines.Select(f => (f[0], f[1])));
            // One US survey foot is 1200/3937 m.
            foreach (var (p, f) in Points.Zip(lines))
            {
                Assert.Equal(p.North * 3937 / 1200, double.Parse(f[2], CultureInfo.InvariantCulture), 2);
                Assert.Equal(p.East * 3937 / 1200, double.Parse(f[3], CultureInfo.InvariantCulture), 2);
                Assert.Equal(p.Elevation * 3937 / 1200, double.Parse(f[4], CultureInfo.InvariantCulture), 2);
            }
        }

        // ExportPointcodeActivity writes the job's point codes joined by commas;
        // ExportFileActivity writes the job's points in the Tender 2020 format.
        [Fact]
        public void PointCodesAndTender2020_AreWrittenFromTheJob()
        {
            var job = NewJob("Ten", "UTM", "33 North");
            SavePoints(job);
            // DataPointCodesActivity reads the codes (made empty on first use) before it stores them.
            Assert.Empty(S<IJobService>().GetPointCodes(job));
            Assert.True(S<IJobService>().UpdatePointCodes(new List<PointCode> { new PointCode { Name = "TREE" }, new PointCode { Name = "POLE" } }, job).Status.IsSuccess());
            string codes = Path.Combine(folder, "codes.txt");
            Assert.True(S<IImportExportService>().ExportStringAsync(codes, string.Join(",", S<IJobService>().GetPointCodes(job).Select(c => c.Name))).Result.IsSuccess());
            Assert.Equal("TREE,POLE", File.ReadAllText(codes).Trim());

            string tender = Path.Combine(folder, "Ten.txt");
            var result = S<IImportExportService>().ExportForTender2020Async(tender, job.Name, Environment(job), job.DataSetList.ToArray(),
                job.CoordSys.GetId(S<ICoordSysService>()), S<ICoordSysService>().DefaultCrs, CancellationToken.None, DistanceType.Meter, FeatureFlag.All).Result;
            Assert.True(result.OpResult.IsSuccess(), result.OpResult + " " + result.CorrectCount);
            var lines = File.ReadAllLines(tender);
            Assert.StartsWith("Job Name :   Ten", lines[0]);
            Assert.Contains("ZoneName 33 North", lines);
            // A row a point: name, antenna height, then east, north and elevation as stored.
            Assert.StartsWith("P1\t 0\t450000.5\t5790000.25 12.5 ", lines.Single(l => l.StartsWith("P1\t")));
            Assert.EndsWith("POLE", lines.Single(l => l.StartsWith("P2\t")));
        }
    }
}
