using System;
using System.Linq;
using Android.App;
using App.Droid.Utils;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon.Interfaces.Servo;
using Start;
using Xunit;

namespace Tests
{
    // StationSetupActivity's own screens on the mock total station, behind the TPSDK check as OnTheStartedApp starts.
    public partial class OpticalSurveyTests
    {
        // The known points as the job stores them (grid, in the measured data set).
        private static void SaveKnown(JobPoco job, params PointPoco[] points)
        {
            var coordSys = PlatBase.GetService<ICoordSysService>();
            var data = PlatBase.GetService<IDataService>();
            foreach (var known in points)
            {
                known.SourceType = FeatureSourceType.Measured;
                known.DataSetId = data.GetDatasetIdBySourceType(known.SourceType, job.DataSetList);
                known.CoordinateType = CoordinateType.Grid;
                Assert.True(data.SavePoint(known, coordSys.GetCoordSys("UTM", "33 North"), coordSys.DefaultCrs, true).Status.IsSuccess());
            }
        }

        // The job's points (the measured and the total station ones share its one points data set).
        private static System.Collections.Generic.List<PointPoco> StoredPoints(JobPoco job) => PlatBase.GetService<IDataService>().ListPointsOfDataLayer(
            PlatBase.GetService<IDataService>().GetDatasetIdBySourceType(FeatureSourceType.SurveyTotalStation, job.DataSetList), false, PlatBase.GetService<ICoordSysService>().GetCoordSys("UTM", "33 North"));

