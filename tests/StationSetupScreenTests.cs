using System;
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
    // Job 34: StationSetupActivity's own screens on the mock total station, behind the TPSDK check as OnTheStartedApp starts.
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

        // SurveyManageActivity's new station setup.
        private static void OpenStationSetup(Activity main)
        {
            var open = new Android.Content.Intent(main, typeof(App.Droid.Activities.StationSetupActivity));
            open.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new StationSetupParam { isNew = true }));
            main.StartActivity(open);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StationSetupActivity, 5000), StartProgram.Describe());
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

        // A station on the known point ST1 with a backsight to BS1 north-east of it (azimuth 45), read at 20 degrees.
        // By hand the stored setup is on ST1, 1.5 m high, backsight BS1 at azimuth 45 read at 20 (orientation 25).
        [Fact]
        public void KnownPointSetup_OnItsScreens_StoresStationHeightAndOrientation() => OnTheStartedApp((main, jobs, job) =>
        {
            SaveKnown(job, new PointPoco { Name = "ST1", North = 5500000, East = 400000, Elevation = 100 },
                new PointPoco { Name = "BS1", North = 5500010, East = 400010, Elevation = 100 });
            OpenStationSetup(main);
            foreach (var (field, row) in new[] { (1, 0), (2, 1) })
            {
                StartProgram.Run("tap DownList#" + field);
                StartProgram.Run("tap SelectFromList");
                StartProgram.Run("pick list_view_point_list " + row);
            }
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
            Assert.Equal(45, setup.BacksightAzimuth, 6);
            Assert.Equal(20, setup.Backsight.BacksightPointMeasured.HA, 3);
        });
    }
}
