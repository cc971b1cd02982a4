/*
 * Each test takes one step a screen performs and checks that the service it calls agrees with it.
 * The steps are: parsing a label the user picked, calling a service the way a screen calls it, or
 * driving the screens through the host. The arc and face-order tests check that each label parses
 * to the value the code acts on. The export and instrument tests call the services directly, with
 * the arguments or the event subscription a screen would use. The calibration test launches the
 * program and walks from the calibration screen to its result screen, then reads the displayed
 * values back.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using App.Droid.Methods;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using Android.App;
using Android.Content;
using App.Droid.Activities;
using App.Droid.CustomViews;
using App.Droid.Utils;
using Newtonsoft.Json;
using Start;
using Xunit;
using R = App.Droid.Resource.String;

namespace Tests
{
    /// <summary>
    /// Values a screen sets under one name and the code it hands them to reads under that name.
    /// </summary>
    public class ScreenNameJoinTests : JobsTestBase
    {
        // Define > arc (DefineLineActivity.DefineArc): P1 to P2 100 m north, radius 100, picked
        // "Clockwise" and "Center right of chord", is the 60-degree arc east of the chord, 104.7198 m.
        [Fact]
        public void ArcPickedClockwiseCentreRight_IsTheShortArcRightOfTheChord()
        {
            // ParseLabels returns the parsed values in the same order as the label ids, so index 0
            // is the clockwise and right-of-chord choice that the arc is built from below.
            var direction = CogoDefineJobsTests.ParseLabels(AtomTypeParseMethods.GetLineDirection, R.define_lines_direction_clockwise_label, R.define_lines_direction_anticlockwise_label);
            var side = CogoDefineJobsTests.ParseLabels(AtomTypeParseMethods.GetArcCenterLiesAtChord, R.define_lines_centeratchord_right_label, R.define_lines_centeratchord_left_label);
            Assert.Equal(new[] { LineDirection.Clockwise, LineDirection.Anticlockwise }, direction);
            Assert.Equal(new[] { ArcCenterLiesAtChord.Right, ArcCenterLiesAtChord.Left }, side);

            // The chord runs 100 m due north, so with radius 100 the centre and both ends form an
            // equilateral triangle and the arc spans 60 degrees.
            var (start, end) = (new PointPoco { North = 5000000, East = 500000 }, new PointPoco { North = 5000100, East = 500000 });
            var cogo = S<IAtomCogoService>();
            // The two trailing nulls are the arguments this arc type does not use; only the radius
            // 100 drives the result.
            var geometry = cogo.CalcGeometryArcPoco(ArcType.TwoPointsAndRadius, direction[0], side[0], start, end, null, null, 100);
            // The length is taken from an ArcPoco assembled with the computed angles and centre,
            // as a saved arc would carry them, not from the geometry object itself.
            var arc = new ArcPoco { StartAngle = geometry.StartAngle, EndAngle = geometry.EndAngle, Center = geometry.Center, Radius = geometry.Radius,
                StartPoint = start, EndPoint = end, ArcType = ArcType.TwoPointsAndRadius, Direction = direction[0], ArcCenterLiesAtChord = side[0] };
            // 100 times pi/3 is 104.7198 to four places.
            Assert.Equal(104.7198, cogo.CalcArcLength(arc), 4);
            // The centre sits sqrt(100² − 50²) = sqrt(7500), about 86.6025 m, from the chord
            // midpoint; a positive east offset puts it to the right of a northward chord.
            Assert.Equal(500000 + Math.Sqrt(7500), geometry.Center.East, 6);
        }

        // Measure rounds settings: each face order label parses to the order SurveyOpticalActivity
        // measures under it (the observation order shows for Face1F2 only), and back.
        [Fact]
        public void MeasureRoundsFaceOrderLabels_ParseToTheOrdersTheScreenMeasures()
        {
            // The three labels map to three distinct orders, so no two labels on the settings
            // screen select the same measurement order.
            var faces = CogoDefineJobsTests.ParseLabels(AtomTypeParseMethods.GetFaceOrderMeasureRoundsType, R.text_faceonly, R.text_facetofaceonly, R.text_facetoface);
            Assert.Equal(new[] { FaceOrderMeasureRounds.Face1ThenF2, FaceOrderMeasureRounds.Face1F2, FaceOrderMeasureRounds.Face2ThenF1 }, faces);
            Assert.Equal(new[] { ObervationOrder.First123Then123, ObervationOrder.First123Then321 },
                CogoDefineJobsTests.ParseLabels(AtomTypeParseMethods.GetObervationOrderType, R.text_one_pointing_two_face, R.text_two_individuals_with_one_face));
            // Each label is parsed to an order, turned back into a string and parsed again; the
            // result must match the first parse, so the string the screen writes back reloads to
            // the same order.
            Assert.Equal(faces, CogoDefineJobsTests.ParseLabels((r, label) => AtomTypeParseMethods.GetFaceOrderMeasureRoundsType(r,
                AtomTypeParseMethods.GetFaceOrderMeasureRoundsString(r, AtomTypeParseMethods.GetFaceOrderMeasureRoundsType(r, label))),
                R.text_faceonly, R.text_facetofaceonly, R.text_facetoface));
        }

        // Export > Tender 2020 (ExportFileActivity.Export): called as the screen calls it, with no
        // flag, it writes a row for each point of the job.
        [Fact]
        public void Tender2020_AsTheExportScreenCallsIt_WritesEveryPoint()
        {
            // The job's data set ids are taken from here, and the points below are saved into the
            // first of them so the export finds them.
            var job = NewJob("Ten", "UTM", "31 North");
            var crs = S<ICoordSysService>().GetCoordSys("UTM", "31 North");
            // Names P1 to P3 get norths 5000000, 5000001 and 5000002 from their index; only the
            // name is checked in the output.
            var points = new[] { "P1", "P2", "P3" }.Select((name, i) => new PointPoco { Name = name, North = 5000000 + i, East = 500000, Elevation = 10,
                DataSetId = job.DataSetList[0], CoordinateType = CoordinateType.Grid }).ToList();
            // The points are saved from the job's system into the default one before export,
            // because the export reads them through the data service.
            Assert.True(S<IDataService>().SavePoints(points, crs, S<ICoordSysService>().DefaultCrs, true).Status.IsSuccess());

            string path = Path.Combine(folder, "Ten.txt");
            // No point-filter flag is passed, matching the screen's call; .Result blocks until the
            // export finishes.
            var result = S<IImportExportService>().ExportForTender2020Async(path, job.Name, new DataEnvironment(), job.DataSetList.ToArray(),
                job.CoordSys.GetId(S<ICoordSysService>()), S<ICoordSysService>().DefaultCrs, CancellationToken.None, DistanceType.Meter).Result;
            Assert.Equal(3, result.CorrectCount);
            // Only tab-separated lines whose first field is a two-character name starting with P
            // count, so header or other lines can't add or hide a point row.
            Assert.Equal(new[] { "P1", "P2", "P3" }, File.ReadAllLines(path).Where(l => l.StartsWith("P") && l.Contains("\t")).Select(l => l.Split('\t')[0]).Where(n => n.Length == 2));
        }
        // Site calibration (JobManageActivity > SiteCalibrationActivity > preview > calculate): four
        // pairs whose grid points lie 10 m north, 5 m west and 2 m above their WGS 84 points reach
        // the result screen with the plane translation and the vertical constant shown.
        [Fact]
        public void SiteCalibration_FourShiftedPairs_ShowTheirAdjustmentOnTheResultScreen()
        {
            // The finally block resets the license manager and host even when an assertion fails,
            // so later tests start clean.
            try
            {
                OpticalSurveyTests.FreshLicenseManager();
                PlatBase.Reset();
                StartProgram.Launch(folder);
                // These taps accept the agreement and back out, leaving the main activity current
                // for the intent below.
                foreach (var command in new[] { "tap agreement_check_layout", "tap agreement_continue", "back" })
                    StartProgram.Run(command);
                var main = AndroidHost.Current;
                var (jobs, coordSys) = (PlatBase.GetService<IJobService>(), PlatBase.GetService<ICoordSysService>());
                var job = new JobPoco { Name = "Cal", CoordSys = new CoordSysPoco("UTM", "31 North", coordSys) };
                // The job gets the data sets of its own coordinate system before Create, which
                // then makes it the active job reread on the next line.
                job.DataSetList.AddRange(job.Name.GetJobDataSets(job.CoordSys.GetId(coordSys)));
                Assert.True(jobs.Create(job, false).Status.IsSuccess());
                job = jobs.GetActiveJob();
                var crs = coordSys.GetCoordSys("UTM", "31 North");
                // The four corners lie 0.01 degrees apart in latitude and longitude, giving the
                // fit more than one pair in each direction.
                foreach (var (lat, lon) in new[] { (45.1, 3.0), (45.1, 3.01), (45.11, 3.0), (45.11, 3.01) })
                {
                    // Each WGS 84 point at height 100 is projected into the job system, and its
                    // grid partner is then offset by +10 N, −5 E and +2 up. That offset is exactly
                    // the adjustment the result screen must report.
                    var nee = coordSys.Transform(crs, new[] { lat, lon, 100 }, CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.OrientatedNEE);
                    job.PointPairList.Add(Tuple.Create(new PointPoco { Name = "W" + lat + lon, Latitude = lat, Longitude = lon, Height = 100, CoordinateType = CoordinateType.Geodetic },
                        new PointPoco { Name = "G" + lat + lon, North = nee[0] + 10, East = nee[1] - 5, Elevation = nee[2] + 2, CoordinateType = CoordinateType.Grid }));
                }
                Assert.True(jobs.Save(job).Status.IsSuccess());

                var intent = new Intent(main, typeof(SiteCalibrationActivity));
                // The screen reads its mode and return target from this JSON extra;
                // OperationType.New opens it for a new calibration.
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new SiteCalibrationParam { typeActivity = typeof(JobManageActivity), type = OperationType.New }));
                main.StartActivity(intent);
                // Each wait fails with StartProgram.Describe() as its message, which shows where
                // navigation stopped.
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is SiteCalibrationActivity, 5000), StartProgram.Describe());
                // Preview is reached through the action bar's custom view, so the click goes to
                // the same view a user would tap.
                AndroidHost.Current.ActionBar.CustomView.FindViewById(App.Droid.Resource.Drawable.ic_menu_preview).PerformClick();
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is SiteCalibrationPointPairActivity, 5000), StartProgram.Describe());
                StartProgram.Run("tap btnCalc");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is SiteCalibrationResultActivity, 5000), StartProgram.Describe());

                var result = AndroidHost.Current;
                // Values are parsed with the invariant culture, so the displayed text must use a
                // '.' decimal separator.
                double Shown(int id) => double.Parse(result.FindViewById<DistanceTextView>(id).DistanceText, System.Globalization.CultureInfo.InvariantCulture);
                Assert.Equal(10, Shown(App.Droid.Resource.Id.distanceTextView_calibration_result_north_transform), 3);
                Assert.Equal(-5, Shown(App.Droid.Resource.Id.distanceTextView_calibration_result_east_transform), 3);
                Assert.Equal(2, Shown(App.Droid.Resource.Id.distanceTextView_calibration_result_plane_fit_constant), 3);
            }
            finally
            {
                OpticalSurveyTests.FreshLicenseManager();
                AndroidHost.Reset();
            }
        }
        // Total station > connect (InstrumentConnectFragment): the service tells the screen the
        // connected state it enables Disconnect on, and after a disconnect one it does not.
        [Fact]
        public void TotalStationConnectedThenDisconnected_TellsTheConnectScreenEachState()
        {
            Environment.SetEnvironmentVariable("SSI_DRIVER_STANDINS", MockDriverTests.DriverStandIns);
            var instrument = S<IInstrumentService>();
            // Every status the service raises is recorded in order, so the last entry is the most
            // recent state.
            var seen = new System.Collections.Generic.List<InstrumentStatus>();
            instrument.OnInstrumentStatusChanged += seen.Add;
            // Both Connected and Configured count as connected, since either can be the state the
            // screen acts on.
            bool Connected(InstrumentStatus s) => s == InstrumentStatus.Connected || s == InstrumentStatus.Configured;
            instrument.GetInstrumentSerie(); // as MainActivity reads it before the switch stores another
            Assert.True(instrument.SetInstrumentSerie(InstrumentSeries.TotalStationNikon));
            Assert.True(instrument.SetInstrumentSeriesDriver(instrument.CurrentInstrumentSerie, "Survey", "1").Result);
            var device = new DevicePoco { Name = "M3 55", MacAddress = "AA:BB:CC:DD:EE:02", connectionType = InstrumentConnectionType.Bluetooth };
            // Connect is awaited through .Result, and at least one recorded status must then be
            // connected-like.
            Assert.True(instrument.Connect(PositionInstrumentType.TS, device, InstrumentConnectionType.Bluetooth).Result);
            Assert.Contains(seen, Connected);

            Assert.True(instrument.Disconnect("None").Result);
            // Earlier statuses stay in the list, so only the last one after the disconnect must be
            // non-connected.
            Assert.False(Connected(seen.Last()));
        }
    }
}