        // SurveyManageActivity's new station setup (not new: its add setup point).
        private static void OpenStationSetup(Activity main, bool isNew = true)
        {
            var open = new Android.Content.Intent(main, typeof(App.Droid.Activities.StationSetupActivity));
            open.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new StationSetupParam { isNew = isNew }));
            main.StartActivity(open);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StationSetupActivity, 5000), StartProgram.Describe());
        }

        // A known point picked from the list for the station (field 1) or the backsight (field 2).
        private static void Pick(int field, int row)
        {
            StartProgram.Run("tap DownList#" + field);
            StartProgram.Run("tap SelectFromList");
            StartProgram.Run("pick list_view_point_list " + row);
        }

        // The mock turned to a circle reading (degrees), level.
        private static void Aim(ITotalStationService survey, double ha)
        {
            var aim = new TurnToParameterAngle(0, Math.PI, 0, 2 * Math.PI) { Angles = new SphericalAngles(ha * Math.PI / 180, Math.PI / 2) };
            Assert.Equal(ReturnCode.Success, Done(survey.TurnToByParameterAsync(aim)));
        }

        // The station setup's measure on face 1 then face 2 (the mock turned over when the screen asks), until the
        // backsight list holds the given count.
        private static void MeasureBothFaces(ITotalStationService survey, int count)
        {
            StartProgram.Run("tap buttonStationSetupMeasure");
            Assert.True(AndroidHost.RunUntil(() => StartProgram.Describe().Contains("btnOK"), 5000), StartProgram.Describe());
            Assert.Equal(ReturnCode.Success, Done(survey.ChangeFaceAsync()));
            StartProgram.Run("tap btnOK");
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current.FindViewById<Android.Widget.ListView>(App.Droid.Resource.Id.lstViewStationSetupBacksights).Adapter.Count == count, 5000), StartProgram.Describe());
        }

        // A station on the known point ST1 with a backsight to BS1 north-west of it (azimuth 315), read at 20 degrees.
        // By hand the stored setup is on ST1, 1.5 m high, backsight BS1 at azimuth 315 read at 20 (orientation 295).
        [Fact]
        public void KnownPointSetup_OnItsScreens_StoresStationHeightAndOrientation() => OnTheStartedApp((main, jobs, job) =>
        {
            SaveKnown(job, new PointPoco { Name = "ST1", North = 5500000, East = 400000, Elevation = 100 },
                new PointPoco { Name = "BS1", North = 5500010, East = 399990, Elevation = 100 });
            OpenStationSetup(main);
            Pick(1, 0);
            Pick(2, 1);
            StartProgram.Run("type distanceEditTextStationSetupHeight 1.5m");
            var survey = PlatBase.GetService<ITotalStationService>();
            Aim(survey, 20);
            MeasureBothFaces(survey, 1);
            StartProgram.Run("tap action_bar_button_accept");
            Assert.True(AndroidHost.RunUntil(() => !(AndroidHost.Current is App.Droid.Activities.StationSetupActivity), 5000), StartProgram.Describe());
            var setup = jobs.GetStationSetup(jobs.GetActiveJob());
            Assert.Equal(StationSetupType.KnownPoint, setup.StationSetupType);
            Assert.Equal(("ST1", "BS1"), (setup.station.Name, setup.Backsight.BacksightPoint.Name));
            Assert.Equal(1.5, setup.InstrumentHeight, 6);
            Assert.Equal(315, setup.BacksightAzimuth, 6);
            Assert.Equal(20, setup.Backsight.BacksightPointMeasured.HA, 3);
        });

        // A resection from three known points the mock sights at its fixed distance d (the idle one, from a first
        // measurement): A, B and C at azimuths 0, 100 and 230 from R1 (5500000, 400000), read with the circle 25 degrees
        // behind (335, 75, 205). By hand R1 lies at (5500000, 400000), its elevation 100 less the instrument height 1.5
        // plus the target height 1.8 (the sights level), and the last backsight C at azimuth 230.
        [Fact]
        public void Resection_FromThreeKnownPointsOnItsScreens_GivesTheOccupiedPoint() => OnTheStartedApp((main, jobs, job) =>
        {
            var survey = PlatBase.GetService<ITotalStationService>();
            double d = Done(survey.MeasureAsync(new OpticalMeasureParam { MeasurementType = MeasurementType.AnglesAndDistance })).SD;
            var sights = new[] { ("A", 0.0), ("B", 100.0), ("C", 230.0) };
            foreach (var (name, azimuth) in sights)
                SaveKnown(job, new PointPoco { Name = name, North = 5500000 + d * Math.Cos(azimuth * Math.PI / 180), East = 400000 + d * Math.Sin(azimuth * Math.PI / 180), Elevation = 100 });
            OpenStationSetup(main);
            StartProgram.Run("pick spinnerStationSetup 2");
            StartProgram.Run("type editTextStationSetupOccupiedPointName R1");
            StartProgram.Run("type distanceEditTextStationSetupHeight 1.5m");
            for (int i = 0; i < sights.Length; i++)
            {
                Pick(i == 0 ? 2 : 1, i); // a shot collapses the occupied point's rows (its list among them)
                Aim(survey, (sights[i].Item2 + 335) % 360);
                MeasureBothFaces(survey, i + 1);
            }
            StartProgram.Run("tap buttonStationSetupCalc");
            StartProgram.Run("tap action_bar_button_accept");
            Assert.True(AndroidHost.RunUntil(() => !(AndroidHost.Current is App.Droid.Activities.StationSetupActivity), 5000), StartProgram.Describe());
            var setup = jobs.GetStationSetup(jobs.GetActiveJob());
            Assert.Equal(StationSetupType.Resection, setup.StationSetupType);
            Assert.Equal(3, setup.Backsights.Count);
            Assert.Equal("R1", setup.station.Name);
            Assert.Equal(5500000, setup.station.North, 0.002);
            Assert.Equal(400000, setup.station.East, 0.002);
            Assert.Equal(100.3, setup.station.Elevation, 0.002);
            Assert.Equal(230, setup.BacksightAzimuth, 0.001);
            var stored = Assert.Single(StoredPoints(job), p => p.Name == "R1");
            Assert.Equal((setup.station.North, setup.station.East), (stored.North, stored.East));
        });

        // A resection R1 (5500000, 400000, 100.3) from A 10 m north and B 10 m east (100 high), read at 0 and 90 degrees from
        // 1.5 m to a 1.8 m target, as the screen stores it (the measured points at the known coordinates).
        private static void StoreResection(IJobService jobs, JobPoco job)
        {
            var known = new[] { new PointPoco { Name = "A", North = 5500010, East = 400000, Elevation = 100 }, new PointPoco { Name = "B", North = 5500000, East = 400010, Elevation = 100 } };
            SaveKnown(job, known);
            var setup = jobs.GetStationSetup(job);
            setup.StationSetupType = StationSetupType.Resection;
            setup.station = new PointPoco { Name = "R1", North = 5500000, East = 400000, Elevation = 100.3 };
            setup.Backsights.AddRange(known.Select((k, i) => new Backsight { BacksightPoint = k, BacksightPointMeasured = new PointPoco { Name = k.Name, North = k.North, East = k.East, Elevation = k.Elevation,
                HA = 90 * i, VA = 90, SD = 10, HD = 10, InstrumentHeight = 1.5, TargetHeight = 1.8 }, BacksightHeight = 1.8 }));
            setup.Backsight = setup.Backsights[1];
            setup.BacksightAzimuth = 90;
            Assert.Equal(ReturnCode.Configuration_Update_Sucessful, jobs.UpdateStationSetup(setup, job).Status);
        }

        // SurveyManageActivity's station setup (not new) on a stored resection R1 from A and B, accepted unchanged and the
        // restart confirmed: by hand the setup stays R1's and its point, stored when it was computed, is not stored again
        // (no "Failed to save the point.").
        [Fact]
        public void StoredResection_ReopenedAndAccepted_KeepsItsStationWithoutSavingItsPointAgain() => OnTheStartedApp((main, jobs, job) =>
        {
            StoreResection(jobs, job);
            OpenStationSetup(main, false);
            StartProgram.Run("tap action_bar_button_accept");
            StartProgram.Run("tap btnOK");
            Assert.True(AndroidHost.RunUntil(() => !(AndroidHost.Current is App.Droid.Activities.StationSetupActivity), 5000), StartProgram.Describe());
            Assert.DoesNotContain("Failed to save the point.", StartProgram.Describe());
            Assert.Equal(("R1", 5500000.0, 400000.0), (jobs.GetStationSetup(job).station.Name, jobs.GetStationSetup(job).station.North, jobs.GetStationSetup(job).station.East));
            Assert.DoesNotContain(StoredPoints(job), p => p.Name == "R1");
        });

        // The stored resection R1 reopened while the active target is 2 m high: by hand its reflector height shows the 1.8 m
        // its backsights were taken with, which the next backsight's shot then takes.
        [Fact]
        public void StoredResection_Reopened_ShowsItsBacksightTargetHeight() => OnTheStartedApp((main, jobs, job) =>
        {
            StoreResection(jobs, job);
            var targets = PlatBase.GetService<ITargetService>();
            var target = targets.GetTarget();
            target.TargetHight = 2;
            Assert.True(targets.SetTarget(target));
            OpenStationSetup(main, false);
            Assert.Equal("1.8", AndroidHost.Current.FindViewById<App.Droid.CustomViews.DistanceEditText>(App.Droid.Resource.Id.distanceEditTextStationSetupReflectorHeight).DistanceText);
        });

        // Add setup point to the stored resection R1 (A, B): C measured on face 1 and the face 2 prompt cancelled, then D
        // measured on both faces, and accepted. By hand R1's backsights are A, B and D, each known point with its own
        // measurement.
        [Fact]
        public void AddSetupPoint_AfterACancelledShot_PairsEachBacksightWithItsMeasurement() => OnTheStartedApp((main, jobs, job) =>
        {
            StoreResection(jobs, job);
            SaveKnown(job, new PointPoco { Name = "C", North = 5499990, East = 400000, Elevation = 100 }, new PointPoco { Name = "D", North = 5500000, East = 399990, Elevation = 100 });
            var survey = PlatBase.GetService<ITotalStationService>();
            OpenStationSetup(main, false);
            Pick(2, 2);
            StartProgram.Run("tap buttonStationSetupMeasure");
            Assert.True(AndroidHost.RunUntil(() => StartProgram.Describe().Contains("btnCancel"), 5000), StartProgram.Describe());
            StartProgram.Run("tap btnCancel");
            Pick(2, 3);
            MeasureBothFaces(survey, 3);
            StartProgram.Run("tap action_bar_button_accept");
            StartProgram.Run("tap btnOK");
            Assert.True(AndroidHost.RunUntil(() => !(AndroidHost.Current is App.Droid.Activities.StationSetupActivity), 5000), StartProgram.Describe());
            var setup = jobs.GetStationSetup(job);
            Assert.Equal(new[] { "A", "B", "D" }, setup.Backsights.Select(b => b.BacksightPoint.Name));
            Assert.Equal(new[] { "A", "B", "D" }, setup.Backsights.Select(b => b.BacksightPointMeasured.Name));
        });

        // Add setup point (SurveyManageActivity's station setup, not new) to the stored resection R1: C at azimuth 230 and the
        // mock's distance d, read at 230, then Compute. By hand R1 stays at (5500000, 400000) with A, B and C as its
        // backsights, and is stored as computed.
        [Fact]
        public void AddSetupPoint_ToAStoredResection_ComputesItFromThreeBacksights() => OnTheStartedApp((main, jobs, job) =>
        {
            StoreResection(jobs, job);
            var survey = PlatBase.GetService<ITotalStationService>();
            double d = Done(survey.MeasureAsync(new OpticalMeasureParam { MeasurementType = MeasurementType.AnglesAndDistance })).SD;
            SaveKnown(job, new PointPoco { Name = "C", North = 5500000 + d * Math.Cos(230 * Math.PI / 180), East = 400000 + d * Math.Sin(230 * Math.PI / 180), Elevation = 100 });
            OpenStationSetup(main, false);
            Pick(2, 2);
            Aim(survey, 230);
            MeasureBothFaces(survey, 3);
            StartProgram.Run("tap buttonStationSetupCalc");
            StartProgram.Run("tap action_bar_button_accept");
            StartProgram.Run("tap btnOK");
            Assert.True(AndroidHost.RunUntil(() => !(AndroidHost.Current is App.Droid.Activities.StationSetupActivity), 5000), StartProgram.Describe());
            var setup = jobs.GetStationSetup(job);
            Assert.Equal(new[] { "A", "B", "C" }, setup.Backsights.Select(b => b.BacksightPoint.Name));
            Assert.Equal(5500000, setup.station.North, 0.002);
            Assert.Equal(400000, setup.station.East, 0.002);
            Assert.Equal(setup.station.North, Assert.Single(StoredPoints(job), p => p.Name == "R1").North);
        });
    }
}
