/*
 * A GNSS measuring panel hosted by other screens. It reads its survey settings as JSON from the
 * fragment arguments and never reads the receiver itself: every position comes from the host
 * through OnGetLastPoint, and the host is told of results through the other events. A single
 * measure averages readings polled once a second. A continuous survey saves points on a timer or
 * when the host's distance monitor reports. Every result passes through GetPositionResult, which
 * hands it back for selection or saves it to the active job and then advances the point name. The
 * timer is a token that StartTimer replaces and StopTimer clears; a pending callback whose token
 * is no longer current ends itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Newtonsoft.Json;

namespace App.Droid.Fragments
{
    /// <summary>
    /// The GNSS survey panel of SurveyActivity and MapActivity: point name and code, epochs, photo
    /// and, for a continuous survey, the time or distance interval. Measuring averages the given
    /// number of epochs of the reported position and saves it to the job (a control point for
    /// CtrlPoint, the typed north/east/up offset applied for Offset), or hands it back when the
    /// screen was opened to select a point. A continuous survey saves a point every TimeInterval
    /// seconds, or whenever the host reports that DistanceInterval has been covered.
    /// </summary>
    public class SurveyOperationFragment : AtomBaseFragment
    {
        public event Func<PointPoco> OnGetLastContinuousPoint;
        /// <summary>
        /// Called with the first point when a continuous survey starts, even when that point is
        /// null.
        /// </summary>
        public event Action<PointPoco> OnSetLastContinuousPoint;
        /// <summary>
        /// The only source of readings. It is polled for every epoch and every timed continuous
        /// point, and null means no reading is available yet.
        /// </summary>
        public event Func<PointPoco> OnGetLastPoint;
        public event Action OnUnFreezePosition;
        /// <summary>
        /// The flag is true only for an epoch-averaged measure while no continuous survey runs.
        /// </summary>
        public event Action<PointPoco, bool> OnDoAfterSavePointForPosition;
        public event Action<PointPoco> OnMeasureAndSelectPoint;
        /// <summary>
        /// With no handler attached, measuring starts without checking that positions are arriving.
        /// </summary>
        public event Func<bool> OnIsPosReporting;
        public event Action OnStartContinuousDistanceMonitor;
        public event Action OnStopContinuousDistanceMonitor;
        /// <summary>
        /// The arguments are whether the survey is continuous and whether more than one epoch is
        /// asked for.
        /// </summary>
        public event Action<bool, bool> OnInvokeCamera;
        /// <summary>
        /// Raised with true when a continuous survey starts and false when it stops.
        /// </summary>
        public event Action<bool> OnContinuousPointMeasured;

        private SurveyGnssParam param;
        private EditText pointName;
        private EditText pointCode;
        private EditText epoches;
        private EditText timeInterval;
        private EditText distanceInterval;
        private CheckBox continuousTime;
        private TextView photo;
        private DistanceEditText offsetNorth;
        private DistanceEditText offsetEast;
        private DistanceEditText offsetUp;
        private Button measure;
        /// <summary>
        /// The token of the running timer. A pending callback compares it with its own copy and
        /// stops when they differ.
        /// </summary>
        private object timer;
        /// <summary>
        /// Distinct readings gathered for the current averaged measure, cleared at each start.
        /// </summary>
        private readonly List<PointPoco> epochReadings = new List<PointPoco>();
        /// <summary>
        /// The reading taken last, kept across measures. The next measure's first epoch therefore
        /// needs a reading different from it.
        /// </summary>
        private PointPoco lastReading;
        /// <summary>
        /// A callback set by StartMeasureHandler; it runs once and is then cleared.
        /// </summary>
        private Action measureDone;
        private bool quickCodeShown;

        /// <summary>True when the panel lives in the map screen.</summary>
        public bool OnMap { get; set; }
        /// <summary>
        /// When true and no continuous survey runs, the measure button opens the camera instead of
        /// measuring.
        /// </summary>
        public bool UserCamera { get; set; }
        /// <summary>
        /// Decides whether the measure button starts a survey or stops one.
        /// </summary>
        public bool IsContinuousWorking { get; private set; }
        /// <summary>Distance covered by the points kept in this continuous survey.</summary>
        public double Elapsed { get; set; }
        public double ContinuousDistance => DistanceInterval;

        public string PointName { get => pointName?.Text; set { if (pointName != null) pointName.Text = value; } }
        public string PointCode { get => pointCode?.Text; set { if (pointCode != null) pointCode.Text = value; } }
        public string Photo { get => photo?.Text; set { if (photo != null) photo.Text = value; } }
        /// <summary>
        /// Unparsable, zero or negative text gives 1, so "0" and "abc" both count as one epoch and
        /// "5" as five.
        /// </summary>
        public int Epoches { get => ValueParseMethods.IntTryParse(epoches?.Text, out int n) && n > 0 ? n : 1; set { if (epoches != null) epoches.Text = value.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
        /// <summary>
        /// Unparsable text gives 0; StartTimer then raises the period to 0.1 s.
        /// </summary>
        public double TimeInterval { get => ValueParseMethods.DoubleTryParse(timeInterval?.Text ?? string.Empty, out double t) ? t : 0; set { if (timeInterval != null) timeInterval.Text = value.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
        public double DistanceInterval { get => ValueParseMethods.DoubleTryParse(distanceInterval?.Text ?? string.Empty, out double d) ? d : 0; set { if (distanceInterval != null) distanceInterval.Text = value.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
        public bool IsContinuousTime { get => continuousTime != null && continuousTime.Checked; set { if (continuousTime != null) continuousTime.Checked = value; } }

        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.survey_operation_fragment, container, false);
        }

        protected override void FindViews()
        {
            pointName = BaseViewMethods.FindViewById<EditText>(viewList, view, Resource.Id.survey_point_name_value);
            pointCode = BaseViewMethods.FindViewById<EditText>(viewList, view, Resource.Id.survey_point_code_value);
            epoches = BaseViewMethods.FindViewById<EditText>(viewList, view, Resource.Id.survey_point_epoches);
            timeInterval = BaseViewMethods.FindViewById<EditText>(viewList, view, Resource.Id.survey_continuous_time_interval);
            distanceInterval = BaseViewMethods.FindViewById<EditText>(viewList, view, Resource.Id.survey_continuous_distance);
            continuousTime = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.survey_continuous_type_value);
            photo = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.survey_photo_point_value);
            offsetNorth = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.survey_offset_north_value);
            offsetEast = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.survey_offset_east_value);
            offsetUp = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.survey_offset_up_value);
            measure = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.survey_measure);
        }

        protected override void InitFields()
        {
            // A missing argument gives a plain point survey with default purpose.
            var extra = Arguments?.GetString(ConstValue.NavToKey);
            param = extra == null ? new SurveyGnssParam { surveyType = SurveyGnssType.Point } : JsonConvert.DeserializeObject<SurveyGnssParam>(extra);
        }

        protected override void InitConfig()
        {
            // A continuous survey hides the epochs row and shows the interval rows; only Offset
            // shows the three offset rows.
            bool isContinuous = param.surveyType == SurveyGnssType.Continuous;
            bool isOffset = param.surveyType == SurveyGnssType.Offset;
            ((View)timeInterval.Parent).Visibility = BaseViewMethods.GetVisblility(isContinuous);
            ((View)distanceInterval.Parent).Visibility = BaseViewMethods.GetVisblility(isContinuous);
            ((View)continuousTime.Parent).Visibility = BaseViewMethods.GetVisblility(isContinuous);
            ((View)epoches.Parent).Visibility = BaseViewMethods.GetVisblility(!isContinuous);
            ((View)offsetNorth.Parent).Visibility = BaseViewMethods.GetVisblility(isOffset);
            ((View)offsetEast.Parent).Visibility = BaseViewMethods.GetVisblility(isOffset);
            ((View)offsetUp.Parent).Visibility = BaseViewMethods.GetVisblility(isOffset);
            // Leaves the epochs field showing 1 rather than empty.
            if (string.IsNullOrEmpty(epoches.Text)) Epoches = 1;
        }

        protected override void InitViews()
        {
            measure.Click += measure_Click;
        }

        protected override void DestroyEvents()
        {
            if (measure != null) measure.Click -= measure_Click;
        }

        protected override void DestroyObjects()
        {
            // Clearing the token makes any post still queued end on its next run.
            StopTimer();
        }

        private void measure_Click(object sender, EventArgs e)
        {
            InvokeMeasureHandler();
        }

        /// <summary>
        /// The measure button: opens the camera first when the camera is used (the camera's OK
        /// then starts measuring), else measures at once.
        /// </summary>
        public void InvokeMeasureHandler()
        {
            // A running continuous survey is always stopped here, even with the camera on, because
            // the first test excludes it.
            if (UserCamera && !IsContinuousWorking)
                OnInvokeCamera?.Invoke(param.surveyType == SurveyGnssType.Continuous, Epoches > 1);
            else if (IsContinuousWorking)
                StopMeasureHandler();
            else
                StartMeasureHandler(null);
        }

        /// <summary>
        /// Starts measuring; done runs once the point (or the first continuous point) is taken.
        /// </summary>
        public void StartMeasureHandler(Action done)
        {
            // If the host reports no position, the alert is shown and no state changes; the done
            // callback is not kept.
            if (OnIsPosReporting != null && !OnIsPosReporting())
            {
                BasePopupMethods.AlertOK(context, Resource.String.Message_NotGetCorrectPoint);
                return;
            }
            measureDone = done;
            // The point saved before stays shown (frozen) until the next measure.
            OnUnFreezePosition?.Invoke();
            if (param.surveyType == SurveyGnssType.Continuous)
            {
                StartContinuousSurvey();
                return;
            }
            // The first epoch is read at once. With Epoches 3 the timer then polls every second
            // until two more distinct readings arrive; a poll that sees the same reading again
            // adds nothing.
            epochReadings.Clear();
            // Stays disabled until TakeEpoch has enough readings.
            measure.Enabled = false;
            TakeEpoch();
            if (epochReadings.Count < Epoches)
                StartTimer(1, TakeEpoch);
        }

        /// <summary>
        /// Stops a continuous survey (the measure button pressed again).
        /// </summary>
        public void StopMeasureHandler()
        {
            if (IsContinuousWorking)
                StopContinuousSurvey();
        }

        /// <summary>
        /// Stops the timer, the distance monitor, the flag and then notifies the host, in that
        /// order.
        /// </summary>
        public void StopContinuousSurvey()
        {
            StopTimer();
            OnStopContinuousDistanceMonitor?.Invoke();
            IsContinuousWorking = false;
            OnContinuousPointMeasured?.Invoke(false);
        }

        private void StartContinuousSurvey()
        {
            // Elapsed is reset and the flag set before the first point is saved.
            IsContinuousWorking = true;
            Elapsed = 0;
            var first = OnGetLastPoint?.Invoke();
            OnSetLastContinuousPoint?.Invoke(first);
            // The current reading is saved at once as the first point.
            if (first != null) GetPositionResult(first);
            // Time mode polls every TimeInterval seconds and, unlike TakeEpoch, does not skip a
            // repeated reading; distance mode leaves triggering to the host.
            if (IsContinuousTime)
                StartTimer(TimeInterval, () => GetPositionResult(OnGetLastPoint?.Invoke()));
            else
                OnStartContinuousDistanceMonitor?.Invoke();
            OnContinuousPointMeasured?.Invoke(true);
            // The done callback runs as soon as the survey has started, not when it stops.
            measureDone?.Invoke();
            measureDone = null;
        }

        private void TakeEpoch()
        {
            // An epoch is a fix not taken before: the report shows the point saved last (frozen) until the next fix.
            var reading = OnGetLastPoint?.Invoke();
            // A reading counts only when it differs from the one taken last.
            if (reading != null && reading != lastReading) epochReadings.Add(lastReading = reading);
            // Returns while more epochs are needed; the timer keeps ticking.
            if (epochReadings.Count < Epoches) return;
            StopTimer();
            measure.Enabled = true;
            var point = Average(epochReadings);
            // Saves with freeze and the success toast both on, using the precision carried by the
            // average.
            GetPositionResult(point, point.HPrecision, point.VPrecision, point.PDOP, true, true);
            measureDone?.Invoke();
            measureDone = null;
        }

        /// <summary>
        /// Copies the last reading through a JSON round trip, so the inputs are left unchanged and
        /// unaveraged fields come from the last one. North values 100.00, 100.02 and 100.04 give
        /// 100.02. The caller ensures the list is not empty, which Last() requires.
        /// </summary>
        private static PointPoco Average(List<PointPoco> readings)
        {
            var last = readings.Last();
            var point = JsonConvert.DeserializeObject<PointPoco>(JsonConvert.SerializeObject(last));
            point.North = readings.Average(r => r.North);
            point.East = readings.Average(r => r.East);
            point.Elevation = readings.Average(r => r.Elevation);
            point.Latitude = readings.Average(r => r.Latitude);
            point.Longitude = readings.Average(r => r.Longitude);
            point.Height = readings.Average(r => r.Height);
            // The start time is taken from the first reading, while other unaveraged fields come
            // from the last.
            point.TimeStampStart = readings[0].TimeStampStart;
            point.NumberOfPositionsUsed = readings.Count;
            return point;
        }

        public void GetPositionResult(PointPoco position)
        {
            // Used for continuous points: precision is read without null errors, with no freeze
            // and no toast.
            GetPositionResult(position, position?.HPrecision ?? 0, position?.VPrecision ?? 0, position?.PDOP ?? 0, false, false);
        }

        /// <summary>
        /// A measured position: handed back when selecting, else saved with the panel's name and
        /// code; freeze keeps the position report showing the saved point.
        /// </summary>
        public void GetPositionResult(PointPoco position, double hPrecision, double vPrecision, double pdop, bool freeze, bool showResult)
        {
            // A null position is ignored without any message.
            if (position == null) return;
            position.HPrecision = hPrecision;
            position.VPrecision = vPrecision;
            position.PDOP = pdop;
            position.Name = PointName;
            position.Code = PointCode;
            position.Photo = Photo ?? string.Empty;
            // When selecting, nothing is saved and the point name is not advanced.
            if (param.purpose == SurveyPurpose.Select || param.purpose == SurveyPurpose.SelectOverlapSurvey)
            {
                OnMeasureAndSelectPoint?.Invoke(position);
                return;
            }
            // The name advances and the photo clears only after a successful save, so a failed
            // save keeps the same name for the next try.
            if (SavePoint(position))
            {
                // Freeze is true only when the caller asks for it and no continuous survey runs.
                OnDoAfterSavePointForPosition?.Invoke(position, freeze && !IsContinuousWorking);
                if (showResult) BasePopupMethods.ToastShow(context, Resource.String.save_point_success);
                PointName = NextName(PointName);
                Photo = string.Empty;
            }
        }

        private bool SavePoint(PointPoco position)
        {
            var jobPoco = PlateauService.jobService.GetActiveJob();
            // With no active job or the trial point limit reached, it returns false with no alert
            // here.
            if (jobPoco == null || AtomTrialMethods.IsPointNumberExceed(context, jobPoco)) return false;
            // Adds the typed offsets to the position passed in, which changes that object, and
            // marks its coordinates as grid.
            if (param.surveyType == SurveyGnssType.Offset)
            {
                position.North += ValueParseMethods.DoubleParse(offsetNorth.DistanceText);
                position.East += ValueParseMethods.DoubleParse(offsetEast.DistanceText);
                position.Elevation += ValueParseMethods.DoubleParse(offsetUp.DistanceText);
                position.CoordinateType = CoordinateType.Grid;
            }
            AntennaPoco antenna = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);
            position.AntennaHeight = antenna.antenna.AntennaHeight;
            position.SourceType = FeatureSourceType.Measured;
            position.Flags = param.surveyType == SurveyGnssType.CtrlPoint ? FeatureFlag.Measured | FeatureFlag.ControlPoint : FeatureFlag.Measured;
            position.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(position.SourceType, jobPoco.DataSetList);
            // The point is marked as an RTK point only when the instrument service reports ready.
            position.PointCreationType = PlateauService.instrumentService.IsReady ? PointCreationType.FromGPSWithRTK : PointCreationType.FromGPSWithNoCorrection;
            if (!AtomPositionMethods.ConfigGpsPositionLinkNames(context, position, antenna)) return false;

            bool isGridCoor = false;
            var crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor);
            // The antenna height offset is passed negated.
            NamePoco result = PlateauService.dataService.SavePoint(position, crs, PlateauService.coordSysService.DefaultCrs,
                AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys), -PlateauService.antennaService.GetAntennaHeightOffset(antenna));
            // Only a failed status from the data service shows this alert; the earlier false
            // returns are silent here.
            if (!result.Status.IsSuccess())
            {
                BasePopupMethods.AlertOK(context, Resource.String.alert_save_point_fail);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The next point name: the trailing number counted up ("P9" gives "P10"), or "1" appended.
        /// </summary>
        public static string NextName(string name)
        {
            // Examples: empty gives "1", "A" gives "A1", "P9" gives "P10", "P009" gives "P010" and
            // "P99" gives "P100".
            if (string.IsNullOrEmpty(name)) return "1";
            int i = name.Length;
            while (i > 0 && char.IsDigit(name[i - 1])) i--;
            // A name with no trailing digits just gets "1" appended.
            if (i == name.Length) return name + "1";
            var digits = name.Substring(i);
            // A digit run too long for decimal makes decimal.Parse throw an OverflowException.
            var next = (decimal.Parse(digits, System.Globalization.CultureInfo.InvariantCulture) + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Padding keeps the width of the original digits, so leading zeros survive until the
            // number needs more digits.
            return name.Substring(0, i) + next.PadLeft(digits.Length, '0');
        }

        /// <summary>
        /// Saves the active job (its last point names) when the survey screen closes.
        /// </summary>
        public void SaveJob()
        {
            var jobPoco = PlateauService.jobService.GetActiveJob();
            if (jobPoco != null) PlateauService.jobService.Save(jobPoco);
        }

        public bool IsShowQuckCode() => quickCodeShown;

        public void CloseQuickCode()
        {
            quickCodeShown = false;
        }

        /// <summary>Runs tick every so many seconds on the main loop (the loop that delivers the positions) until StopTimer.</summary>
        private void StartTimer(double seconds, Action tick)
        {
            StopTimer();
            // Each start creates a new token, which the closure captures to check that it is still
            // current.
            var token = timer = new object();
            var handler = new Handler(Looper.MainLooper);
            // The period is in milliseconds with a floor of 100: 2.5 s gives 2500 and 0 gives 100.
            long ms = (long)(Math.Max(0.1, seconds) * 1000);
            void Run()
            {
                // The chain ends when the token has been replaced or cleared, or when the fragment
                // is disposed.
                if (timer != token || isDisposed) return;
                // Reposts before ticking, so a tick that calls StopTimer still ends the chain on
                // the next run.
                handler.PostDelayed(Run, ms);
                tick();
            }
            handler.PostDelayed(Run, ms);
        }

        private void StopTimer()
        {
            timer = null;
        }
    }
}
