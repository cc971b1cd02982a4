/*
 * Runs the measurement rounds for one traverse leg on a total station and turns the accepted
 * rounds into a stored traverse point. Setup reads the active job, finds the traverse named in the
 * navigation parameter, and calls InitializeTraverse to pick the station and backsight. They come
 * from the leg selected by param.index, from the start point when the traverse is empty, or from
 * the last recorded leg. Each shot goes from surveyMeasure_Click to SurveySavePoint. There it is
 * checked for face, reduced, and stored in measureRoundsDatas at currentRoundIndex, and
 * MeasureRoundChangeIndexAndFace then picks the next point type, face and round. When the last
 * round finishes, ViewMeaureRoundsResult opens the results screen. OnActivityResult then deletes
 * rounds or writes the finished leg into the traverse and saves it to the job. crs and isGridCoor
 * must be set before InitializeTraverse, and InitializeTraverse must run before any shot because
 * it creates opticalStation and the round list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait-only screen. The listed configuration changes are handled by the activity itself
    /// rather than recreating it, so round state held in fields survives rotation, keyboard and
    /// locale changes.
    /// </summary>
    [Activity(Label = "TraverseActivity", Icon = ("@drawable/ic_action_atom"), ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class TraverseActivity : AtomBaseActivity
    {
        private TextView traverseName;
        private EditText stationName, stationCode;
        private DistanceEditText instrumentHeight, targetHeight;
        private AngleTextView ha, va;
        private DistanceTextView sd;

        private EditText pointName, pointCode;
        private AngleTextView azimuth;
        TextView pointType, face, round;

        /// <summary>
        /// Row that lets the user close the traverse onto its known end. It is hidden for open
        /// traverses and when re-measuring an existing leg.
        /// </summary>
        private TableRow lastStationRow;//上站
        private CheckBox lastStationCheck;
        private Button viewResult, measure;

        private JobPoco jobPoco;
        private bool isGridCoor;
        private ProgressDialogView progressMeasuring;
        private Brimeto.Ems.Lsi.ICrs crs;


        /// <summary>
        /// True once the traverse already has legs or a shot has been saved here. It is passed to
        /// the settings screen as IsOn.
        /// </summary>
        private bool isTraversing;
        private TraverseSettings traverseSettings;
        /// <summary>
        /// Zero-based index into measureRoundsDatas for the round being measured. The round label
        /// shows this value plus one.
        /// </summary>
        private int currentRoundIndex = 0;
        /// <summary>
        /// Face the next shot must be taken on. SurveySavePoint rejects a reading whose face,
        /// computed from its vertical angle, differs.
        /// </summary>
        private FaceType faceType;

        private TraverseParam param;
        private TraversePoco traversePoco;
        /// <summary>
        /// One entry per round, holding backsight and foresight readings for face 1 and face 2.
        /// InitializeTraverse sizes it to NumberOfRounds.
        /// </summary>
        private List<TraverseMeasureRoundsData> measureRoundsDatas;
        /// <summary>
        /// Every traverse of the active job. When a leg is finished, the entry with the same name
        /// is replaced and saved.
        /// </summary>
        private List<TraversePoco> traverseList;

        private OpticalStation opticalStation;
        /// <summary>
        /// Face-left backsight reading of the latest round, set in
        /// SurveySavePointMeasureRoundBacksightF1. Its circle readings and distance go into the
        /// station record.
        /// </summary>
        private PointPoco backsightMeasured;
        private TraversePoint traversePoint;
        /// <summary>
        /// True when a new leg is being added, false when the leg at param.index is being
        /// re-measured. It decides whether the finished point is appended or replaces an existing
        /// one.
        /// </summary>
        private bool isMeasure = true;
        OpticalTarget target;
        /// <summary>
        /// Set when the last round completes and cleared again when rounds are deleted. Exit uses
        /// it to choose the confirmation message.
        /// </summary>
        bool isCompleted = false;

        private OpticalPointType opticalPointType;
        /// <summary>
        /// Setting this also updates the point-type label: the backsight string for Backsight and the
        /// foresight string for Foresight. Any other value leaves the label text unchanged.
        /// </summary>
        public OpticalPointType OpticalPointType
        {
            get
            {
                return opticalPointType;
            }
            set
            {
                opticalPointType = value;
                if (opticalPointType == OpticalPointType.Backsight)
                {
                    pointType.Text = Resources.GetString(Resource.String.observation_backsight);
                }
                else if (opticalPointType == OpticalPointType.Foresight)
                {
                    pointType.Text = Resources.GetString(Resource.String.observation_forsight);
                }
            }
        }

        protected override void SetContentView()
        {
            // Inflates the traverse layout. FindViews looks up its widgets by id.
            SetContentView(Resource.Layout.activity_traverse);
        }

        protected override void Initialize()
        {
            // The custom action bar with settings, preview and map buttons is only built when the
            // activity has an action bar.
            if (null != ActionBar)
            {
                this.ActionBar.SetTitle(Resources.GetString(Resource.String.title_traverse), PlateauService.jobService.ActiveJob);
                actions = new List<CustomViewAction>()
                {
                    new CustomViewAction(Resource.Drawable.setting_ico, ShowSettings),
                    new CustomViewAction(Resource.Drawable.file_ico, ShowPreview),
                    new CustomViewAction(Resource.Drawable.map_ico, ShowMap)
                };
                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.ab_more_custom_view, actions);
            }
            // param is assigned before base.Initialize is called. InitConfig reads param.poco.Name
            // and InitializeTraverse reads param.index, so it must be set before either runs.
            param = JsonConvert.DeserializeObject<TraverseParam>(this.Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void DestroyEvents()
        {
            // Detaches from the target service so target changes stop updating this activity's
            // views after it is destroyed.
            PlateauService.targetService.OnTargetChanged -= TargetService_OnTargetChanged;
            if (null != measure)
            {
                measure.Click -= surveyMeasure_Click;
            }
        }

        protected override void DestroyObjects()
        {
            // Dismisses a progress dialog that may still be open from a measurement.
            if (null != progressMeasuring) { progressMeasuring.Dismiss(); }
        }

        protected override void FindViews()
        {
            traverseName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.inputTraverseName);
            stationName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.inputStationName);
            stationCode = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.inputStationCode);
            azimuth = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.inputAzimuth);
            instrumentHeight = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.inputInstrumentHeight);
            targetHeight = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.inputTargetHeight);
            ha = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.outputHA);
            va = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.outputVA);
            sd = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.outputSD);

            pointName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.inputPointName);
            pointCode = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.inputPointCode);
            pointType = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.inputPointType);
            face = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.outputFace);
            round = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.outputRound);

            lastStationRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.lastStationRow);
            lastStationCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.lastStationCheck);

            measure = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.measure);
            viewResult = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.viewResult);
            // The results button stays hidden until RoundNextHandler reports all rounds complete.
            viewResult.Visibility = ViewStates.Gone;
        }

        protected override void InitFields()
        {
            traversePoint = new TraversePoint();
            // Progress dialog shown while the instrument measures. Its cancel callback asks the
            // total station to stop, and a toast confirms only when that request ran to completion
            // and reported success.
            progressMeasuring = new ProgressDialogView(this, Resource.String.message_measuring, true, false, (o, e) =>
            {
                // The continuation runs on the UI synchronization context because it shows a
                // toast.
                PlateauService.totalStationService.CancelMeasureAsync().ContinueWith(x =>
                {
                    if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result.IsSuccess())
                    {
                        BasePopupMethods.ToastShow(this, Resource.String.observation_cancel_observation, ToastLength.Short);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            });
        }

        protected override void InitConfig()
        {
            try
            {
                // Current target. Its prism constant and height are used for reduction and record
                // names, and it is kept current by TargetService_OnTargetChanged.
                target = PlateauService.targetService.GetTarget();
                PlateauService.targetService.OnTargetChanged += TargetService_OnTargetChanged;

                measureRoundsDatas = new List<TraverseMeasureRoundsData>();
                traverseSettings = PlateauService.surveyService.GetTraverseSettings();

                jobPoco = PlateauService.jobService.GetActiveJob();
                if (null != jobPoco)
                {
                    // Traverses are listed in the user's chosen data order. Only the name lookup
                    // below depends on the list, not on its order.
                    traverseList = PlateauService.jobService.ListTraverses(jobPoco, reverse: AtomMiscMethods.IsDataOrderDesending()).ToList();
                    // Takes the first traverse whose name matches the one passed in. If none
                    // matches, ElementAt throws and the catch below only logs the exception.
                    traversePoco = traverseList.Where(x => x.Name == param.poco.Name).ElementAt(0);
                    isTraversing = traversePoco.Points.Count > 0;
                    if (!isTraversing)
                    {
                        // The turn-angle type from settings is copied only onto a traverse with no
                        // legs yet. A traverse with legs keeps the type it was started with.
                        traversePoco.TurnAngleType = traverseSettings.TurnAngleType;
                    }
                    // Records this traverse as the job's last used one and persists the job
                    // immediately.
                    jobPoco.LastTraverse = traversePoco;
                    PlateauService.jobService.Save(jobPoco);
                    // Closing onto a known point is only offered for closed traverses.
                    if (traversePoco.TraverseType == TraverseType.Open)
                    {
                        lastStationRow.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lastStationRow.Visibility = ViewStates.Visible;
                    }

                    // GetCrs runs first: InitializeTraverse calls CalcCombinedScaleFactor, which
                    // reads isGridCoor and crs.
                    crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor);
                    InitializeTraverse();

                    // Places the cursor at the end of the prefilled point name so it can be edited
                    // at once.
                    pointName.SetEditTextCursorEnd();
                }
                else
                {
                    // Without an active job nothing is initialized, and any later shot fails on
                    // null fields inside the catch blocks.
                    BasePopupMethods.AlertOK(this, Resource.String.observation_warning_select_job);
                }
            }
            catch (Exception e)
            {
                Brimeto.Ems.Cross.Log.Logger<TraverseActivity>(this).Error(e.ToString());
            }
        }

        /// <summary>
        /// Keeps the local target and the target-height field in step when the target is changed
        /// elsewhere.
        /// </summary>
        private void TargetService_OnTargetChanged(OpticalTarget obj)
        {
            target = obj;
            // Height is written with the invariant culture, the same form InitializeTraverse uses
            // for this field.
            targetHeight.DistanceText = obj.TargetHight.ToString(CultureInfo.InvariantCulture);
        }

        protected override void InitViews()
        {
            // Wires the four handlers. Only the measure click is detached again in DestroyEvents.
            measure.Click += surveyMeasure_Click;
            viewResult.Click += ViewResult_Click;
            lastStationRow.Click += LastStationRow_Click;
            lastStationCheck.CheckedChange += LastStationCheck_CheckedChange;
        }

        /// <summary>
        /// Switches the station setup between the normal next leg and a closing setup. When
        /// checked, the station becomes the traverse's EndPoint for a closed loop or its StartPoint
        /// for a closed line, and the backsight becomes the station of the last leg. For example,
        /// with 4 legs the backsight is Points[3].Station. When unchecked, it restores the same
        /// setup InitializeTraverse makes for a new leg. Either way opticalStation then gets the
        /// new station, backsight azimuth and scale factor, so later shots are reduced against it.
        /// </summary>
        private void LastStationCheck_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    if (traversePoco.TraverseType == TraverseType.ClosedLoop)
                    {
                        stationName.Text = traversePoco.EndPoint.Name;
                        stationCode.Text = traversePoco.EndPoint.Code;
                        traversePoint.Station = traversePoco.EndPoint;
                    }
                    else if (traversePoco.TraverseType == TraverseType.ClosedLine)
                    {
                        stationName.Text = traversePoco.StartPoint.Name;
                        stationCode.Text = traversePoco.StartPoint.Code;
                        traversePoint.Station = traversePoco.StartPoint;
                    }
                    // Points[Count - 1] throws when the traverse has no legs. The row handler's
                    // minimum-count checks keep that from being reached through the row.
                    traversePoint.Backsight = traversePoco.Points[traversePoco.Points.Count - 1].Station;
                    pointName.Text = traversePoco.Points[traversePoco.Points.Count - 1].Station.Name;
                    pointCode.Text = traversePoco.Points[traversePoco.Points.Count - 1].Station.Code;
                }
                else
                {
                    stationName.Text = traversePoco.Points[traversePoco.Points.Count - 1].Foresight.Name;
                    stationCode.Text = traversePoco.Points[traversePoco.Points.Count - 1].Foresight.Code;

                    pointName.Text = traversePoco.Points[traversePoco.Points.Count - 1].Station.Name;
                    pointCode.Text = traversePoco.Points[traversePoco.Points.Count - 1].Station.Code;
                    traversePoint.Station = traversePoco.Points[traversePoco.Points.Count - 1].Foresight;
                    traversePoint.Backsight = traversePoco.Points[traversePoco.Points.Count - 1].Station;
                }

                // Backsight azimuth is computed from station to backsight, in the same argument
                // order InitializeTraverse uses.
                opticalStation.station = traversePoint.Station;
                opticalStation.BacksightAzimuth = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(traversePoint.Station, traversePoint.Backsight);
                opticalStation.CombineScaleFactor = CalcCombinedScaleFactor(traversePoint.Station);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<TraverseActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Toggles the closing setup after checks. A closed loop needs at least 2 legs and a closed
        /// line at least 3.
        /// </summary>
        private void LastStationRow_Click(object sender, EventArgs e)
        {
            try
            {
                if (traversePoco.TraverseType == TraverseType.ClosedLoop)
                {
                    if (traversePoco.Points.Count < 2)
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.observation_warning_not_back);
                        return;
                    }
                }
                else if (traversePoco.TraverseType == TraverseType.ClosedLine)
                {
                    if (traversePoco.Points.Count < 3)
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.observation_warning_no_back);
                        return;
                    }
                }
                // Toggling is only allowed when the next shot is a face-left backsight, the state
                // at the start of a round. Otherwise readings already taken would belong to a
                // different station.
                if (OpticalPointType != OpticalPointType.Backsight || faceType != FaceType.FaceLeft)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.observation_open_use_previous_station);
                    return;
                }
                // Confirming flips the checkbox, which raises LastStationCheck_CheckedChange to
                // rebuild the station setup.
                BasePopupMethods.AlertConfirm(this, Resource.String.comment_warning_title, Resource.String.observation_use_previous_station, () => { lastStationCheck.Checked = !lastStationCheck.Checked; return true; });
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<TraverseActivity>(this).Error(ex.ToString());
            }
        }

        private void ViewResult_Click(object sender, EventArgs e)
        {
            try
            {
                // Shares the path used after the last round, so the user can reopen the results
                // after returning from them.
                ViewMeaureRoundsResult();
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<TraverseActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Prepares the leg for the results screen. It fills the instrument, station and target
        /// record names on traversePoint, with the station record created first if needed. Each
        /// round is then copied into a MeasureRoundsData whose foresight lists hold one point. A
        /// missing face-2 foresight becomes an empty list, as in face-1-only rounds. The reply
        /// arrives in OnActivityResult under traverse_measure_rounds_result.
        /// </summary>
        private void ViewMeaureRoundsResult()
        {
            traversePoint.TotalStationRecordName = PlateauService.instrumentService.UsedDevice.GetTotalStationRecordName();
            var stationRecord = SaveStationRecord();
            traversePoint.StationRecordName = stationRecord.GetStationRecordName();
            traversePoint.TargetRecordName = ServiceMethod.GetTargetRecordName(PlateauService.instrumentService.InstrumentProperties.SerialNumber, target.PrismConstant, target.TargetHight);

            var param = new MeasureRoundsResultParam();
            param.MeasureRoundsDatas = measureRoundsDatas.Select(x => new MeasureRoundsData
            {
                BacksightIncluded = x.BacksightIncluded,
                BacksightF1 = x.BacksightF1,
                BacksightF2 = x.BacksightF2,
                ForesightsF1 = new List<PointPoco> { x.ForesightF1 },
                ForesightsF2 = null == x.ForesightF2 ? new List<PointPoco>() : new List<PointPoco> { x.ForesightF2 },
                Deleted = x.Deleted
            }).ToList();
            param.TraversePoint = traversePoint;
            param.ViewMeasureRoundsResultType = ViewMeasureRoundsResultType.MeasureTraverse;
            param.typeActivity = GetType();
            var intent = new Intent(this, typeof(MeasureRoundsResultActivity));
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            // SingleTop and ClearTop reuse an existing results activity on the back stack instead
            // of stacking a second one.
            intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            StartActivityForResult(intent, AtomRequestCode.traverse_measure_rounds_result);
        }

        /// <summary>
        /// Returns the station record for this setup and creates it only when none exists. The
        /// lookup name comes from the station name and backsight azimuth, so viewing results again
        /// for the same setup reuses the stored record rather than adding another. The new record
        /// takes heights, corrections, scale factor and the face-left backsight readings from
        /// backsightMeasured.
        /// </summary>
        private StationRecord SaveStationRecord()
        {
            var stationRecord = PlateauService.dataEnvironmentService.GetStationRecord(ServiceMethod.GetStationRecordName(traversePoint.Station.Name, opticalStation.BacksightAzimuth), jobPoco);
            if (null == stationRecord)
            {
                stationRecord = new StationRecord()
                {
                    TotalStationSerialNumber = PlateauService.instrumentService.InstrumentProperties.SerialNumber,
                    StationName = traversePoint.Station.Name,
                    StationCode = traversePoint.Station.Code,
                    TheodoliteHeight = opticalStation.InstrumentHeight,
                    Pressure = UnitMethods.PascalToMillimeterMercury(opticalStation.StationCorrections.Pressure),
                    Temperature = opticalStation.StationCorrections.Temperature,
                    PPM = opticalStation.StationCorrections.PPM,
                    ApplyEarthCurvatureCorrection = opticalStation.StationCorrections.UseCurvature,
                    ApplyRefractionCorrection = opticalStation.StationCorrections.UseRefraction,
                    RefractionCoefficient = opticalStation.StationCorrections.Refraction,
                    PressureInputMethod = "KeyedIn",
                    ApplyPPMToRawDistances = false,
                    NumberOfBacksightMeasurements = 1,
                    NumberOfBacksightPoints = 1,
                    ScaleFactor = opticalStation.CombineScaleFactor,
                    ScaleType = "Fixed",
                    ScaleFactorStandardError = 0,
                    StationType = string.Empty,
                    BacksightName = null == traversePoint.Backsight ? string.Empty : traversePoint.Backsight.Name,
                    BacksightCode = null == traversePoint.Backsight ? string.Empty : traversePoint.Backsight.Code,
                    Method = (PointCreationType.OccupiedPoint).ToString(),
                    SurveyMethod = "KeyedIn",
                    Azimuth = opticalStation.BacksightAzimuth,
                    AzimuthType = "Grid",
                    Face1HorizontalCircle = backsightMeasured.HA,
                    StationSetupType = StationSetupType.KnownStationSetup,
                    TargetRecordName = ServiceMethod.GetTargetRecordName(PlateauService.instrumentService.InstrumentProperties.SerialNumber, target.PrismConstant, target.TargetHight),
                    HorizontalCircle = backsightMeasured.HA,
                    VerticalCircle = backsightMeasured.VA,
                    SlopDistance = backsightMeasured.SD,
                    FaceType = FaceType.FaceLeft,
                    StationRecordResectionPoints = null
                };
                // Stored against the active job so the next lookup with the same name finds it.
                PlateauService.dataEnvironmentService.AddStationRecord(stationRecord, jobPoco);
            }
            return stationRecord;
        }

        /// <summary>
        /// Starts one recorded measurement after checking that point name, instrument height and
        /// target height are filled. The VolumeDown key also calls it with null arguments.
        /// </summary>
        private void surveyMeasure_Click(object sender, EventArgs e)
        {
            try
            {
                this.HideKeyboard(CurrentFocus);

                if (this.IsInputEmptyOrOnlySpacePopup(pointName.Text, Resource.String.general_warning_point_name)) { return; }
                if (this.IsNullWhiteSpaceOrNaNPopup(instrumentHeight.DistanceText, Resource.String.observation_inst_height_not_negtive)) { return; }
                if (this.IsNullWhiteSpaceOrNaNPopup(targetHeight.DistanceText, Resource.String.observation_target_height_not_negtive)) { return; }
                // The continuation runs on the UI context. It closes the progress dialog and
                // passes a non-null result to SurveySavePoint. A null result, a fault or a
                // cancellation shows the measurement error.
                PlateauService.totalStationService.MeasureAsync(new Brimeto.Ems.Definition.OpticalMeasureParam() { MeasurementType = MeasurementType.Recorded }).ContinueWith(x =>
                {
                    progressMeasuring.Dismiss();
                    if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                    {
                        if (null != x.Result)
                        {
                            SurveySavePoint(x.Result);
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.observation_measure_error);
                            return;
                        }
                    }
                    else
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.observation_measure_error);
                        return;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
                // The dialog is shown after the continuation is attached. The continuation closes
                // it whether the measurement succeeds or fails.
                progressMeasuring.Show();
            }
            catch (Exception ex)
            {
                BasePopupMethods.AlertOK(this, Resource.String.observation_measure_error);
                Brimeto.Ems.Cross.Log.Logger<TraverseActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Shows raw HA, VA and SD for the shot and an azimuth. For a backsight the azimuth comes
        /// from the two known points, in the order backsight then station. For a foresight it runs
        /// from the station to the measured position.
        /// </summary>
        private void ShowPosition(PointPoco position)
        {
            ha.AngleText = position.HA.ToString(CultureInfo.InvariantCulture);
            va.AngleText = position.VA.ToString(CultureInfo.InvariantCulture);
            sd.DistanceText = position.SD.ToString(CultureInfo.InvariantCulture);
            if (OpticalPointType == OpticalPointType.Backsight)
            {
                azimuth.AngleText = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(traversePoint.Backsight, traversePoint.Station).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                azimuth.AngleText = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(traversePoint.Station, position).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Turns one instrument reading into a stored round entry. It checks the point limit and
        /// the face, saves the heights and target, reduces the reading with GetFinalPoint, and
        /// labels and displays it. Finally it routes it to one of the four per-shot handlers by
        /// point type and face. Face-2 shots are stored only through the callback handed to
        /// MeasureRoundsF2TolerenceExceed.
        /// </summary>
        private void SurveySavePoint(PointPoco position)
        {
            try
            {
                // When the job's point limit is reached nothing is stored and the round state does
                // not advance.
                if (this.IsPointNumberExceed(jobPoco))
                {
                    return;
                }

                // A reading on the wrong face is refused, and faceType stays the same so the shot
                // can be repeated.
                if (PlateauService.opticalAlgorithService.GetFace(position.VA) != faceType)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.observation_face_warning);
                    return;
                }

                // On the first foresight of round 0, the face-left backsight reading is attached
                // to the station before GetFinalPoint reduces the foresight.
                if (currentRoundIndex == 0 && OpticalPointType == OpticalPointType.Foresight)
                {
                    opticalStation.Backsight.BacksightPointMeasured = backsightMeasured;
                }
                // Heights are read from the fields on every shot, so an edit between shots applies
                // to the following readings.
                opticalStation.InstrumentHeight = ValueParseMethods.DoubleParse(instrumentHeight.DistanceText);
                target.TargetHight = ValueParseMethods.DoubleParse(targetHeight.DistanceText);
                PlateauService.targetService.SetTarget(target);
                AtomDataMethods.SaveTargetRecord(target);
                // The flag tells GetFinalPoint whether this shot is the backsight.
                position = AtomPositionMethods.GetFinalPoint(MeasurementType.Recorded, OpticalPointType == OpticalPointType.Backsight, position, target.PrismConstant, target.TargetHight, opticalStation);
                // Points from face-1-only rounds are labelled face left. In every other face order
                // the stored point carries no face.
                if (null != traverseSettings && null != traverseSettings.MeasRoundsSettings && traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1)
                {
                    position.FaceType = FaceType.FaceLeft;
                }
                else
                {
                    position.FaceType = FaceType.None;
                }
                // From here the settings screen is told that measuring has started.
                isTraversing = true;
                ShowPosition(position);
                position.Name = pointName.Text;
                position.Code = pointCode.Text;
                position.CombineScaleFactor = opticalStation.CombineScaleFactor;
                position.MeasurementType = MeasurementType.Recorded;

                if (OpticalPointType == OpticalPointType.Backsight)
                {
                    if (faceType == FaceType.FaceLeft)
                    {
                        SurveySavePointMeasureRoundBacksightF1(position);
                    }
                    else
                    {
                        // Collects the backsight face-1/face-2 pairs of the rounds already
                        // finished. For example, at currentRoundIndex 2 it holds rounds 0 and 1,
                        // which the tolerance check compares with this round.
                        List<Tuple<PointPoco, PointPoco>> previousResult = new List<Tuple<PointPoco, PointPoco>>();
                        for (int i = 0; i < currentRoundIndex; i++)
                        {
                            previousResult.Add(new Tuple<PointPoco, PointPoco>(measureRoundsDatas[i].BacksightF1, measureRoundsDatas[i].BacksightF2));
                        }
                        this.MeasureRoundsF2TolerenceExceed(traverseSettings.MeasRoundsSettings, measureRoundsDatas[currentRoundIndex].BacksightF1, position, previousResult, () => { SurveySavePointMeasureRoundBacksightF2(position); });
                    }
                }
                else
                {
                    if (faceType == FaceType.FaceLeft)
                    {
                        SurveySavePointMeasureRoundForesightF1(position);
                    }
                    else
                    {
                        // Same collection as for the backsight, using foresight pairs.
                        List<Tuple<PointPoco, PointPoco>> previousResult = new List<Tuple<PointPoco, PointPoco>>();
                        for (int i = 0; i < currentRoundIndex; i++)
                        {
                            previousResult.Add(new Tuple<PointPoco, PointPoco>(measureRoundsDatas[i].ForesightF1, measureRoundsDatas[i].ForesightF2));
                        }
                        this.MeasureRoundsF2TolerenceExceed(traverseSettings.MeasRoundsSettings, measureRoundsDatas[currentRoundIndex].ForesightF1, position, previousResult, () => { SurveySavePointMeasureRoundForesightF2(position); });
                    }
                }
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<TraverseActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Stores the face-left backsight and prepares the name fields for the next shot. In round
        /// 0, unless the order is face 2 then face 1 (where the next shot is the face-2 backsight),
        /// the foresight name is set and locked. It is the closing foresight when closing, the
        /// existing leg's foresight when re-measuring, or blank and editable for a new leg. From
        /// round 1 on, the round-0 foresight name is reused.
        /// </summary>
        private void SurveySavePointMeasureRoundBacksightF1(PointPoco position)
        {
            measureRoundsDatas[currentRoundIndex].BacksightF1 = position;
            backsightMeasured = position;
            if (currentRoundIndex == 0)
            {
                if (traverseSettings.MeasRoundsSettings.FaceOrder != FaceOrderMeasureRounds.Face2Face1)
                {
                    if (lastStationCheck.Checked)
                    {
                        if (traversePoco.TraverseType == TraverseType.ClosedLoop)
                        {
                            // A closed loop closes on EndPointForesight, while a closed line
                            // reuses the foresight of its first leg.
                            pointName.Text = traversePoco.EndPointForesight.Name;
                            pointCode.Text = traversePoco.EndPointForesight.Code;
                        }
                        else if (traversePoco.TraverseType == TraverseType.ClosedLine)
                        {
                            pointName.Text = traversePoco.Points[0].Foresight.Name;
                            pointCode.Text = traversePoco.Points[0].Foresight.Code;
                        }
                        pointName.Enabled = false;
                        pointCode.Enabled = false;
                    }
                    else
                    {
                        if (isMeasure)
                        {
                            pointName.Text = string.Empty;
                            pointCode.Text = string.Empty;
                            pointName.Enabled = true;
                            pointCode.Enabled = true;
                        }
                        else
                        {
                            pointName.Text = traversePoco.Points[param.index].Foresight.Name;
                            pointCode.Text = traversePoco.Points[param.index].Foresight.Code;
                            pointName.Enabled = false;
                            pointCode.Enabled = false;
                        }
                    }
                }
            }
            else
            {
                if (traverseSettings.MeasRoundsSettings.FaceOrder != FaceOrderMeasureRounds.Face2Face1)
                {
                    // Later rounds re-observe the same foresight, so its name comes from round 0
                    // and cannot be edited.
                    pointName.Text = measureRoundsDatas[0].ForesightF1.Name;
                    pointCode.Text = measureRoundsDatas[0].ForesightF1.Code;
                }
                pointName.Enabled = false;
                pointCode.Enabled = false;
            }
            // State changes only after the reading is stored, because the next handler reads
            // measureRoundsDatas at currentRoundIndex.
            MeasureRoundChangeIndexAndFace();
        }

        /// <summary>
        /// Stores the face-right backsight and names the next shot. In backward face-1/face-2 the
        /// next shot is the next round's face-left backsight, so the round-0 backsight name is
        /// used. In round 0 of face-2/face-1 the next shot is the first foresight, prepared as in
        /// the face-1 handler. In all other cases it is a foresight already named in round 0.
        /// </summary>
        private void SurveySavePointMeasureRoundBacksightF2(PointPoco position)
        {
            measureRoundsDatas[currentRoundIndex].BacksightF2 = position;
            if (traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1Face2 && traverseSettings.MeasRoundsSettings.ObervationOrder == ObervationOrder.Backward)
            {
                pointName.Text = measureRoundsDatas[0].BacksightF1.Name;
                pointCode.Text = measureRoundsDatas[0].BacksightF1.Code;
            }
            else if (traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2Face1 && currentRoundIndex == 0)
            {
                if (lastStationCheck.Checked)
                {
                    if (traversePoco.TraverseType == TraverseType.ClosedLoop)
                    {
                        pointName.Text = traversePoco.EndPointForesight.Name;
                        pointCode.Text = traversePoco.EndPointForesight.Code;
                    }
                    else if (traversePoco.TraverseType == TraverseType.ClosedLine)
                    {
                        pointName.Text = traversePoco.Points[0].Foresight.Name;
                        pointCode.Text = traversePoco.Points[0].Foresight.Code;
                    }
                }
                else
                {
                    if (isMeasure)
                    {
                        pointName.Text = string.Empty;
                        pointCode.Text = string.Empty;
                    }
                    else
                    {
                        pointName.Text = traversePoco.Points[param.index].Foresight.Name;
                        pointCode.Text = traversePoco.Points[param.index].Foresight.Code;
                    }
                }
            }
            else
            {
                pointName.Text = measureRoundsDatas[0].ForesightF1.Name;
                pointCode.Text = measureRoundsDatas[0].ForesightF1.Code;
            }
            // Name fields stay editable only for the first foresight of a new, non-closing leg.
            if (traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2Face1 && currentRoundIndex == 0)
            {
                if (lastStationCheck.Checked || !isMeasure)
                {
                    pointName.Enabled = false;
                    pointCode.Enabled = false;
                }
                else
                {
                    pointName.Enabled = true;
                    pointCode.Enabled = true;
                }
            }
            else
            {
                pointName.Enabled = false;
                pointCode.Enabled = false;
            }
            MeasureRoundChangeIndexAndFace();
        }

        /// <summary>
        /// Stores the face-left foresight. In forward face-1/face-2 and face-1-only, the next shot
        /// opens a backsight if it is included, otherwise a foresight, so the name is taken from
        /// round 0. In the other orders the next shot is the same foresight on face 2, and the name
        /// is left as it is.
        /// </summary>
        private void SurveySavePointMeasureRoundForesightF1(PointPoco position)
        {
            measureRoundsDatas[currentRoundIndex].ForesightF1 = position;
            if ((traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1Face2 && traverseSettings.MeasRoundsSettings.ObervationOrder == ObervationOrder.Forward) ||
                traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1)
            {
                if (traverseSettings.MeasRoundsSettings.BacksightIncluded)
                {
                    pointName.Text = measureRoundsDatas[0].BacksightF1.Name;
                    pointCode.Text = measureRoundsDatas[0].BacksightF1.Code;
                }
                else
                {
                    pointName.Text = measureRoundsDatas[0].ForesightF1.Name;
                    pointCode.Text = measureRoundsDatas[0].ForesightF1.Code;
                }
            }
            pointName.Enabled = false;
            pointCode.Enabled = false;
            MeasureRoundChangeIndexAndFace();
        }

        /// <summary>
        /// Stores the face-right foresight, which ends the round in every face order. The name of
        /// the next round's first shot comes from round 0: the backsight if included, else the
        /// foresight. currentRoundIndex still holds the finished round here, so the face-2/face-1
        /// check unlocks the fields only after round 0.
        /// </summary>
        private void SurveySavePointMeasureRoundForesightF2(PointPoco position)
        {
            measureRoundsDatas[currentRoundIndex].ForesightF2 = position;
            if (traverseSettings.MeasRoundsSettings.BacksightIncluded)
            {
                pointName.Text = measureRoundsDatas[0].BacksightF1.Name;
                pointCode.Text = measureRoundsDatas[0].BacksightF1.Code;
            }
            else
            {
                pointName.Text = measureRoundsDatas[0].ForesightF1.Name;
                pointCode.Text = measureRoundsDatas[0].ForesightF1.Code;
            }
            if (traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2Face1 && currentRoundIndex == 0)
            {
                pointName.Enabled = true;
                pointCode.Enabled = true;
            }
            else
            {
                pointName.Enabled = false;
                pointCode.Enabled = false;
            }
            MeasureRoundChangeIndexAndFace();
        }

        /// <summary>
        /// State machine that moves to the next point type, face or round after a shot. The
        /// sequence depends on FaceOrder, ObervationOrder and BacksightIncluded. For example,
        /// forward face-1/face-2 with the backsight included runs BS F1, FS F1, BS F2, FS F2, then
        /// the next round.
        /// </summary>
        private void MeasureRoundChangeIndexAndFace()
        {
            if (OpticalPointType == OpticalPointType.Backsight)
            {
                // With face 1 only, a backsight is always followed by the foresight on the same
                // face.
                if (traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1)
                {
                    OpticalPointType = OpticalPointType.Foresight;
                    return;
                }
                else if (traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1Face2)
                {
                    if (traverseSettings.MeasRoundsSettings.ObervationOrder == ObervationOrder.Forward)
                    {
                        OpticalPointType = OpticalPointType.Foresight;
                        return;
                    }
                    // Backward order: after the face-left backsight comes the foresight. A
                    // face-right backsight ends the round, and the face returns to left.
                    if (faceType == FaceType.FaceLeft)
                    {
                        OpticalPointType = OpticalPointType.Foresight;
                        return;
                    }
                    RoundNext();
                    ChangeFace();
                    return;
                }
                else if (traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2Face1)
                {
                    // Face 2 then face 1: both backsight faces come first. The switch to the
                    // foresight happens after the face-right backsight, and the face flips each
                    // time.
                    if (faceType == FaceType.FaceRight)
                    {
                        OpticalPointType = OpticalPointType.Foresight;
                    }
                    ChangeFace();
                    return;
                }
            }
            else
            {
                if (traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1)
                {
                    // Face 1 only: every foresight ends a round. Without the backsight in rounds
                    // the point type stays Foresight, so the next round starts with the foresight
                    // again.
                    RoundNext();
                    if (traverseSettings.MeasRoundsSettings.BacksightIncluded)
                    {
                        OpticalPointType = OpticalPointType.Backsight;
                        return;
                    }
                }
                else if (traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1Face2)
                {
                    if (traverseSettings.MeasRoundsSettings.ObervationOrder == ObervationOrder.Forward)
                    {
                        // Forward order: the round ends after the face-right foresight. The face
                        // flips after either foresight, and a included backsight is measured next.
                        if (faceType == FaceType.FaceRight)
                        {
                            RoundNext();
                        }
                        ChangeFace();
                        if (traverseSettings.MeasRoundsSettings.BacksightIncluded)
                        {
                            OpticalPointType = OpticalPointType.Backsight;
                            return;
                        }
                    }
                    else
                    {
                        // Backward order: the face-left foresight is followed by the face-right
                        // foresight. After that comes the face-right backsight, or, without the
                        // backsight, the round ends here.
                        if (faceType == FaceType.FaceLeft)
                        {
                            ChangeFace();
                            return;
                        }
                        if (traverseSettings.MeasRoundsSettings.BacksightIncluded)
                        {
                            OpticalPointType = OpticalPointType.Backsight;
                            return;
                        }
                        RoundNext();
                        ChangeFace();
                        return;
                    }
                }
                else if (traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2Face1)
                {
                    // Face 2 then face 1: the face-right foresight is the last shot, so the round
                    // advances and the face flips back for the next round.
                    if (faceType == FaceType.FaceRight)
                    {
                        RoundNext();
                        if (traverseSettings.MeasRoundsSettings.BacksightIncluded)
                        {
                            OpticalPointType = OpticalPointType.Backsight;
                        }
                    }
                    ChangeFace();
                    return;
                }
            }
        }

        /// <summary>
        /// Flips the expected face and updates its label. Any value other than FaceLeft becomes
        /// FaceLeft.
        /// </summary>
        private void ChangeFace()
        {
            if (faceType == FaceType.FaceLeft) { faceType = FaceType.FaceRight; }
            else { faceType = FaceType.FaceLeft; }
            face.Text = Resources.GetFaceString(faceType);
        }

        private void RoundNext()
        {
            // Face-1-only rounds have no face-2 readings, so the 2C check is skipped and the round
            // advances directly.
            if (traverseSettings.MeasRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1)
            {
                RoundNextHandler();
            }
            else
            {
                // TwoCDiscrepancyExceedTolerance compares the round's face-1 and face-2 readings
                // with the configured 2C limit. It then runs either the advance handler or the
                // cancel handler.
                this.TwoCDiscrepancyExceedTolerance(measureRoundsDatas[currentRoundIndex], traverseSettings.MeasRoundsSettings.TwoCDiscrepancy, () => { RoundNextHandler(); }, () => { RoundNextCancelHandler(); });
            }
        }

        /// <summary>
        /// Finishes a round. After the last round the index is pushed one past the end, so
        /// currentRoundIndex equals NumberOfRounds. OnActivityResult relies on this to keep the
        /// results button visible. For example, with 3 rounds, finishing index 2 sets it to 3, and
        /// the results screen opens at once. Otherwise the round counter moves on and the round-0
        /// names are loaded for the first shot of the new round.
        /// </summary>
        private void RoundNextHandler()
        {
            if (IsMeasureRoundCompleted())
            {
                isCompleted = true;
                viewResult.Visibility = ViewStates.Visible;
                BasePopupMethods.ToastShow(this, Resource.String.toast_measure_rounds_completed, ToastLength.Short);
                currentRoundIndex++;
                ViewMeaureRoundsResult();
            }
            else
            {
                // The toast number is the 1-based number of the round just finished. The label
                // below shows the new round, for example 1 then 2.
                BasePopupMethods.ToastShow(this, this.Resources.GetString(Resource.String.toast_measure_rounds_next_round).Replace(ConstValue.StringReplaceX, (currentRoundIndex + 1).ToString(CultureInfo.InvariantCulture)), ToastLength.Short);
                currentRoundIndex++;
                round.Text = (currentRoundIndex + 1).ToString(CultureInfo.InvariantCulture);
                if (traverseSettings.MeasRoundsSettings.BacksightIncluded)
                {
                    OpticalPointType = OpticalPointType.Backsight;
                    pointName.Text = measureRoundsDatas[0].BacksightF1.Name;
                    pointCode.Text = measureRoundsDatas[0].BacksightF1.Code;
                }
                else
                {
                    pointName.Text = measureRoundsDatas[0].ForesightF1.Name;
                    pointCode.Text = measureRoundsDatas[0].ForesightF1.Code;
                }
            }
        }

        /// <summary>
        /// Resets the current round to its first shot without advancing the round index. That is
        /// the backsight when it is included, named from the traverse backsight in round 0 or the
        /// round-0 reading later. Without the backsight it is the foresight, blank and editable in
        /// round 0, or the round-0 name locked in later rounds.
        /// </summary>
        private void RoundNextCancelHandler()
        {
            if (traverseSettings.MeasRoundsSettings.BacksightIncluded)
            {
                OpticalPointType = OpticalPointType.Backsight;
                pointName.Enabled = false;
                pointCode.Enabled = false;
                if (currentRoundIndex == 0)
                {
                    pointName.Text = traversePoint.Backsight.Name;
                    pointCode.Text = traversePoint.Backsight.Code;
                }
                else
                {
                    pointName.Text = measureRoundsDatas[0].BacksightF1.Name;
                    pointCode.Text = measureRoundsDatas[0].BacksightF1.Code;
                }
            }
            else
            {
                if (currentRoundIndex == 0)
                {
                    pointName.Text = string.Empty;
                    pointCode.Text = string.Empty;
                    pointName.Enabled = true;
                    pointCode.Enabled = true;
                }
                else
                {
                    pointName.Text = measureRoundsDatas[0].ForesightF1.Name;
                    pointCode.Text = measureRoundsDatas[0].ForesightF1.Code;
                    pointName.Enabled = false;
                    pointCode.Enabled = false;
                }
            }
        }

        /// <summary>
        /// True while the last round is being finished. With NumberOfRounds 4 that is index 3. If
        /// NumberOfRounds were 0 the index would never match.
        /// </summary>
        private bool IsMeasureRoundCompleted()
        {
            return currentRoundIndex == traverseSettings.MeasRoundsSettings.NumberOfRounds - 1;
        }

        #region 菜单
        private void ShowSettings(object sender, EventArgs e)
        {
            try
            {
                // IsOn passes isTraversing to the settings screen. Its Ok result makes
                // OnActivityResult reload settings and restart the rounds.
                TraverseSettingsParam param = new TraverseSettingsParam();
                param.IsOn = isTraversing;
                param.typeActivity = GetType();
                Intent intent = new Intent(this, typeof(TraverseSettingsActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                StartActivityForResult(intent, AtomRequestCode.traverse_settings);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<TraverseActivity>(this).Error(ex.ToString());
            }
        }
        private void ShowPreview(object sender, EventArgs e)
        {
            // Opens the point list limited to the active job. It is started for result under
            // survey_optical_preview, but OnActivityResult handles no reply for that code.
            this.StartDataPointsActivity(new ViewPointsParam() { typeActivity = GetType(), viewPointsType = ViewPointsType.ViewOnlyActiveJob }, AtomRequestCode.survey_optical_preview);
        }
        public void ShowMap(object sender, EventArgs e)
        {
            try
            {
                MapParam param = new MapParam();
                // The map is centred on the current station.
                param.centerPoint = traversePoint.Station;
                param.operationType = MapOperationType.ViewAll;
                param.typeActivity = GetType();
                Intent intent = new Intent(this, typeof(MapActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<TraverseActivity>(this).Error(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Sets up a fresh station for the leg and discards any rounds measured so far. isMeasure
        /// is true when param.index is greater than Points.Count. For example, with 3 legs, index 5
        /// adds a new leg, and index 1 re-measures the leg at index 1. A new first leg occupies the
        /// locked start point and sights its start backsight. A new later leg occupies the previous
        /// foresight and sights the previous station. A re-measured leg uses its own stored station
        /// and backsight.
        /// </summary>
        private void InitializeTraverse()
        {
            traverseName.Text = traversePoco.Name;
            isMeasure = (param.index > traversePoco.Points.Count);
            if (isMeasure)
            {
                if (traversePoco.Points.Count == 0)
                {
                    stationName.Text = traversePoco.StartPoint.Name;
                    stationCode.Text = traversePoco.StartPoint.Code;
                    stationName.Enabled = false;
                    stationCode.Enabled = false;

                    pointName.Text = traversePoco.StartPointBacksight.Name;
                    pointCode.Text = traversePoco.StartPointBacksight.Code;

                    traversePoint.Station = traversePoco.StartPoint;
                    traversePoint.Backsight = traversePoco.StartPointBacksight;
                }
                else
                {
                    stationName.Text = traversePoco.Points[traversePoco.Points.Count - 1].Foresight.Name;
                    stationCode.Text = traversePoco.Points[traversePoco.Points.Count - 1].Foresight.Code;
                    // The station name stays editable for a follow-on leg, unlike the locked start
                    // point or re-measured leg.
                    stationName.Enabled = true;
                    stationCode.Enabled = true;

                    pointName.Text = traversePoco.Points[traversePoco.Points.Count - 1].Station.Name;
                    pointCode.Text = traversePoco.Points[traversePoco.Points.Count - 1].Station.Code;

                    traversePoint.Station = traversePoco.Points[traversePoco.Points.Count - 1].Foresight;
                    traversePoint.Backsight = traversePoco.Points[traversePoco.Points.Count - 1].Station;
                }
            }
            else
            {
                stationName.Text = traversePoco.Points[param.index].Station.Name;
                stationCode.Text = traversePoco.Points[param.index].Station.Code;
                stationName.Enabled = false;
                stationCode.Enabled = false;

                pointName.Text = traversePoco.Points[param.index].Backsight.Name;
                pointCode.Text = traversePoco.Points[param.index].Backsight.Code;

                traversePoint.Station = traversePoco.Points[param.index].Station;
                traversePoint.Backsight = traversePoco.Points[param.index].Backsight;
                // Closing is only offered when adding a leg, never when re-measuring.
                lastStationRow.Visibility = ViewStates.Gone;
            }

            // A new OpticalStation is made so no backsight reading from an earlier setup stays
            // attached.
            opticalStation = new OpticalStation();
            opticalStation.station = traversePoint.Station;
            opticalStation.StationCorrections = traversePoco.StationCorrections;
            opticalStation.BacksightAzimuth = PlateauService.opticalAlgorithService.CalcAzimuthByTwoPoints(traversePoint.Station, traversePoint.Backsight);
            opticalStation.CombineScaleFactor = CalcCombinedScaleFactor(traversePoint.Station);
            pointName.Enabled = false;
            pointCode.Enabled = false;
            // Every setup starts with a face-left backsight in round 1. The setter also updates
            // the point-type label.
            OpticalPointType = OpticalPointType.Backsight;
            faceType = FaceType.FaceLeft;
            face.Text = Resources.GetFaceString(faceType);
            currentRoundIndex = 0;
            round.Text = (currentRoundIndex + 1).ToString(CultureInfo.InvariantCulture);
            measureRoundsDatas.Clear();
            // One empty round entry per configured round. currentRoundIndex indexes into these.
            for (int i = 0; i < traverseSettings.MeasRoundsSettings.NumberOfRounds; i++)
            {
                measureRoundsDatas.Add(new TraverseMeasureRoundsData() { BacksightIncluded = true });
            }
            targetHeight.DistanceText = target.TargetHight.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the combined scale factor at a point. For grid coordinates the point's north,
        /// east and elevation are converted from ground to grid with crs, and the factor is read at
        /// that grid position. Otherwise 1.0 is returned, which leaves distances unscaled. It reads
        /// isGridCoor and crs, so both must be set first.
        /// </summary>
        private double CalcCombinedScaleFactor(PointPoco pointLoad)
        {
            if (isGridCoor)
            {
                var pointGrid = PlateauService.coordSysService.Transform(crs, new double[] { pointLoad.North, pointLoad.East, pointLoad.Elevation }, CoordinateTypes.CoordTypeGroundNEE, CoordinateTypes.CoordTypeGridNEE);
                return PlateauService.coordSysService.GetCombinedFactor(crs, CoordinateTypes.CoordTypeGridNEE, pointGrid[0], pointGrid[1], pointGrid[2]);
            }
            else
            {
                return 1.0;
            }
        }

        /// <summary>
        /// Handles replies from the settings and results screens. A settings Ok reloads settings
        /// and reinitializes, which discards measured rounds. Result replies are Delete, Cancle and
        /// RoundsCompleted, and none of them do anything when the result code is not Ok.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.traverse_settings)
                {
                    if (resultCode == Result.Ok)
                    {
                        traverseSettings = PlateauService.surveyService.GetTraverseSettings();
                        traversePoco.TurnAngleType = traverseSettings.TurnAngleType;
                        InitializeTraverse();
                    }
                }
                else if (requestCode == AtomRequestCode.traverse_measure_rounds_result)
                {
                    if (resultCode == Result.Ok)
                    {
                        // The reply is deserialized from the back-navigation extra. A null result
                        // is ignored.
                        MRResultFeedback result = JsonConvert.DeserializeObject<MRResultFeedback>(data.GetStringExtra(ConstValue.NavBackKey));
                        if (null != result)
                        {
                            if (result.MRResultOprType == MRResultOprationType.Delete)
                            {
                                isCompleted = false;
                                // Delete: the chosen rounds are removed and replaced by blank
                                // ones, and the index moves back by the number deleted.
                                // NumberOfRounds also grows by one, with one more blank entry. For
                                // example, 3 rounds done (index 3) and one deleted gives index 2,
                                // label 3, NumberOfRounds 4 and 4 entries.
                                RemoveRound(result.DeleteIndexes);
                                currentRoundIndex -= result.DeleteIndexes.Count;
                                round.Text = (currentRoundIndex + 1).ToString(CultureInfo.InvariantCulture);
                                viewResult.Visibility = ViewStates.Gone;
                                traverseSettings.MeasRoundsSettings.NumberOfRounds++;
                                measureRoundsDatas.Add(new TraverseMeasureRoundsData() { BacksightIncluded = traverseSettings.MeasRoundsSettings.BacksightIncluded });
                                round.Text = (currentRoundIndex + 1).ToString(CultureInfo.InvariantCulture);
                            }
                            else if (result.MRResultOprType == MRResultOprationType.Cancle)
                            {
                                // Cancle with deletions also clears completion. With no deletions
                                // and all rounds done, the index stays past the last round, so the
                                // results button stays visible.
                                if (result.DeleteIndexes.Count > 0)
                                {
                                    isCompleted = false;
                                }
                                RemoveRound(result.DeleteIndexes);
                                currentRoundIndex -= result.DeleteIndexes.Count;
                                round.Text = (currentRoundIndex + 1).ToString(CultureInfo.InvariantCulture);
                                if (currentRoundIndex > traverseSettings.MeasRoundsSettings.NumberOfRounds-1)
                                {
                                    viewResult.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    viewResult.Visibility = ViewStates.Gone;
                                }
                            }
                            else if (result.MRResultOprType == MRResultOprationType.RoundsCompleted)
                            {
                                // RoundsCompleted: the returned leg is appended for a new leg or
                                // replaces the leg at param.index. The traverse with the same name
                                // is then replaced in the list and saved to the job, and the
                                // points screen opens while this one closes.
                                traversePoint = result.TraversePoint;
                                if (isMeasure)
                                {
                                    traversePoco.Points.Add(traversePoint);
                                }
                                else
                                {
                                    traversePoco.Points[param.index] = traversePoint;
                                }
                                for (int i = 0; i < traverseList.Count; i++)
                                {
                                    if (traversePoco.Name == traverseList[i].Name)
                                    {
                                        traverseList[i] = traversePoco;
                                        PlateauService.jobService.UpdateTraverse(traverseList[i], jobPoco);
                                        var intent = new Intent(this, typeof(TraversePointsActivity));
                                        intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                                        intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ActivityNavParam() { poco = traversePoco, typeActivity = GetType() }));
                                        StartActivity(intent);
                                        this.Close();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<TraverseActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Removes the given rounds and appends as many blank ones, so the list length stays the
        /// same. Indexes are applied one after another, each against the list left by earlier
        /// removals: [0, 1] on rounds A, B, C removes A and then C.
        /// </summary>
        private void RemoveRound(List<int> indexes)
        {
            if (indexes.Count != 0)
            {
                indexes.ForEach(x => { measureRoundsDatas.RemoveAt(x); });
            }
            for (int i = 0; i < indexes.Count; i++)
            {
                measureRoundsDatas.Add(new TraverseMeasureRoundsData() { BacksightIncluded = traverseSettings.MeasRoundsSettings.BacksightIncluded });
            }
        }

        #region  屏蔽按键
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // The up button goes through Exit's confirmation instead of closing directly.
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    Exit();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<TraverseActivity>(this).Error(ex.ToString());
                return false;
            }
        }

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                if (keyCode == Keycode.Back)
                {
                    // Back also asks for confirmation before closing.
                    Exit();
                    return true;
                }
                if (keyCode == Keycode.VolumeDown)
                {
                    // Releasing VolumeDown triggers a measurement, the same as tapping the measure
                    // button.
                    surveyMeasure_Click(null, null);
                    return true;
                }
                return base.OnKeyUp(keyCode, e);
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<TraverseActivity>(this).Error(ex.ToString());
                return false;
            }
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Consuming VolumeDown on key-down stops the system from changing the volume. The
            // key-up event then starts the measurement.
            if (keyCode == Keycode.VolumeDown)
            {
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Asks for confirmation before closing. The message warns about an incomplete leg unless
        /// all rounds are complete. Measured rounds are held only in this activity's fields.
        /// </summary>
        void Exit()
        {
            if (isCompleted)
            {
                BasePopupMethods.AlertConfirm(this, Resource.String.comment_warning_title, Resource.String.message_confirm_exit, () =>
                {
                    this.Close();
                    return true;
                });
            }
            else
            {
                BasePopupMethods.AlertConfirm(this, Resource.String.comment_warning_title, Resource.String.confirm_not_complete_close, () =>
                {
                    this.Close();
                    return true;
                });
            }

        }
        #endregion
    }
}
