/*
 * Runs the app's PlatBase service host end to end in xUnit tests. Each test gets a fresh temporary
 * HOME with a Documents folder, and the host is started from the App.Services assembly. When a
 * test calls Start again partway through, it acts as an app restart, so anything asserted
 * afterwards must have been read back from the files in that temporary folder. Dispose resets the
 * host, restores HOME and deletes the folder. The tests run in one non-parallel collection because
 * both the host and HOME belong to the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using App.Services.ImportExport;
using App.Services.Interface;
using App.Services.Poco;
using Brimeto.Ems;
using Brimeto.Ems.Bsi.Data;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Io.RoadXML;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using Xunit;

namespace Tests
{
    // PlatBase is one static host per process: this collection runs alone, after the others.
    [CollectionDefinition("PlatBase", DisableParallelization = true)]
    public class PlatBaseCollection
    {
    }

    [Collection("PlatBase")]
    public abstract class PlatBaseTestBase : IDisposable
    {
        /// <summary>
        /// The HOME value before the test, which Dispose puts back so that later tests in the
        /// process see the real value again.
        /// </summary>
        private readonly string home = Environment.GetEnvironmentVariable("HOME");
        /// <summary>
        /// A new GUID for each test instance, so tests never share a data folder; the "N" format
        /// leaves out the hyphens.
        /// </summary>
        protected readonly string folder = Path.Combine(Path.GetTempPath(), "platbase-" + Guid.NewGuid().ToString("N"));

        // Start-up as SplashScreenActivity.InitPlateau does it, with the data folder in a temporary
        // folder: SpecialFolder.Personal is HOME/Documents here, and empty (the working folder)
        // when that folder is missing.
        protected PlatBaseTestBase()
        {
            Directory.CreateDirectory(Path.Combine(folder, "Documents"));
            // This must happen before Start, because the host resolves its data folder from HOME
            // while it starts; in the other order the data would land in the real home folder.
            Environment.SetEnvironmentVariable("HOME", folder);
            Start();
        }

        public virtual void Dispose()
        {
            // The order is: stop the host, restore HOME, then recursively delete the temporary
            // folder and everything the host wrote there.
            PlatBase.Reset();
            Environment.SetEnvironmentVariable("HOME", home);
            Directory.Delete(folder, true);
        }

        // As SplashScreenActivity.InitPlateau composes the services.
        protected static void Start()
        {
            // Reset comes first so that a second call, used inside a test to simulate a restart,
            // throws away the running host and builds a new one from disk.
            PlatBase.Reset();
            PlatBase.StartWithAssemblies(new[] { "App.Services" });
        }
    }

    /// <summary>
    /// xUnit creates a new instance for every test, so the base constructor gives each test its own
    /// folder and a freshly started host.
    /// </summary>
    public class AppServicesTests : PlatBaseTestBase
    {

        [Fact]
        public void InitPlateau_ComposesTheServicesOfAppServices()
        {
            // Every interface must resolve to a non-null service, which shows that composition
            // from App.Services registered all of them.
            Assert.All(new object[]
            {
                PlatBase.GetService<IJobService>(), PlatBase.GetService<ISystemSettingService>(),
                PlatBase.GetService<ICoordSysService>(), PlatBase.GetService<IAtomSurveyService>(),
                PlatBase.GetService<IStakeoutService>(), PlatBase.GetService<IDataService>(),
                PlatBase.GetService<IPositioningService>(), PlatBase.GetService<IImportExportService>(),
                PlatBase.GetService<ICalculationService>(), PlatBase.GetService<IAtomCogoService>(),
                PlatBase.GetService<IUnitService>(), PlatBase.GetService<IInstrumentService>(),
                PlatBase.GetService<IReceiverService>(), PlatBase.GetService<ITotalStationService>(),
                PlatBase.GetService<IAntennaService>(), PlatBase.GetService<IUpdateService>(),
                PlatBase.GetService<IAgreementService>(), PlatBase.GetService<IUtilService>(),
                PlatBase.GetService<IRoadService>(), PlatBase.GetService<ITargetService>(),
                PlatBase.GetService<IOpticalAlgorithmService>(), PlatBase.GetService<IDataEnvironmentService>(),
                PlatBase.GetService<ICommunicateService>(),
            }, Assert.NotNull);

            var calculation = PlatBase.GetService<ICalculationService>();
            var unit = PlatBase.GetService<IUnitService>();

            // The composed service does its work: a pure shift of 10 m north, 5 m east.
            var pairs = new List<Tuple<PointPoco, PointPoco>>
            {
                Tuple.Create(new PointPoco { North = 100, East = 200 }, new PointPoco { North = 110, East = 205 }),
                Tuple.Create(new PointPoco { North = 300, East = 200 }, new PointPoco { North = 310, East = 205 }),
            };
            // Both pairs move by the same +10 north and +5 east, so a valid plane transformation
            // exists and the call must report success.
            Assert.True(calculation.CalculatePlaneTrans(pairs, out var adjustment, out var param4));
            Assert.NotNull(adjustment);
            // 12 + 30/60 + 45/3600 = 12 + 0.5 + 0.0125 = 12.5125, compared to 9 decimal places.
            Assert.Equal(12.5125, unit.ToDegree("12 30 45"), 9);
        }

        [Fact]
        public void JobWithCoordinateSystem_IsStoredAndReopenedAfterARestart()
        {
            var coordSys = PlatBase.GetService<ICoordSysService>();
            // The app asks for the last job at start, which makes the entry that opening updates.
            Assert.Equal("", PlatBase.GetService<IJobService>().GetJobLastOpened().Name ?? "");
            var created = PlatBase.GetService<IJobService>().Create(new JobPoco { Name = "J1", CoordSys = new CoordSysPoco("UTM", "33 North", coordSys) });
            Assert.Equal(ReturnCode.New_Configuration_Created, created.Status);
            // A fresh CoordSysPoco for the same system and zone gets a non-zero Id, so the
            // coordinate system is known to the service after the job is created.
            Assert.NotEqual(0, new CoordSysPoco("UTM", "33 North", coordSys).Id);
            // A second job of the same name is refused.
            Assert.NotEqual(ReturnCode.New_Configuration_Created, PlatBase.GetService<IJobService>().Create(new JobPoco { Name = "J1" }).Status);

            // Restart: everything asserted below must come from what was stored before it.
            Start();
            var jobs = PlatBase.GetService<IJobService>();
            Assert.Equal("J1", jobs.GetJobLastOpened().Name);
            var job = jobs.Open(new NamePoco { Name = "J1" });
            Assert.Equal(("UTM", "33 North"), (job.CoordSys.SystemName, job.CoordSys.ZoneName));
            // The reopened job's coordinate system must keep the same Id that a newly built UTM 33
            // North object resolves to.
            Assert.Equal(new CoordSysPoco("UTM", "33 North", PlatBase.GetService<ICoordSysService>()).Id, job.CoordSys.Id);
            Assert.Equal("J1", jobs.GetActiveJob().Name);
        }

        [Fact]
        public void PointsExportedToDxf_ImportBackWithTheirNamesCodesAndCoordinates()
        {
            var data = PlatBase.GetService<IDataService>();
            var importExport = PlatBase.GetService<IImportExportService>();
            var crs = PlatBase.GetService<ICoordSysService>().GetCoordSys("UTM", "33 North");
            var layer = data.CreateDataSet("points", 0, DataSetType.Vector);
            var points = new List<PointPoco>
            {
                new PointPoco { Name = "P1", Code = "TREE", North = 5500000.25, East = 400000.5, Elevation = 12.5, DataSetId = layer.Id, CoordinateType = CoordinateType.Grid },
                new PointPoco { Name = "P2", Code = "", North = 5500010, East = 400020.75, Elevation = 13, DataSetId = layer.Id, CoordinateType = CoordinateType.Grid },
            };
            // Both points are saved as grid coordinates in the same source and target system, so
            // their values are stored unchanged.
            Assert.True(data.SavePoints(points, crs, crs, true).Status.IsSuccess());

            string path = Path.Combine(folder, "points.dxf");
            var exported = importExport.ExportToAsync(path, new[] { layer.Id }, 0, crs, new DxfExporter(ImportExportDxfVersion.R2000) { ExportPointsAsBlocks = true }, CancellationToken.None, DistanceType.Meter, FeatureFlag.All).Result;
            // Both points must be exported, written as blocks in an R2000 DXF.
            Assert.Equal((ReturnCode.Ok_Created, 2), (exported.OpResult, exported.CorrectCount));

            var back = data.CreateDataSet("back", 0, DataSetType.Vector);
            // The import goes into a second, empty data set so the points read back cannot be the
            // original rows.
            var imported = importExport.ImportFromAsync(path, back, crs.Id, false, false, new DxfImporter(), CancellationToken.None, DistanceType.Meter, AngleType.Decimal).Result;
            Assert.Equal((ReturnCode.Ok_Created, 2, 0), (imported.OpResult, imported.CorrectCount, imported.ErrorCount));
            // Sorting by name makes the index match the points list: P1 first, then P2.
            var read = data.ListPointsOfDataLayer(back.Id, false, crs).OrderBy(p => p.Name).ToList();
            Assert.Equal(new[] { "P1", "P2" }, read.Select(p => p.Name));
            Assert.Equal("TREE", read[0].Code);
            for (int i = 0; i < 2; i++)
            {
                // Six decimals is enough to show that fractions such as 5500000.25 and 400020.75
                // survive the round trip.
                Assert.Equal(points[i].North, read[i].North, 6);
                Assert.Equal(points[i].East, read[i].East, 6);
                Assert.Equal(points[i].Elevation, read[i].Elevation, 6);
            }
        }

        [Fact]
        public void CogoPoints_ByTurnedAngleAndByTwoDistances()
        {
            var cogo = PlatBase.GetService<IAtomCogoService>();
            var start = new GeometryPointPoco { North = 100, East = 200, Elevation = 10 };
            // Backsight due north, turned 90 degrees clockwise: 30 m east, 2 m up.
            var p = cogo.CalcPoint(start, new GeometryPointPoco { North = 150, East = 200 }, 30, 2, 90);
            // Rounding to 9 decimals removes floating-point noise from the trigonometry; the
            // elevation 10 + 2 = 12 is compared as it is.
            Assert.Equal((100.0, 230.0, 12.0), (Math.Round(p.North, 9), Math.Round(p.East, 9), p.Elevation));

            // Circles of 5 m around points 8 m apart meet 4 m along and 3 m to each side.
            Assert.True(cogo.CalcPoint(start, 5, new GeometryPointPoco { North = 100, East = 208 }, 5, out var a, out var b));
            // The centres are 8 m apart along east, so the circles meet 4 m along; sqrt(25 − 16) =
            // 3 m to each side gives north 97 and 103 at east 204. Sorting the pairs removes any
            // dependence on the order of a and b.
            Assert.Equal(new[] { (97.0, 204.0), (103.0, 204.0) }, new[] { a, b }.Select(q => (Math.Round(q.North, 9), Math.Round(q.East, 9))).OrderBy(q => q));
            // Touching circles give one point; circles apart give none.
            Assert.True(cogo.CalcPoint(start, 4, new GeometryPointPoco { North = 100, East = 208 }, 4, out a, out b));
            Assert.Null(b);
            // Radii 3 + 3 = 6 is less than 8, so there is no intersection and the call returns
            // false.
            Assert.False(cogo.CalcPoint(start, 3, new GeometryPointPoco { North = 100, East = 208 }, 3, out a, out b));
        }

        [Fact]
        public void SettingsAreRowsOfTheConfigTable_UnderTheEntityColumnNames()
        {
            var config = PlatBase.GetManager<IConfigureManager>();
            Assert.True(config.Add("Units", "metre").IsSuccess());
            Assert.True(config.Update("Units", "foot").IsSuccess());
            // Updating a name that was never added is not an upsert: it returns NotFound.
            Assert.Equal(ReturnCode.Error_Logic_NotFound, config.Update("Missing", "x"));

            var crud = PlatBase.GetDenpendency<ICrudProviderFactory>().GetOrCreate(CrudProviderType.SQLite);
            // The raw SQLite query shows the manager's update reached the Entity_Config table
            // itself.
            Assert.Equal("foot", crud.ExecuteScalar<string>("select Value from Entity_Config where Name = ?", "Units"));
            // Sorting the column names makes the check independent of the order of the table's
            // columns.
            Assert.Equal(new[] { "CreateTime", "Name", "ReadOnly", "UpdateTime", "Value" },
                crud.ExecuteScalar<string>("select group_concat(name) from pragma_table_info('Entity_Config')").Split(',').OrderBy(n => n));
            Assert.Equal(1, crud.ExecuteScalar<int>("select count(*) from sqlite_master where type = 'table' and name = 'Entity_Feature'"));

            // After the restart the value must be read back from the database file, not from
            // memory.
            Start();
            Assert.True(PlatBase.GetManager<IConfigureManager>().TryGetValue("Units", out string value).IsSuccess());
            Assert.Equal("foot", value);
        }
    }
}
