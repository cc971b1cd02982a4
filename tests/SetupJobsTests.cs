using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Calculation;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The services as SplashScreenActivity.InitPlateau composes them, over a plateau.db in a
    /// temporary HOME of each test.
    /// </summary>
    public abstract class JobsTestBase : PlatBaseTestBase
    {
        protected JobsTestBase()
        {
            S<IJobService>().GetJobLastOpened();
        }

        // MainActivity.Initialize then asks for the last job, which makes the entry opening updates.
        protected static void Restart()
        {
            Start();
            S<IJobService>().GetJobLastOpened();
        }

        // A restart as MainActivity.LoadJobLastOpened follows it: the last job is opened again.
        protected static JobPoco RestartWithLastJob()
        {
            Restart();
            return S<IJobService>().Open(S<IJobService>().GetJobLastOpened());
        }

        protected static T S<T>()
        {
            return PlatBase.GetService<T>();
        }

        /// <summary>
        /// A job as JobActivity creates it: its data sets in the job's system (named job:source,
        /// here one for each source the test's screen asks GetDatasetIdBySourceType for), then
        /// IJob.Create, which opens it.
        /// </summary>
        protected static JobPoco NewJob(string name, string system, string zone, params FeatureSourceType[] sources)
        {
            var coordSys = S<ICoordSysService>();
            var job = new JobPoco { Name = name, UpdateTime = DateTime.UtcNow, CoordSys = new CoordSysPoco(system, zone, coordSys) };
            int srid = job.CoordSys.GetId(coordSys);
            foreach (var source in sources.DefaultIfEmpty(FeatureSourceType.Measured))
                job.DataSetList.Add(S<IDataService>().CreateDataSet(name + ConfigTags.ConfigSeparator + source.Name(), srid, DataSetType.Vector).Id);
            Assert.True(S<IJobService>().Create(job).Status.IsSuccess());
            return S<IJobService>().GetActiveJob();
        }
    }

    public class SetupJobsTests : JobsTestBase
    {
        // The splash screen reads the agreement (a first start stores "not agreed"), the
        // agreement screen stores the acceptance for the build's version code.
        [Fact]
        public void Agreement_AcceptedForAVersion_HoldsForItAfterARestartButNotForANewerBuild()
        {
            var first = S<IAgreementService>().GetVersionCheck();
            Assert.False(first.Agreed);
            Assert.True(S<IAgreementService>().SetVersionCheck(new AgreementCheckPoco { Agreed = true, VersionNo = 12 }));

            Restart();
            var stored = S<IAgreementService>().GetVersionCheck();
            // SplashScreenActivity.CheckAgreement: VersionNo >= version code && Agreed.
            Assert.True(stored.VersionNo >= 12 && stored.Agreed);
            Assert.False(stored.VersionNo >= 13);
        }

        // JobActivity opened on a job loads its settings only when GetJobInfo reports success;
        // JobManageActivity then closes and deletes it.
        [Fact]
        public void Job_CreatedThenReopened_LoadsItsSettings_ClosesAndDeletes()
        {
            NewJob("J3", "UTM", "32 North");
            var opened = RestartWithLastJob();
            var info = S<IJobService>().GetJobInfo(opened);
            Assert.True(info.Status.IsSuccess());
            Assert.Equal(("J3", "32 North"), (info.Name, info.CoordSys.ZoneName));

            Assert.True(S<IJobService>().CloseActiveJob());
            Assert.Null(S<IJobService>().GetActiveJob());
            Assert.True(S<IJobService>().Delete(info));
            Assert.Empty(S<IJobService>().List());
        }

        // CoordSysActivity with its datum fragment (typed seven parameters are stored
        // reversed) and projection fragment (defaults of the type), then edit and delete from
        // ManageCoordSysActivity.
        [Fact]
        public void CustomCoordinateSystem_IsCreatedWithReversedParameters_UpdatedAndDeleted()
        {
            var coordSys = S<ICoordSysService>();
            var typed = new Param7(100, -50, 20, 2, (Radian)new Degree(0.001), (Radian)new Degree(-0.002), (Radian)new Degree(0.003));
            Assert.True(S<ICalculationService>().Reverse7Paras(typed, out var reversed));
            // Reversing the reversed set gives the typed one back; small angles just change sign.
            Assert.True(S<ICalculationService>().Reverse7Paras(reversed, out var twice));
            Assert.Equal(new[] { 100, -50, 20, 2.0 }, new[] { twice.DX, twice.DY, twice.DZ, twice.DK }.Select(v => Math.Round(v, 6)));
            Assert.Equal(-typed.EZ.Value, reversed.EZ.Value, 8);
            var datum = new Datum(string.Empty, coordSys.Wgs84Ellipsoid, DatumTransformationDirections.ToWgs84,
                reversed.DX, reversed.DY, reversed.DZ, reversed.EX, reversed.EY, reversed.EZ, reversed.DK);
            var descs = coordSys.GetParamDescsByType(ProjectionTypes.TransverseMercator);
            var projection = new Projection(ProjectionTypes.TransverseMercator, descs, coordSys.GetDefaultParamValue(descs));

            // The geoid and shift grid spinners left on "None".
            var geoid = coordSys.SupportedGeoids.First(g => g.Name == "None");
            var shiftGrid = coordSys.SupportedShiftGrids.First(g => g.Name == "None");
            Assert.NotNull(coordSys.CreateCoordSys("Site A", datum, geoid, shiftGrid, projection, HorizontalAdjustment.None, VerticalAdjustment.None));
            Restart();
            coordSys = S<ICoordSysService>();
            Assert.Contains("Site A", coordSys.GetZoneNamesOfSystem(coordSys.CustomizedSystem));
            var stored = coordSys.GetCoordSys(coordSys.CustomizedSystem, "Site A");
            // JobActivity on a job in this system: found by its id, it transforms.
            Assert.True(coordSys.CheckCrsCanTransform(stored.Id));
            Assert.Equal(DatumTransformationTypes.SevenParameter, stored.Datum.Type);
            // What the datum fragment shows again: the stored set, reversed when it is stored "to WGS 84".
            var d = stored.Datum;
            var shown = new Param7(d.TranslationX, d.TranslationY, d.TranslationZ, d.Scale, d.RotationX, d.RotationY, d.RotationZ);
            if (d.Direction == DatumTransformationDirections.ToWgs84)
                S<ICalculationService>().Reverse7Paras(shown, out shown);
            Assert.Equal(new[] { 100, -50, 20, 2.0 }, new[] { shown.DX, shown.DY, shown.DZ, shown.DK }.Select(v => Math.Round(v, 6)));
            Assert.Equal(typed.EY.Value, shown.EY.Value, 12);
            Assert.Equal(ProjectionTypes.TransverseMercator, stored.Projection.Type);

            var updated = coordSys.UpdateCoordSys("Site A", stored.Datum, stored.Geoid, stored.ShiftGrid, stored.Projection,
                HorizontalAdjustment.None, new VerticalAdjustment(1.5));
            Assert.NotNull(updated);
            Assert.Equal(1.5, coordSys.GetCoordSys(coordSys.CustomizedSystem, "Site A").VertAdjustment.Constant);

            Assert.True(coordSys.DeleteCoordSysByName("Site A").IsSuccess());
            Assert.DoesNotContain("Site A", coordSys.GetZoneNamesOfSystem(coordSys.CustomizedSystem));
        }

        // Editing a system that is not stored creates none.
        [Fact]
        public void CustomCoordinateSystem_UpdateOfAMissingName_CreatesNone()
        {
            var coordSys = S<ICoordSysService>();
            var utm = coordSys.GetCoordSys("UTM", "33 North");
            Assert.Null(coordSys.UpdateCoordSys("Nowhere", utm.Datum, utm.Geoid, utm.ShiftGrid, utm.Projection, HorizontalAdjustment.None, VerticalAdjustment.None));
            Assert.DoesNotContain("Nowhere", coordSys.GetZoneNamesOfSystem(coordSys.CustomizedSystem));
        }

        // The kinds the site calibration screens pass for WGS 84 positions and grid values.
        private const CoordinateTypes Llh = CoordinateTypes.ReferenceGlobalLLH, Nee = CoordinateTypes.OrientatedNEE;

        // Site calibration: point pairs of the job (measured WGS 84 positions, keyed-in local grid values),
        // SiteCalibrationPointPairActivity turns the positions into grid values and calibrates,
        // SiteCalibrationResultActivity stores a system with the adjustments and sets it on the job.
        [Fact]
        public void SiteCalibration_OfAShiftedLocalGrid_GivesASystemThatPutsTheControlPointsOnTheirValues()
        {
            var job = NewJob("Cal", "UTM", "33 North");
            var coordSys = S<ICoordSysService>();
            var utm = coordSys.GetCoordSys("UTM", "33 North");
            var positions = new[] { new[] { 52.25, 16.75, 120.0 }, new[] { 52.26, 16.76, 125.0 }, new[] { 52.255, 16.74, 118.0 } };
            // The local grid is the UTM grid 10 m north, 5 m west and 2 m higher.
            foreach (var llh in positions)
            {
                var grid = coordSys.Transform(utm, llh, Llh, Nee);
                job.PointPairList.Add(Tuple.Create(
                    new PointPoco { Latitude = llh[0], Longitude = llh[1], Height = llh[2], CoordinateType = CoordinateType.Geodetic },
                    new PointPoco { North = grid[0] + 10, East = grid[1] - 5, Elevation = grid[2] + 2, CoordinateType = CoordinateType.Grid }));
            }
            Assert.True(S<IJobService>().Save(job).Status.IsSuccess());

            job = S<IJobService>().GetActiveJob();
            var crs = coordSys.GetCoordSys(job.CoordSys.SystemName, job.CoordSys.ZoneName);
            var pairs = job.PointPairList.Select(pair =>
            {
                var nee = coordSys.Transform(crs, new[] { pair.Item1.Latitude, pair.Item1.Longitude, pair.Item1.Height }, Llh, Nee);
                return new CalibrationPointPair
                {
                    PointSource = new CalibrationPoint { Lat = pair.Item1.Latitude, Lon = pair.Item1.Longitude, Height = pair.Item1.Height, North = nee[0], East = nee[1], Elev = nee[2] },
                    PointTarget = new CalibrationPoint { North = pair.Item2.North, East = pair.Item2.East, Elev = pair.Item2.Elevation },
                    IsInUse = true,
                    ControlRange = ControlRange.HorizontalAndVerticalInclined,
                };
            }).ToList();
            var result = S<ICalculationService>().CalibratorCalculate(pairs);
            Assert.NotNull(result);
            Assert.Equal(1, result.Scale, 6);
            Assert.Equal(0, result.Rotation, 6);

            var calibrated = coordSys.CreateCoordSys("Cal site", crs.Datum, crs.Geoid, crs.ShiftGrid, crs.Projection,
                new HorizontalAdjustment(result.HorOriginNorth, result.HorOriginEast, result.TransNorth, result.TransEast, new Radian(result.Rotation), result.Scale),
                new VerticalAdjustment(result.VertOriginNorth, result.VertOriginEast, result.SlopeNorth, result.SlopeEast, result.ConstantAdjustment));
            job.CoordSys = new CoordSysPoco(calibrated.SystemName, calibrated.Name, coordSys, false);
            Assert.True(S<IJobService>().Save(job).Status.IsSuccess());

            Restart();
            job = S<IJobService>().Open(new NamePoco { Name = "Cal" });
            var site = S<ICoordSysService>().GetCoordSys(job.CoordSys.SystemName, job.CoordSys.ZoneName);
            for (int i = 0; i < positions.Length; i++)
            {
                var nee = S<ICoordSysService>().Transform(site, positions[i], Llh, Nee);
                Assert.Equal(job.PointPairList[i].Item2.North, nee[0], 3);
                Assert.Equal(job.PointPairList[i].Item2.East, nee[1], 3);
                Assert.Equal(job.PointPairList[i].Item2.Elevation, nee[2], 3);
            }
        }

        // SettingActivity opens the settings (defaults on a first start) and saves the
        // chosen units; LanguageActivity reads and then stores the language.
        [Fact]
        public void SettingsAndLanguage_ChosenOnTheirScreens_AreInForceAfterARestart()
        {
            var setting = S<ISystemSettingService>().Open();
            Assert.Equal(DistanceType.Meter, setting.Unit.Length);
            setting.Unit.Length = DistanceType.us_ft;
            setting.DecimalCount.Distance = 3;
            setting.Precision.HPrecision = 0.02;
            Assert.True(S<ISystemSettingService>().Save(setting).Status.IsSuccess());

            Assert.Equal(LanguageList.Auto, S<IUtilService>().GetLanguage().Language);
            Assert.True(S<IUtilService>().SetLanguage(new LanguagePoco { Language = LanguageList.French }));

            Restart();
            var stored = S<ISystemSettingService>().Open();
            Assert.Equal((DistanceType.us_ft, 3, 0.02), (stored.Unit.Length, stored.DecimalCount.Distance, stored.Precision.HPrecision));
            Assert.Equal(LanguageList.French, S<IUtilService>().GetLanguage().Language);
        }

        // Site calibration's duplicate check: SiteCalibrationActivity refuses a pair whose measured position
        // is a stored pair's, comparing latitude/longitude positions as earth-centred XYZ.
        [Fact]
        public void SiteCalibration_AMeasuredPositionTwice_IsSeenAsTheSamePoint()
        {
            App.Droid.Utils.PlateauService.coordSysService = S<ICoordSysService>();
            var screen = new App.Droid.Activities.SiteCalibrationActivity();
            var close = screen.GetType().GetMethod("IsPointClose", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            PointPoco At(double lat) => new PointPoco { Latitude = lat, Longitude = 16.75, Height = 120, CoordinateType = CoordinateType.LLH };
            Assert.True((bool)close.Invoke(screen, new object[] { At(52.25), At(52.25) }));
            Assert.False((bool)close.Invoke(screen, new object[] { At(52.25), At(52.2501) }));
        }
    }
}
