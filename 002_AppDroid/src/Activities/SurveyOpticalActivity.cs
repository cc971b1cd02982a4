/*
 * Runs one total-station survey screen in one of three modes, chosen by the serialized parameter
 * in the launching intent: single topographic points, offset points, or repeated measuring rounds
 * over a backsight and a list of foresights. The base activity's setup hooks find the views, fill
 * the spinners and show or hide rows for the mode. Each press of measure starts an asynchronous
 * instrument measurement, and its continuation runs on the UI thread. The continuation either
 * saves the point, keeps it as the reference of a two-step angle offset, or feeds the rounds state
 * machine. That state machine shares currentRoundIndex, currentForesightIndex, faceType,
 * OpticalPointType and measureRoundsDatas, and round 0 supplies the names, codes and methods that
 * later rounds replay.
 */
namespace App.Droid.Activities
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using App.Droid.CustomViews;
    using App.Droid.Methods;
    using App.Droid.Utils;
    using App.Services.Poco;
    using App.Services.Utils;
    using Newtonsoft.Json;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Cross.Mathematic;
    using Brimeto.Ems.Definition;
    using Brimeto.Ems.Lsi;
    using Brimeto.Ems.Units;
    using static Brimeto.Ems.Cross.Log;
    using AlertDialog = Android.App.AlertDialog;
    using Android.Runtime;

    [Activity(
        Label = "SurveyOpticalActivity",
        Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges =
            ConfigChanges.ScreenSize |
            ConfigChanges.Orientation |
            ConfigChanges.KeyboardHidden |
            ConfigChanges.Keyboard)]
    public class SurveyOpticalActivity : AtomBaseActivity
    {
        /// <summary>
        /// Read-only coordinate displays that ShowPosition fills. In MeasureRounds mode FindViews
        /// hides their rows, so round results show only angles and distance.
        /// </summary>
        private DistanceTextView north;
        private DistanceTextView east;
        private DistanceTextView elevation;
        private AngleTextView ha;
        private AngleTextView va;
        private DistanceTextView sd;
        /// <summary>
        /// The precision rows are hidden in FindViews for every mode. ShowPosition still writes
        /// into these views after an angle-and-distance measurement, so values are present if the
        /// rows are ever made visible.
        /// </summary>
        private AngleTextView haPrecision;
        private AngleTextView vaPrecision;
        private DistanceTextView sdPrecision;

        /// <summary>
        /// These rows are visible only in Offset mode. The three distance rows are shown only while
        /// the distance-offset type is selected, which the SelectedOffsetSurveyTypeItem setter
        /// controls.
        /// </summary>
        private TableRow offsetTypeRow;
        private Spinner offsetSurveyType;
        private TableRow leftRightOffsetRow;
        private DistanceEditText leftRightOffset;
        private TableRow backwardForwardOffsetRow;
        private DistanceEditText backwardForwardOffset;
        private TableRow downUpOffsetRow;
        private DistanceEditText downUpOffset;

        /// <summary>
        /// pointName is the name that gets saved. During rounds it is disabled whenever the name is
        /// replayed from round 0, and surveyMeasure_Click checks for an empty name only while the
        /// field is enabled.
        /// </summary>
        private TableRow pointNameRow;
        private EditText pointName;
        private TableRow pointCodeRow;

        /// <summary>
        /// An auto-complete box backed by pointCodeAdapter over PointCodeItems. The list is loaded
        /// from the job's point codes only outside rounds mode.
        /// </summary>
        private AutoCompleteTextView pointCode;        
        /// <summary>
        /// Shown only in MeasureRounds mode. It is filled from the target service at start and on
        /// every OnTargetChanged event, and SurveySavePoint parses it back into the target before
        /// each rounds measurement is processed.
        /// </summary>
        private DistanceEditText targetHeight;
        private Spinner measureMethod;
        private TableRow pointTypeRow;
        private TextView pointType;
        private TableRow faceRow;
        private TextView face;
        private TableRow roundRow;
        private TextView round;
        private Button cancel;
        private Button endFace;
        private Button viewResult;
        private Button measure;

        private ArrayAdapter<string> offsetSurveyTypeAdapter;
        private ArrayAdapter<string> measureMethodAdapter;
        private ArrayAdapter<PointCode> pointCodeAdapter;

        /// <summary>
        /// Deserialized from the launching intent in Initialize. surveyType picks the mode
        /// everywhere in the class, purpose decides whether DoAfterSavePoint returns the point to
        /// the caller, and typeActivity is the screen that receives it.
        /// </summary>
        private SurveyOpticalParam surveyParam;

        private JobPoco jobPoco;
        /// <summary>
        /// The station setup of the active job. It supplies station coordinates, instrument height,
        /// combined scale factor and backsight data to every save and offset calculation. It stays
        /// null when no job is active.
        /// </summary>
        private OpticalStation stationSetup;
        /// <summary>
        /// Passed by reference into GetCrs, which sets it for the job. It is then handed unchanged
        /// to the data service on every save.
        /// </summary>
        private bool isGridCoor = false;
        /// <summary>
        /// Shown when a measurement starts and dismissed in the measurement continuation. Its
        /// cancel callback asks the instrument to cancel, and a toast appears only if that cancel
        /// call succeeds.
        /// </summary>
        private ProgressDialogView progressMeasuring = null;
        private ICrs crs;
        /// <summary>
        /// Read in InitConfig and reread when the settings screen returns Ok. FaceOrder,
        /// ObervationOrder, BacksightIncluded, NumberOfRounds and TwoCDiscrepancy steer the whole
        /// rounds flow.
        /// </summary>
        private MeasureRoundsSettings measureRoundsSettings;
        private OpticalSurveySettings opticalSurveySettings;
        /// <summary>
        /// Becomes true with the first processed rounds measurement. It is sent to the rounds
        /// settings screen as IsOn.
        /// </summary>
        private bool isMeasuringRounds;

        /// <summary>
        /// Zero-based round counter; the round label shows this value plus one. After the last
        /// round is accepted it is incremented once more, to NumberOfRounds, and the results
        /// handler in OnActivityResult tests for that overshoot.
        /// </summary>
        private int currentRoundIndex;
        /// <summary>
        /// Position in round 0's ForesightsF1 list, used both to replay the next foresight's name,
        /// code and method and to pair F1 with F2 measurements. It counts down instead of up in the
        /// Face1F2 high-to-low order once the face is F2.
        /// </summary>
        private int currentForesightIndex;
        /// <summary>
        /// The face the next rounds measurement must be taken on. SurveySavePointMeasureRound
        /// rejects a measurement whose vertical angle maps to the other face, and ChangeFace
        /// toggles this value and updates the face label.
        /// </summary>
        private FaceType faceType;
        /// <summary>
        /// One entry per round, pre-created by InitializeMeasureRounds. Round 0 is filled freely by
        /// the user. Later rounds must follow round 0's foresight count and order, because every
        /// index into them is checked against measureRoundsDatas[0].ForesightsF1.
        /// </summary>
        private List<MeasureRoundsData> measureRoundsDatas;
        /// <summary>
        /// Passed by reference to every AtomPositionMethods.MeasureWithFace call, so its value
        /// carries over from one measurement callback to the next.
        /// </summary>
        private PointPoco f1Point;
        /// <summary>
        /// The first sighting of a two-step angle offset, stored by MeasureRefPointAngleOffset. Its
        /// HD, HA, VA, SDFinal, VAFinal, Elevation and SD feed the offset calculation and are
        /// copied into the saved point.
        /// </summary>
        private PointPoco offsetRefPoint;
        /// <summary>
        /// Offsets entered for a distance offset. Left/right and backward/forward are multiplied by
        /// the combined scale factor, while down/up is kept as entered. For example, 2.000 with a
        /// factor of 0.9996 is stored as 1.9992.
        /// </summary>
        private double offsetLR;
        private double offsetIO;
        private double offsetDU;
        /// <summary>
        /// The type used by the latest measurement. ShowPosition shows distance and coordinates
        /// only for Angleanddistance. SavePoint flags angle-only points outside Offset mode as
        /// ChangeRecord.
        /// </summary>
        private MeasurementType measurementType;
        /// <summary>
        /// True once every round has been accepted, until the results screen reports an edit or a
        /// deletion. Exit picks its leave warning by this value.
        /// </summary>
        private bool isCompleted;

        private List<string> offsetSurveyTypeItems = new List<string>();
        private List<PointCode> pointCodeItems = new List<PointCode>();
        private List<string> measureMethodItems = new List<string>();
        private List<PointCode> pointCodes;
        /// <summary>
        /// Assigned to the job as its point code whenever a point is saved with a blank code, so
        /// the job never keeps the previous code in that case.
        /// </summary>
        private PointCode emptyPointCode;
        /// <summary>
        /// Offset choices are compared by their localized display text throughout the class. This
        /// field therefore holds one of the four resource strings added in InitFields, or null
        /// before any selection.
        /// </summary>
        private string selectedOffsetSurveyTypeItem;
        private PointCode selectedPointCodeItems;
        private string selectedMeasureMethodItem;
		/// <summary>
		/// Backing field for OpticalPointType. It is set through the property so the
		/// backsight/foresight label always follows the value.
		/// </summary>
		private OpticalPointType opticalPointType;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_survey_optical);
        }

        /// <summary>
        /// Reads the survey parameter first because every branch below, and later setup, depends on
        /// surveyType. The intent must carry the serialized parameter under NavToKey. The title and
        /// the action bar layout follow the mode, and the settings action is left out in Offset
        /// mode.
        /// </summary>
        protected override void Initialize()
        {
            surveyParam = JsonConvert.DeserializeObject<SurveyOpticalParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            if (ActionBar != null)
            {
                if (surveyParam.surveyType == SurveyOpticalType.TopoPoint)
                {
                    AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.string_survey_optical_point), PlateauService.jobService.ActiveJob ?? null);
                }
                else if (surveyParam.surveyType == SurveyOpticalType.Offset)
                {
                    AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.string_point_offset), PlateauService.jobService.ActiveJob ?? null);
                }
                else if (surveyParam.surveyType == SurveyOpticalType.MeasureRounds)
                {
                    AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.string_survey_optical_rounds), PlateauService.jobService.ActiveJob ?? null);
                }

                actions = new List<CustomViewAction>();
                // Offset mode has no settings action, so opticalSurveySettings there is only ever
                // read in InitConfig.
                if (surveyParam.surveyType != SurveyOpticalType.Offset)
                {
                    actions.Add(new CustomViewAction(Resource.Drawable.ic_action_setting, ShowSetting));
                }
                actions.Add(new CustomViewAction(Resource.Drawable.ic_action_detail, ShowPreview));
                actions.Add(new CustomViewAction(Resource.Drawable.ic_action_map, ShowMap));

                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, surveyParam.surveyType == SurveyOpticalType.Offset ? Resource.Layout.abs_survey : Resource.Layout.abs_survey_without_em, actions);
            }
            base.Initialize();
        }

        /// <summary>
        /// Rereads the active job every time the screen comes to the front, so a job edited on
        /// another screen is used for the next save.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            jobPoco = PlateauService.jobService.GetActiveJob();
        }

        /// <summary>
        /// Always detaches from the target service, although only MeasureRounds mode subscribes;
        /// removing a handler that was never added is harmless for a C# event. The null checks let
        /// this run even when FindViews never completed.
        /// </summary>
        protected override void DestroyEvents()
        {
            PlateauService.targetService.OnTargetChanged -= TargetService_OnTargetChanged;

            if (offsetSurveyType != null)
            {
                offsetSurveyType.ItemSelected -= offsetSurveyType_ItemSelected;
            }
            if (pointCode != null)
            {
                pointCode.ItemClick -= surveyPointCode_ItemClick;
                pointCode.Click -= surveyPointCode_Click;
            }
            if (measureMethod != null)
            {
                measureMethod.ItemSelected -= MeasureMethod_ItemSelected;
            }
            if (measure != null)
            {
                measure.Click -= surveyMeasure_Click;
            }
            if (cancel != null)
            {
                cancel.Click -= Cancel_Click;
            }
            if (endFace != null)
            {
                endFace.Click -= EndFace_Click;
            }
        }

        /// <summary>
        /// Releases the three spinner and auto-complete adapters and closes the progress dialog, so
        /// it does not outlive the activity.
        /// </summary>
        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(offsetSurveyTypeAdapter);
            BaseDisposeMethods.DisposeAdapter(measureMethodAdapter);
            BaseDisposeMethods.DisposeAdapter(pointCodeAdapter);
            if (progressMeasuring != null)
                progressMeasuring.Dismiss();
        }

        /// <summary>
        /// Looks up every view once into fields, binds the adapters to the backing lists, and hides
        /// the rows that no mode shows at start. Rows that depend on the mode are handled later in
        /// InitConfig.
        /// </summary>
        protected override void FindViews()
        {
            north = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.surveyNorth);
            east = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.surveyEast);
            elevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.surveyElevation);
            if (surveyParam.surveyType == SurveyOpticalType.MeasureRounds)
            {
                ((View)north.Parent).Visibility = ViewStates.Gone;
                ((View)east.Parent).Visibility = ViewStates.Gone;
                ((View)elevation.Parent).Visibility = ViewStates.Gone;
            }
            AtomViewMethods.SwapNorthEast((ViewGroup)north.Parent.Parent, (View)north.Parent, (View)east.Parent);

            ha = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.surveyHa);
            va = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.surveyVa);
            sd = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.surveySd);
            haPrecision = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.surveyHaPrecision);
            vaPrecision = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.surveyVaPrecision);
            sdPrecision = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.surveySdPrecision);
            ((View)haPrecision.Parent).Visibility = ViewStates.Gone;
            ((View)vaPrecision.Parent).Visibility = ViewStates.Gone;
            ((View)sdPrecision.Parent).Visibility = ViewStates.Gone;

            offsetTypeRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.surveyOffsetTypeRow);
            offsetSurveyType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.surveyOffsetType);
            // The adapter wraps the same list that OffsetSurveyTypeItems returns. The
            // CollectionView helpers in InitFields change that list together with the adapter,
            // which keeps the spinner in step.
            offsetSurveyTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.item_spinner, OffsetSurveyTypeItems);
            offsetSurveyTypeAdapter.SetDropDownViewResource(Resource.Layout.item_drop_down_spinner);
            offsetSurveyType.Adapter = offsetSurveyTypeAdapter;

            leftRightOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.surveyLeftRightOffsetRow);
            leftRightOffset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.surveyLeftRightOffset);
            backwardForwardOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.surveyBackwardForwardOffsetRow);
            backwardForwardOffset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.surveyBackwardForwardOffset);
            downUpOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.surveyDownUpOffsetRow);
            downUpOffset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.surveyDownUpOffset);

            pointNameRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.surveyPointNameRow);
            pointName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.surveyPointName);
            // Focus starts on the point name, since it is the first value the user normally edits
            // before measuring.
            pointName.RequestFocus();
            pointCodeRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.surveyPointCodeRow);
            pointCode = BaseViewMethods.FindViewById<AutoCompleteTextView>(viewList, this, Resource.Id.surveyPointCode);
            pointCodeAdapter = new ArrayAdapter<PointCode>(this, Android.Resource.Layout.SimpleDropDownItem1Line, PointCodeItems);
            pointCode.Adapter = pointCodeAdapter;

            targetHeight = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.surveyTargetHeight);
            measureMethod = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.surveyMeasureMethod);
            measureMethodAdapter = new ArrayAdapter<string>(this, Resource.Layout.item_spinner, MeasureMethodItems);
            measureMethodAdapter.SetDropDownViewResource(Resource.Layout.item_drop_down_spinner);
            measureMethod.Adapter = measureMethodAdapter;

            pointTypeRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.surveyPointTypeRow);
            pointType = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.surveyPointType);
            faceRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.surveyFaceRow);
            face = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.surveyFace);
            roundRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.surveyRoundRow);
            round = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.surveyRound);
            cancel = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.surveyCancel);
            // The cancel, end-face and view-result buttons start hidden. The offset second step, a
            // first-round foresight, and completion of all rounds make each of them visible.
            cancel.Visibility = ViewStates.Gone;
			endFace = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.surveyEndFace);
			endFace.Visibility = ViewStates.Gone;
            viewResult = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.surveyViewResult);
            viewResult.Visibility = ViewStates.Gone;
            measure = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.surveyMeasure);
        }

        protected override void InitFields()
        {
            // The dismiss callback of the measuring dialog cancels the instrument measurement. Its
            // continuation is scheduled on the UI context captured here, so the toast can touch
            // the UI safely.
            progressMeasuring = new ProgressDialogView(this, Resource.String.string_measuring, true, false, (o, e) =>
            {
                PlateauService.totalStationService.CancelMeasureAsync().ContinueWith(x =>
                {
                    if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result.IsSuccess())
                        this.ToastShow(Resource.String.string_measuring_cancelled, ToastLength.Short);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            });

            // The order of these four entries matters only for display, because every later choice
            // compares against the resource text, not against a position.
            BaseCollectionMethods.CollectionViewClear(OffsetSurveyTypeItems, offsetSurveyTypeAdapter);
            BaseCollectionMethods.CollectionViewAdd(OffsetSurveyTypeItems, offsetSurveyTypeAdapter, Resources.GetString(Resource.String.string_point_offset));
            BaseCollectionMethods.CollectionViewAdd(OffsetSurveyTypeItems, offsetSurveyTypeAdapter, Resources.GetString(Resource.String.string_point_offset_angle_north));
            BaseCollectionMethods.CollectionViewAdd(OffsetSurveyTypeItems, offsetSurveyTypeAdapter, Resources.GetString(Resource.String.string_point_offset_angle_east));
            BaseCollectionMethods.CollectionViewAdd(OffsetSurveyTypeItems, offsetSurveyTypeAdapter, Resources.GetString(Resource.String.string_point_offset_distance));
            emptyPointCode = new PointCode { Name = string.Empty, UsedTimes = 0 };
        }

        /// <summary>
        /// Configures rows and settings per mode, then loads the measure methods the instrument
        /// supports and the job data. Any exception is only logged, which leaves the remaining
        /// configuration undone.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                if (surveyParam.surveyType == SurveyOpticalType.TopoPoint)
                {
                    SetOffsetSurveyVisiblity(false);
                    pointTypeRow.Visibility = ViewStates.Gone;
                    faceRow.Visibility = ViewStates.Gone;
                    roundRow.Visibility = ViewStates.Gone;
                    ((View)targetHeight.Parent).Visibility = ViewStates.Gone;
					opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();
                }
                else if (surveyParam.surveyType == SurveyOpticalType.Offset)
                {
                    SetOffsetSurveyVisiblity(true);
                    pointTypeRow.Visibility = ViewStates.Gone;
                    faceRow.Visibility = ViewStates.Gone;
                    roundRow.Visibility = ViewStates.Gone;
                    ((View)targetHeight.Parent).Visibility = ViewStates.Gone;
					opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();
                }
                else if (surveyParam.surveyType == SurveyOpticalType.MeasureRounds)
                {
                    // Only rounds mode follows target changes, so the target-height box mirrors
                    // changes made elsewhere while this screen is open.
                    PlateauService.targetService.OnTargetChanged += TargetService_OnTargetChanged;
                    SetOffsetSurveyVisiblity(false);
                    pointTypeRow.Visibility = ViewStates.Visible;
                    faceRow.Visibility = ViewStates.Visible;
                    roundRow.Visibility = ViewStates.Visible;
                    ((View)targetHeight.Parent).Visibility = ViewStates.Visible;
                    measureRoundsDatas = new List<MeasureRoundsData>();
                    measureRoundsSettings = PlateauService.surveyService.GetMeasureRoundsSettings();
                    targetHeight.DistanceText = PlateauService.targetService.GetTarget().TargetHight.ToString(CultureInfo.InvariantCulture);
                }
                // The spinner lists the instrument's supported types as localized strings.
                // AtomTypeParseMethods converts between the string and the enum in both
                // directions, so the list text must round-trip.
                var measureMethodTypes = PlateauService.totalStationService.ListSupportedMeasurementTypes();
                BaseCollectionMethods.CollectionViewClear(MeasureMethodItems, measureMethodAdapter);
                BaseCollectionMethods.CollectionViewAddRange(MeasureMethodItems, measureMethodAdapter, measureMethodTypes.Select(x => AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, (MeasurementType)x)).ToList());
                // Selects the second entry by default, so the instrument must report at least two
                // measurement types for this line to succeed.
                SelectedMeasureMethodItem = MeasureMethodItems[1];

				// With no active job only an alert is shown, and stationSetup and crs stay unset,
				// so measuring later depends on those values being absent.
				jobPoco = PlateauService.jobService.GetActiveJob();
				if (jobPoco != null)
				{
					stationSetup = PlateauService.jobService.GetStationSetup(jobPoco);
                    // Rounds setup runs before GetCrs because it reads the station setup's
                    // backsight to prefill the first name.
                    if (surveyParam.surveyType == SurveyOpticalType.MeasureRounds)
                    {
                        InitializeMeasureRounds();
                    }
                    crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor);
                    // Outside rounds mode the name resumes from the job's last surveyed name. The
                    // code comes from the last surveyed code, or failing that from the job's
                    // stored point code.
                    if (surveyParam.surveyType != SurveyOpticalType.MeasureRounds)
                    {
        				pointName.Text = jobPoco.LastPointNameSurvey;
    					pointName.SetEditTextCursorEnd();

    					pointCodes = PlateauService.jobService.GetPointCodes(jobPoco);
    					BaseCollectionMethods.CollectionViewAddRange(PointCodeItems, pointCodeAdapter, pointCodes);
    					if (!string.IsNullOrWhiteSpace(jobPoco.LastPointCodeSurvey))
    					{
    						pointCode.Text = jobPoco.LastPointCodeSurvey;
    					}
    					else
    					{
    						if (jobPoco.PtCode != null)
    							pointCode.Text = jobPoco.PtCode.Name;
    					}
                    }
				}
				else
				{
					this.AlertOK(Resource.String.string_msg_no_active_job);
				}
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Keeps the target-height box equal to the target service value, formatted invariantly as
        /// DistanceEditText expects.
        /// </summary>
        void TargetService_OnTargetChanged(Services.Utils.OpticalTarget obj)
        {
            targetHeight.DistanceText = obj.TargetHight.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// All handlers are attached here and detached in DestroyEvents. viewResult's handler is
        /// attached here as well.
        /// </summary>
        protected override void InitViews()
        {
            offsetSurveyType.ItemSelected += offsetSurveyType_ItemSelected;
            pointCode.ItemClick += surveyPointCode_ItemClick;
            pointCode.Click += surveyPointCode_Click;
            measureMethod.ItemSelected += MeasureMethod_ItemSelected;
            measure.Click += surveyMeasure_Click;
            cancel.Click += Cancel_Click;
            endFace.Click += EndFace_Click;
            viewResult.Click += ViewResult_Click;
        }

        void ViewResult_Click(object sender, EventArgs e)
        {
            try
            {
                ViewMeaureRoundsResult();
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sends every round's data to the results screen as JSON. The screen's answer (edit,
        /// cancel or completed) comes back through OnActivityResult under
        /// survey_optical_measure_rounds_result.
        /// </summary>
        private void ViewMeaureRoundsResult()
        {
            var param = new MeasureRoundsResultParam();
            param.MeasureRoundsDatas = measureRoundsDatas;
            param.ViewMeasureRoundsResultType = ViewMeasureRoundsResultType.Totalstation;
            param.typeActivity = GetType();
            var nav = new Intent(this, typeof(MeasureRoundsResultActivity));
            nav.PutExtra(Utils.ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            nav.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivityForResult(nav, AtomRequestCode.survey_optical_measure_rounds_result);
        }

        /// <summary>
        /// Ends the open-ended foresight list of round 0. The number of foresights measured so far
        /// becomes the fixed template for every later round, and all later names, codes and methods
        /// are replayed from it. Afterwards the order decides the next step: the two one-face-first
        /// orders move to the next round, while Face1F2 switches to the second face within the
        /// round.
        /// </summary>
        void EndFace_Click(object sender, EventArgs e)
        {
            try
            {
                // With Face2ThenF1 the round cannot be closed on F2, presumably because a
                // foresight still needs its F1 half.
                if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2ThenF1 && faceType == FaceType.F2)
                {
                    this.AlertOK(Resource.String.string_msg_cannot_end_on_face2);
                    return;
                }

                // High-to-low starts the second pass at the last foresight. For example, with
                // three foresights in round 0 the index becomes 2, and the fields show
                // ForesightsF1[2] while ChangeFace below switches to F2.
                if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1F2 && measureRoundsSettings.ObervationOrder == ObervationOrder.FromHighToLow)
                {
                    currentForesightIndex = measureRoundsDatas[0].ForesightsF1.Count - 1;
                    pointName.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex].Name;
                    pointCode.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex].Code;
                    SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].ForesightsF1[currentForesightIndex].MeasurementType);
                }
                else
                {
                    // Otherwise the next measurement repeats from the start of the sequence: the
                    // round's backsight when backsights are included, else the first foresight.
                    if (measureRoundsSettings.BacksightIncluded)
                    {
                        OpticalPointType = OpticalPointType.Backsight;
                        pointName.Text = measureRoundsDatas[0].BacksightF1.Name;
                        pointCode.Text = measureRoundsDatas[0].BacksightF1.Code;
                        SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].BacksightF1.MeasurementType);
                    }
                    else
                    {
                        pointName.Text = measureRoundsDatas[0].ForesightsF1[0].Name;
                        pointCode.Text = measureRoundsDatas[0].ForesightsF1[0].Code;
                        SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].ForesightsF1[0].MeasurementType);
                    }
                }

                // From now on names and codes come from round 0, so the user can no longer edit
                // them, and surveyMeasure_Click skips the empty-name check.
                pointName.Enabled = false;
                pointCode.Enabled = false;
                measureMethod.Enabled = false;

                if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1ThenF2)
                {
                    currentForesightIndex = 0;
                    RoundNext();
                }
                else if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1F2)
                {
        			// Low-to-high resets the index to the first foresight. High-to-low keeps the
        			// last index set above.
        			if (measureRoundsSettings.ObervationOrder == ObervationOrder.FromLowToHigh)
        			{
    					currentForesightIndex = 0;
        			}
                    ChangeFace();
                }
                else if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2ThenF1)
                {
                    currentForesightIndex = 0;
                    RoundNext();
                }

                // The button is hidden because the template is now fixed.
                // SurveySavePointMeasureRound shows it again only for foresights in round 0.
                endFace.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Leaves the second step of an angle offset. Restoring the button text to Measure is what
        /// makes the next press start a new first sighting, because surveyMeasure_Click uses that
        /// text as its state.
        /// </summary>
        void Cancel_Click(object sender, EventArgs e)
        {
            cancel.Visibility = ViewStates.Gone;
            measure.Text = Resources.GetString(Resource.String.string_button_measure);
            offsetSurveyType.Enabled = true;
        }

        /// <summary>
        /// The selected position is compared with the spinner's Tag, so a selection that matches
        /// the stored one is not reapplied. A real change goes through the
        /// SelectedMeasureMethodItem setter.
        /// </summary>
        void MeasureMethod_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedMeasureMethodItem = MeasureMethodItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
            }
        }

        void offsetSurveyType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedOffsetSurveyTypeItem = OffsetSurveyTypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the full code list on a tap, not only after typing.
        /// </summary>
        void surveyPointCode_Click(object sender, EventArgs e)
        {
            try
            {
                (sender as AutoCompleteTextView).ShowDropDown();
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Looks the code up by the text of the tapped row instead of by position, because the
        /// auto-complete filter can change positions.
        /// </summary>
        void surveyPointCode_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if ((int)(sender as AutoCompleteTextView).Tag != e.Position || (sender as AutoCompleteTextView).Tag == null)
                {
                    SelectedPointCodeItems = AtomPocoMethods.GetPocobyName(PointCodeItems, (e.View as TextView).Text);
                }
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// The measure button text doubles as the offset state. While it shows anything other than
        /// Measure, a reference sighting is stored and this press takes the second sighting. Also
        /// runs from the volume-down key with null arguments. Any exception shows a failure alert
        /// and is logged.
        /// </summary>
        void surveyMeasure_Click(object sender, EventArgs e)
        {
            try
            {
                this.HideKeyboard(CurrentFocus);

                if (measure.Text != Resources.GetString(Resource.String.string_button_measure))
                {
                    MeasureOffset();
                }
                else
                {
                    // The name is required only while the field is enabled. Rounds replay names
                    // into disabled fields.
                    if (pointName.Enabled && this.IsInputEmptyOrOnlySpacePopup(pointName.Text, Resource.String.string_msg_no_point_name))
                        return;

                    // In rounds the target height must parse as a number, because SurveySavePoint
                    // writes it into the target before the point is processed.
                    if (surveyParam.surveyType == SurveyOpticalType.MeasureRounds && this.IsNullWhiteSpaceOrNaNPopup(targetHeight.DistanceText, Resource.String.string_survey_target_height))
                        return;

                    if (surveyParam.surveyType == SurveyOpticalType.Offset)
                    {
                        if (selectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_distance))
                        {
                            if (leftRightOffset.DistanceText.IsNullWhiteSpaceOrNaN() || backwardForwardOffset.DistanceText.IsNullWhiteSpaceOrNaN() || downUpOffset.DistanceText.IsNullWhiteSpaceOrNaN())
                            {
                                this.AlertOK(Resource.String.string_msg_no_offset_value);
                                return;
                            }
                            // Horizontal offsets are scaled into grid distances with the setup's
                            // combined scale factor, while the vertical offset is kept as typed.
                            // For example, 1.5 m left with a factor of 1.0002 becomes 1.5003.
                            offsetLR = leftRightOffset.DistanceText.DoubleParse() * stationSetup.CombineScaleFactor;
                            offsetIO = backwardForwardOffset.DistanceText.DoubleParse() * stationSetup.CombineScaleFactor;
                            offsetDU = downUpOffset.DistanceText.DoubleParse();
                            Measure();
                        }
                        else
                        {
                            Measure();
                        }
                    }
                    else
                    {
                        Measure();
                    }
                }
            }
            catch (Exception ex)
            {
                this.AlertOK(Resource.String.string_msg_measure_failed);
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Second step of the three angle-offset types. After the user confirms the
        /// careful-sighting hint, an angle-only measurement is taken and passed to
        /// SurveySavePointOffset. Distance offsets never come here, because they are saved in one
        /// step.
        /// </summary>
        private void MeasureOffset()
        {
            // Stays 0 only if the selection matches none of the three angle types, and then
            // AlertConfirm gets a zero resource id.
            var hint = 0;
            if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset))
            {
                hint = Resource.String.string_msg_measure_point_offset;
            }
            else if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_angle_north))
            {
                hint = Resource.String.string_msg_measure_point_offset_angle_north;
            }
            else if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_angle_east))
            {
                hint = Resource.String.string_msg_measure_point_offset_angle_east;
            }

            // The confirm callback returns true after starting the measurement.
            this.AlertConfirm(Resource.String.string_msg_careful, hint, () =>
            {
                PlateauService.totalStationService.MeasureAsync(new OpticalMeasureParam { MeasurementType = MeasurementType.Angle }).ContinueWith(x =>
                {
                    progressMeasuring.Dismiss();
                    if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                    {
                        if (x.Result != null)
                        {
                            SurveySavePointOffset(x.Result);
                        }
                        else
                        {
                            this.AlertOK(Resource.String.string_msg_measure_failed);
                        }
                    }
                    else
                    {
                        this.AlertOK(Resource.String.string_msg_measure_failed);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
                // Show runs after the continuation is scheduled, yet always before Dismiss. The
                // continuation is queued to the UI context and cannot run until this UI-thread
                // callback has returned.
                progressMeasuring.Show();
                return true;
            });
        }

        /// <summary>
        /// Checks that the second sighting agrees with the reference sighting on the angle the
        /// chosen type holds fixed, then saves through SurveySavePointOffsetHandler. The plain
        /// point offset skips both checks.
        /// </summary>
        private void SurveySavePointOffset(PointPoco position)
        {
            if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_angle_north))
            {
                // For the north variant the two sightings are expected to share a vertical angle,
                // within 1 degree (AngleEqual takes radians). Outside that tolerance the user can still
                // continue after a warning.
                if (!MathTool.AngleEqual(UnitMethods.DegreeToRadian(position.VA), UnitMethods.DegreeToRadian(offsetRefPoint.VA), UnitMethods.DegreeToRadian(1)))
                {
                    // The warning shows the plain absolute vertical-angle difference, with as many
                    // decimals as the system's angle setting, and the continue button still saves.
                    this.AlertConfirm(Resources.GetString(Resource.String.string_alert_title_warning), Resources.GetString(Resource.String.string_msg_pointoffset_vadifference).Replace(ConstValue.StringReplaceX, Math.Abs(position.VA - offsetRefPoint.VA).ToString("F" + Setting.systemSetting.DecimalCount.Angle)), () =>
                    {
                        SurveySavePointOffsetHandler(position);
                        return true;
                    }, null, null, null, true, Resources.GetString(Resource.String.string_button_continue));
                    return;
                }
            }
            else if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_angle_east))
            {
                // For the east variant the two sightings are expected to share a horizontal angle
                // (within 1 degree, across 0/360 too; the warning shows the angle between them).
                if (!MathTool.AngleEqual(UnitMethods.DegreeToRadian(position.HA), UnitMethods.DegreeToRadian(offsetRefPoint.HA), UnitMethods.DegreeToRadian(1)))
                {
                    // IEEERemainder folds the difference into the range −180 to 180 before taking
                    // the absolute value. For example, HA 359.5 against a reference of 0.3 gives
                    // 359.2, which folds to −0.8 and is shown as 0.8.
                    this.AlertConfirm(Resources.GetString(Resource.String.string_alert_title_warning), Resources.GetString(Resource.String.string_msg_pointoffset_hadifference).Replace(ConstValue.StringReplaceX, Math.Abs(Math.IEEERemainder(position.HA - offsetRefPoint.HA, 360)).ToString("F" + Setting.systemSetting.DecimalCount.Angle)), () =>
                    {
                        SurveySavePointOffsetHandler(position);
                        return true;
                    }, null, null, null, true, Resources.GetString(Resource.String.string_button_continue));
                    return;
                }
            }
            SurveySavePointOffsetHandler(position);
        }

        /// <summary>
        /// Combines the reference sighting with the angle-only second sighting into a point. The
        /// reference's horizontal distance is projected along the new vertical angle to give an
        /// implied slope distance, and then one of three algorithm calls derives the coordinates.
        /// </summary>
        private void SurveySavePointOffsetHandler(PointPoco position)
        {
            measurementType = MeasurementType.Angle;
            // Keeps the horizontal distance and swaps in the new zenith angle. For example, HD
            // 50.000 at VA 80° gives 50 / sin 80° ≈ 50.771. A VA near 0 or 180 makes the sine
            // approach zero and the distance blow up.
            var measSD = offsetRefPoint.HD / Math.Sin(UnitMethods.DegreeToRadian(position.VA));
            // The vertical angle is recomputed with the instrument height and a target height of
            // 0, because the second sighting aims at a point with no target on it.
            var closureVa = PlateauService.opticalAlgorithService.CalcVaByInstrumentAndTargetHeight(position.VA, measSD, stationSetup.InstrumentHeight, 0);
            // These locals shadow the view fields of the same names, so filling them changes only
            // the computed values, not the screen.
            double north = 0.0;
            double east = 0.0;
            double elevation = 0.0;

            if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset))
            {
                PlateauService.opticalAlgorithService.CalcPointByAngleOffset(stationSetup.station, offsetRefPoint.SDFinal, offsetRefPoint.VAFinal, position.HA, closureVa, stationSetup.BacksightAzimuth, stationSetup.Backsight.BacksightPointMeasured.HA, stationSetup.CombineScaleFactor, out north, out east, out elevation);
            }
            else if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_angle_north))
            {
                PlateauService.opticalAlgorithService.CalcPointByHorizontalAngleOffset(stationSetup.station, offsetRefPoint.Elevation, offsetRefPoint.VAFinal, offsetRefPoint.SDFinal, position.HA, stationSetup.BacksightAzimuth, stationSetup.Backsight.BacksightPointMeasured.HA, stationSetup.CombineScaleFactor, out north, out east, out elevation);
            }
            else if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_angle_east))
            {
                PlateauService.opticalAlgorithService.CalcPointByVerticalAngleOffset(offsetRefPoint, offsetRefPoint.SDFinal, offsetRefPoint.VAFinal, closureVa, out north, out east, out elevation);
            }
            // If no branch matched, the coordinates remain 0. The slope distance is always
            // replaced by the derived value.
            position.North = north;
            position.East = east;
            position.Elevation = elevation;
            position.SD = measSD;
            SavePoint(position);
        }

        /// <summary>
        /// Starts a measurement of the chosen type and routes the result to SurveySavePoint.
        /// AtomPositionMethods.MeasureWithFace also gets this method as a callback, so it can ask
        /// for a further measurement.
        /// </summary>
        private void Measure()
        {
            // A distance offset needs a measured distance, so the spinner (hidden in Offset mode)
            // is ignored and angle-and-distance is forced.
            if (surveyParam.surveyType == SurveyOpticalType.Offset && SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_distance))
            {
                measurementType = MeasurementType.Angleanddistance;
            }
            else
            {
                measurementType = AtomTypeParseMethods.GetOpticalMeasureMethodType(Resources, SelectedMeasureMethodItem);
            }

            // A faulted, cancelled or null result all end in the same failure alert. Only a
            // completed, non-null result reaches SurveySavePoint.
            PlateauService.totalStationService.MeasureAsync(new OpticalMeasureParam { MeasurementType = measurementType }).ContinueWith(x =>
            {
                progressMeasuring.Dismiss();
                if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                {
                    if (x.Result != null)
                    {
                        SurveySavePoint(x.Result);
                    }
                    else
                    {
                        this.AlertOK(Resource.String.string_msg_measure_failed);
                    }
                }
                else
                {
                    this.AlertOK(Resource.String.string_msg_measure_failed);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            // Shown after scheduling, which is safe for the same reason as in MeasureOffset: the
            // UI-context continuation runs only after this call returns.
            progressMeasuring.Show();
        }

        /// <summary>
        /// Dispatches a finished measurement by mode. The job's point-count limit is checked first,
        /// and nothing is processed once it is exceeded. Exceptions are logged only.
        /// </summary>
        private void SurveySavePoint(PointPoco position)
        {
            try
            {
                if (this.IsPointNumberExceed(jobPoco))
                    return;

                Services.Utils.OpticalTarget targetSetup = PlateauService.targetService.GetTarget();

                // The target height typed for rounds is written into the target service and
                // recorded before the point is computed, so the final point uses that height.
                if (surveyParam.surveyType == SurveyOpticalType.MeasureRounds)
                {
                    targetSetup.TargetHight = targetHeight.DistanceText.DoubleParse();
                    PlateauService.targetService.SetTarget(targetSetup);
                    AtomDataMethods.SaveTargetRecord(targetSetup);
                }

                if (surveyParam.surveyType == SurveyOpticalType.TopoPoint)
                {
                    // Topographic points follow the face order from the optical survey settings
                    // and the current face, and the result is saved by SavePoint.
                    AtomPositionMethods.MeasureWithFace(this, position, measurementType, Measure, SavePoint, opticalSurveySettings.FaceOrder, faceType, ChangeFace, ref f1Point, targetSetup.PrismConstant, targetSetup.TargetHight, stationSetup);
                }
                else if (surveyParam.surveyType == SurveyOpticalType.Offset)
                {
                    if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_distance))
                    {
                        // Offsets always use a single face-1 measurement, whatever the settings. A
                        // distance offset saves directly.
                        AtomPositionMethods.MeasureWithFace(this, position, measurementType, Measure, SavePoint, FaceOrderSurvey.Face1ThenF2, FaceType.F1, ChangeFace, ref f1Point, targetSetup.PrismConstant, targetSetup.TargetHight, stationSetup);
                    }
                    else
                    {
                        // For angle offsets the final callback is MeasureRefPointAngleOffset, so
                        // this first sighting becomes the reference and is not saved.
                        AtomPositionMethods.MeasureWithFace(this, position, measurementType, Measure, MeasureRefPointAngleOffset, FaceOrderSurvey.Face1ThenF2, FaceType.F1, ChangeFace, ref f1Point, targetSetup.PrismConstant, targetSetup.TargetHight, stationSetup);
                    }
                }
                else if (surveyParam.surveyType == SurveyOpticalType.MeasureRounds)
                {
                    SurveySavePointMeasureRound(position, targetSetup);
                }
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Switches the screen into the second offset step. Cancel appears, the button text names
        /// the sighting still needed (which surveyMeasure_Click reads as state), and the reference
        /// sighting is kept and displayed.
        /// </summary>
        private void MeasureRefPointAngleOffset(PointPoco position)
        {
            cancel.Visibility = ViewStates.Visible;
            if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset))
            {
                measure.Text = Resources.GetString(Resource.String.string_button_measure_base_point);
            }
            else if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_angle_north))
            {
                measure.Text = Resources.GetString(Resource.String.string_button_measure_base_point_north);
            }
            else if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_angle_east))
            {
                measure.Text = Resources.GetString(Resource.String.string_button_measure_base_point_east);
            }
            // Locking the type spinner keeps the second sighting's type equal to the reference's,
            // because every later branch reads SelectedOffsetSurveyTypeItem again.
            offsetSurveyType.Enabled = false;
            offsetRefPoint = position;
            ShowPosition(position);
        }

        /// <summary>
        /// Processes one rounds measurement. It rejects the wrong face, computes the final point,
        /// fills metadata, and then stores it as backsight or foresight, F1 or F2. F2 values are
        /// stored only after the tolerance check's callback accepts them.
        /// </summary>
        private void SurveySavePointMeasureRound(PointPoco position, Services.Utils.OpticalTarget target)
        {
            // The face is inferred from the measured vertical angle. A mismatch stops here without
            // changing any index, so the same target must be measured again.
            if (PlateauService.opticalAlgorithService.GetFace(position.VA) != faceType)
            {
                this.AlertOK(Resource.String.string_msg_face_wrong);
                return;
            }

            // Backsights are flagged to GetFinalPoint, which also receives the prism constant,
            // target height and station setup for the final values.
            position = AtomPositionMethods.GetFinalPoint(measurementType, OpticalPointType == OpticalPointType.Backsight, position, target.PrismConstant, target.TargetHight, stationSetup);
            if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1ThenF2)
                position.FaceType = FaceType.F1;
            else
                position.FaceType = FaceType.F1F2;
            isMeasuringRounds = true;
            // The end button may appear only on the first face of the chosen order, on a foresight
            // in round 0, which is when the foresight template is still open.
            if ((measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1ThenF2 || measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1F2) && faceType == FaceType.F1
                        || (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2ThenF1 && faceType == FaceType.F2))
            {
                if (currentRoundIndex == 0 && OpticalPointType == OpticalPointType.Foresight)
                {
                    endFace.Visibility = ViewStates.Visible;
                }
            }

           // The position is shown before name and code are assigned. ShowPosition uses only
           // angles, distances and coordinates.
           ShowPosition(position);

            position.Name = pointName.Text;
            position.Code = pointCode.Text;
            position.InstrumentHeight = stationSetup.InstrumentHeight;
            position.TargetHeight = PlateauService.targetService.GetTarget().TargetHight;
            position.CombineScaleFactor = stationSetup.CombineScaleFactor;

            // Calculate error between fp1 and fp2
            // Then alert the error
            if (OpticalPointType == OpticalPointType.Backsight)
            {
                if (faceType == FaceType.F1)
                {
                    SurveySavePointMeasureRoundBacksightF1(position);
                }
                else
                {
                    // Builds the F1/F2 pairs of all earlier rounds for the same target. For
                    // example, with currentRoundIndex 2, rounds 0 and 1 are added, and the current
                    // round's F1 is passed separately.
                    var f1sAtRound = new List<Tuple<PointPoco, PointPoco>>();
                    for (int i = 0; i < currentRoundIndex; i++)
                    {
                        f1sAtRound.Add(new Tuple<PointPoco, PointPoco>(measureRoundsDatas[i].BacksightF1, measureRoundsDatas[i].BacksightF2));
                    }

                    this.MeasureRoundsF2TolerenceExceed(
                        measureRoundsSettings,
                        measureRoundsDatas[currentRoundIndex].BacksightF1,
                        position,
                        f1sAtRound,
                        () =>
                        {
                            SurveySavePointMeasureRoundBacksightF2(position);
                        });
                }
            }
            else
            {
                if (faceType == FaceType.F1)
                {
                    SurveySavePointMeasureRoundForesightF1(position);
                }
                else
                {
                    var f1sAtRound = new List<Tuple<PointPoco, PointPoco>>();
                    for (int i = 0; i < currentRoundIndex; i++)
                    {
                        f1sAtRound.Add(new Tuple<PointPoco, PointPoco>(measureRoundsDatas[i].ForesightsF1[currentForesightIndex], measureRoundsDatas[i].ForesightsF2[currentForesightIndex]));
                    }

                    this.MeasureRoundsF2TolerenceExceed(
                        measureRoundsSettings,
                        measureRoundsDatas[currentRoundIndex].ForesightsF1[currentForesightIndex],
                        position,
                        f1sAtRound,
                        () =>
                        {
                            SurveySavePointMeasureRoundForesightF2(position);
                        });
                }

            }
        }

        /// <summary>
        /// Stores the backsight's F1 measurement and prepares the fields for the next target. Round
        /// 0 opens the fields for a new foresight name, except in Face2ThenF1, where the backsight
        /// still needs F2 first. Later rounds replay the foresight at currentForesightIndex. The
        /// index and face then advance.
        /// </summary>
        private void SurveySavePointMeasureRoundBacksightF1(PointPoco position)
        {
            position.MeasurementType = measurementType;
            measureRoundsDatas[currentRoundIndex].BacksightF1 = position;
            // In round 0 the next foresight has no template yet, so a new name is derived from the
            // current one with NextNameWithNumber and the code is cleared for the user.
            if (currentRoundIndex == 0)
            {
                if (measureRoundsSettings.FaceOrder != FaceOrderMeasureRounds.Face2ThenF1)
                {
                    pointName.Text = pointName.Text.NextNameWithNumber();
                    pointCode.Text = string.Empty;
                    pointName.Enabled = true;
                    pointCode.Enabled = true;
                }
            }
            else
            {
                // In later rounds the next target is round 0's foresight at the current index,
                // together with its stored method.
                if (measureRoundsSettings.FaceOrder != FaceOrderMeasureRounds.Face2ThenF1)
                {
                    pointName.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex].Name;
                    pointCode.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex].Code;
                    SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].ForesightsF1[currentForesightIndex].MeasurementType);
                }
                pointName.Enabled = false;
                pointCode.Enabled = false;
            }
            MeasureRoundChangeIndexAndFace();
        }

        /// <summary>
        /// Stores the backsight's F2 measurement and prefills the next target. Face1F2 high-to-low
        /// closes the round with the backsight, so the backsight is shown again for the next round.
        /// Face2ThenF1 round 0 opens a new foresight name. Otherwise the next template foresight is
        /// shown.
        /// </summary>
        private void SurveySavePointMeasureRoundBacksightF2(PointPoco position)
        {
            measureRoundsDatas[currentRoundIndex].BacksightF2 = position;
            if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1F2 && measureRoundsSettings.ObervationOrder == ObervationOrder.FromHighToLow)
            {
                pointName.Text = measureRoundsDatas[0].BacksightF1.Name;
                pointCode.Text = measureRoundsDatas[0].BacksightF1.Code;
                SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].BacksightF1.MeasurementType);
            }
            else if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2ThenF1 && currentRoundIndex == 0)
            {
                pointName.Text = pointName.Text.NextNameWithNumber();
                pointCode.Text = string.Empty;
            }
            else
            {
                pointName.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex].Name;
                pointCode.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex].Code;
                SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].ForesightsF1[currentForesightIndex].MeasurementType);
            }
            // Only Face2ThenF1 round 0 needs free input here, because its first foresight is
            // measured right after the backsight's F2.
            if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2ThenF1 && currentRoundIndex == 0)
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
        /// Appends a foresight's F1 measurement. In round 0 the list grows freely and a new name is
        /// offered, except in Face2ThenF1, where the same target still needs F2. In later rounds
        /// the list must follow round 0's template.
        /// </summary>
        private void SurveySavePointMeasureRoundForesightF1(PointPoco position)
        {
            position.MeasurementType = measurementType;
            measureRoundsDatas[currentRoundIndex].ForesightsF1.Add(position);
            if (currentRoundIndex == 0)
            {
                if (measureRoundsSettings.FaceOrder != FaceOrderMeasureRounds.Face2ThenF1)
                {
                    pointName.Text = pointName.Text.NextNameWithNumber();
                    pointCode.Text = string.Empty;
                    pointName.Enabled = true;
                    pointCode.Enabled = true;
                }
                else
                {
                    pointName.Enabled = false;
                    pointCode.Enabled = false;
                }

            }
            else
            {
                // The last template foresight was just measured on F1. In Face1ThenF2, or Face1F2
                // low-to-high, the fields return to the start of the sequence for the next pass.
                if (currentForesightIndex + 1 == measureRoundsDatas[0].ForesightsF1.Count)
                {
                    // Face1F2 high-to-low is left out here, because its next target after the last
                    // F1 is that same last foresight on F2, which is already in the fields.
                    if ((measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1F2 && measureRoundsSettings.ObervationOrder == ObervationOrder.FromLowToHigh) || measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1ThenF2)
                    {
                        if (measureRoundsSettings.BacksightIncluded)
                        {
                            pointName.Text = measureRoundsDatas[0].BacksightF1.Name;
                            pointCode.Text = measureRoundsDatas[0].BacksightF1.Code;
                            SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].BacksightF1.MeasurementType);
                        }
                        else
                        {
                            pointName.Text = measureRoundsDatas[0].ForesightsF1[0].Name;
                            pointCode.Text = measureRoundsDatas[0].ForesightsF1[0].Code;
                            SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].ForesightsF1[0].MeasurementType);
                        }
                    }
                }
                else if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1ThenF2 || measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1F2)
                {
                    pointName.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex + 1].Name;
                    pointCode.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex + 1].Code;
                    SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].ForesightsF1[currentForesightIndex + 1].MeasurementType);
                }
                pointName.Enabled = false;
                pointCode.Enabled = false;
            }
            MeasureRoundChangeIndexAndFace();
        }

        /// <summary>
        /// Stores a foresight's F2 measurement so that ForesightsF2 lines up with ForesightsF1
        /// index by index. High-to-low measures backwards, so each value is inserted at the front.
        /// For example, F1 [A,B,C] measured on F2 as C, then B, then A becomes [A,B,C].
        /// </summary>
        private void SurveySavePointMeasureRoundForesightF2(PointPoco position)
        {
            // Only Face1F2 and Face2ThenF1 add F2 values here. Within this class, Face1ThenF2
            // never switches faceType to F2.
            if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1F2)
            {
                if (measureRoundsSettings.ObervationOrder == ObervationOrder.FromLowToHigh)
                {
                    measureRoundsDatas[currentRoundIndex].ForesightsF2.Add(position);
                }
                else if (measureRoundsSettings.ObervationOrder == ObervationOrder.FromHighToLow)
                {
                    measureRoundsDatas[currentRoundIndex].ForesightsF2.Insert(0, position);
                }
            }
            else if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2ThenF1)
            {
                measureRoundsDatas[currentRoundIndex].ForesightsF2.Add(position);
            }
            // High-to-low walks back toward index 0 on F2, then closes with the backsight if
            // included, or otherwise with the first foresight.
            if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1F2 && measureRoundsSettings.ObervationOrder == ObervationOrder.FromHighToLow)
            {

                if (currentForesightIndex > 0)
                {
                    pointName.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex - 1].Name;
                    pointCode.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex - 1].Code;
                    SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].ForesightsF1[currentForesightIndex - 1].MeasurementType);
                }
                else if (measureRoundsSettings.BacksightIncluded)
                {
                    pointName.Text = measureRoundsDatas[0].BacksightF1.Name;
                    pointCode.Text = measureRoundsDatas[0].BacksightF1.Code;
                    SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].BacksightF1.MeasurementType);
                }
                else
                {
                    pointName.Text = measureRoundsDatas[0].ForesightsF1[0].Name;
                    pointCode.Text = measureRoundsDatas[0].ForesightsF1[0].Code;
                    SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].ForesightsF1[0].MeasurementType);
                }
            }
            else if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2ThenF1 && currentRoundIndex == 0)
            {
                pointName.Text = pointName.Text.NextNameWithNumber();
                pointCode.Text = string.Empty;
            }
			else if (currentForesightIndex + 1 == measureRoundsDatas[0].ForesightsF1.Count)
			{
                if (measureRoundsSettings.BacksightIncluded)
                {
                    pointName.Text = measureRoundsDatas[0].BacksightF1.Name;
                    pointCode.Text = measureRoundsDatas[0].BacksightF1.Code;
                    SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].BacksightF1.MeasurementType);
                }
                else
                {
                    pointName.Text = measureRoundsDatas[0].ForesightsF1[0].Name;
                    pointCode.Text = measureRoundsDatas[0].ForesightsF1[0].Code;
                    SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].ForesightsF1[0].MeasurementType);
                }
			}
            else
            {
                pointName.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex + 1].Name;
                pointCode.Text = measureRoundsDatas[0].ForesightsF1[currentForesightIndex + 1].Code;
                SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].ForesightsF1[currentForesightIndex + 1].MeasurementType);
            }
            // Free input again only for Face2ThenF1 round 0, which offers a new foresight name
            // after each completed F1/F2 pair.
            if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2ThenF1 && currentRoundIndex == 0)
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
        /// Advances the rounds state after each stored measurement: it moves the foresight index,
        /// switches between backsight and foresight, changes the face, and closes rounds through
        /// RoundNext. For example, with Face1F2 low-to-high, a backsight and 2 foresights in round
        /// 1, the order is BS F1, FS0 F1, FS1 F1, then a face change to F2 and back to the
        /// backsight, then BS F2, FS0 F2, FS1 F2, then RoundNext.
        /// </summary>
        private void MeasureRoundChangeIndexAndFace()
        {
            if (OpticalPointType == OpticalPointType.Backsight)
            {
                // With Face1ThenF2, this method never changes the face. The backsight always leads
                // straight to foresight 0.
                if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1ThenF2)
                {
                    currentForesightIndex = 0;
                    OpticalPointType = OpticalPointType.Foresight;
                }
                else if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1F2)
                {
                    if (measureRoundsSettings.ObervationOrder == ObervationOrder.FromLowToHigh)
                    {
                        currentForesightIndex = 0;
                        OpticalPointType = OpticalPointType.Foresight;
                    }
                    else
                    {
                        if (faceType == FaceType.F1)
                        {
                            currentForesightIndex = 0;
                            OpticalPointType = OpticalPointType.Foresight;
                        }
                        else
                        {
                            RoundNext();
                            ChangeFace();
                        }
                    }
                }
                else if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2ThenF1)
                {
                    if (faceType == FaceType.F2)
                    {
                        currentForesightIndex = 0;
                        OpticalPointType = OpticalPointType.Foresight;
                    }
                    ChangeFace();
                }
            }
            else
            {
                // Round 0 of Face1ThenF2 just counts foresights up, because the list stays open
                // until EndFace_Click closes it.
                if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1ThenF2)
                {
                    if (currentRoundIndex == 0)
                    {
                        currentForesightIndex++;
                    }
                    else
                    {
                        if (currentForesightIndex == measureRoundsDatas[0].ForesightsF1.Count - 1)
                        {
                            currentForesightIndex = 0;
                            RoundNext();
                            if (measureRoundsSettings.BacksightIncluded)
                                OpticalPointType = OpticalPointType.Backsight;
                        }
                        else
                        {
                            currentForesightIndex++;
                        }
                    }
                }
                else if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1F2)
                {
                    // Low-to-high walks each face from index 0 to the last foresight. The round
                    // closes only after the F2 pass.
                    if (measureRoundsSettings.ObervationOrder == ObervationOrder.FromLowToHigh)
                    {
                        if (currentRoundIndex == 0)
                        {
                            if (faceType == FaceType.F2 && currentForesightIndex == measureRoundsDatas[0].ForesightsF1.Count - 1)
                            {
                                currentForesightIndex = 0;
                                RoundNext();
                                ChangeFace();
                                if (measureRoundsSettings.BacksightIncluded)
                                    OpticalPointType = OpticalPointType.Backsight;
                            }
                            else
                            {
                                currentForesightIndex++;
                            }
                        }
                        else
                        {
                            if (currentForesightIndex == measureRoundsDatas[0].ForesightsF1.Count - 1)
                            {
                                currentForesightIndex = 0;
                                if (faceType == FaceType.F2)
                                    RoundNext();
                                ChangeFace();
                                if (measureRoundsSettings.BacksightIncluded)
                                    OpticalPointType = OpticalPointType.Backsight;
                            }
                            else
                            {
                                currentForesightIndex++;
                            }
                        }
                    }
                    else
                    {
                        // High-to-low goes up on F1 and back down on F2. In round 0, F1 stays
                        // open-ended until EndFace_Click. After index 0 on F2, the backsight
                        // follows if included, otherwise the round closes.
                        if (currentRoundIndex == 0)
                        {
                            if (faceType == FaceType.F2)
                            {
                                if (currentForesightIndex == 0)
                                {
                                    if (measureRoundsSettings.BacksightIncluded)
                                    {
                                        OpticalPointType = OpticalPointType.Backsight;
                                    }
                                    else
                                    {
                                        RoundNext();
                                        ChangeFace();
                                    }
                                }
                                else
                                {
                                    currentForesightIndex--;
                                }
                            }
                            else
                            {
                                currentForesightIndex++;
                            }
                        }
                        else
                        {
                            if (faceType == FaceType.F1)
                            {
                                if (currentForesightIndex == measureRoundsDatas[0].ForesightsF1.Count - 1)
                                {
                                    ChangeFace();
                                }
                                else
                                {
                                    currentForesightIndex++;
                                }
                            }
                            else
                            {
                                if (currentForesightIndex == 0)
                                {
                                    if (measureRoundsSettings.BacksightIncluded)
                                    {
                                        OpticalPointType = OpticalPointType.Backsight;
                                    }
                                    else
                                    {
                                        RoundNext();
                                        ChangeFace();
                                    }
                                }
                                else
                                {
                                    currentForesightIndex--;
                                }
                            }
                        }
                    }
                }
                else if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2ThenF1)
                {
                    // Face2ThenF1 flips the face after every measurement and advances the index
                    // only after the F2 half. Each foresight is therefore measured on F1 and then
                    // F2 back to back, and the round closes after the last foresight's F2.
                    if (currentRoundIndex == 0)
                    {
                        if (faceType == FaceType.F2)
                        {
                            currentForesightIndex++;
                        }
                    }
                    else
                    {
                        if (currentForesightIndex == measureRoundsDatas[0].ForesightsF1.Count - 1 && faceType == FaceType.F2)
                        {
                            currentForesightIndex = 0;
                            RoundNext();
                            if (measureRoundsSettings.BacksightIncluded)
                                OpticalPointType = OpticalPointType.Backsight;
                        }
                        else if (faceType == FaceType.F2)
                        {
                            currentForesightIndex++;
                        }
                    }

                    ChangeFace();
                }
            }
        }

        /// <summary>
        /// Toggles between F1 and F2 and refreshes the face label. It must not be called twice for
        /// one step, because a second call would undo the first.
        /// </summary>
        private void ChangeFace()
        {
            if (faceType == FaceType.F1)
            {
                faceType = FaceType.F2;
            }
            else
            {
                faceType = FaceType.F1;
            }
            face.Text = AtomTypeParseMethods.GetFaceString(Resources, faceType);
        }

        /// <summary>
        /// Closes the current round. Face1ThenF2 moves on directly. The other orders first check
        /// the round's 2C discrepancy against the setting, then either accept the round or clear
        /// its foresights for remeasuring.
        /// </summary>
        private void RoundNext()
        {
            if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1ThenF2)
            {
                RoundNextHandler();
            }
            else
            {
                this.TwoCDiscrepancyExceedTolerance(
                    measureRoundsDatas[currentRoundIndex],
                    measureRoundsSettings.TwoCDiscrepancy,
                    () =>
                    {
                        RoundNextHandler();
                    },
                    () =>
                    {
                        RoundNextCancelHandler();
                    });
            }
        }

        /// <summary>
        /// Moves to the next round, or finishes. On the last index the round counter still
        /// increments, to NumberOfRounds, which marks completion, and the results screen opens.
        /// Otherwise the fields are prefilled with the start of round 0's sequence.
        /// </summary>
        private void RoundNextHandler()
        {
            if (IsMeasureRoundCompleted())
            {
                isCompleted = true;
                viewResult.Visibility = ViewStates.Visible;

                // The overshoot is what OnActivityResult compares against NumberOfRounds − 1 when
                // deciding whether to show the results button.
                currentRoundIndex++;
                this.ToastShow(Resource.String.string_msg_all_rounds_completed, Android.Widget.ToastLength.Short);
                ViewMeaureRoundsResult();
                return;
            }
            else
            {
                // The placeholder gets the index plus one before incrementing. Leaving index 0
                // therefore inserts "1", and the round label then reads "2".
                this.ToastShow(Resources.GetString(Resource.String.string_msg_next_round).Replace(ConstValue.StringReplaceX, (currentRoundIndex + 1).ToString(CultureInfo.InvariantCulture)), Android.Widget.ToastLength.Short);
                currentRoundIndex++;
                round.Text = (currentRoundIndex + 1).ToString(CultureInfo.InvariantCulture);
            }
            if (measureRoundsSettings.BacksightIncluded)
            {
                OpticalPointType = OpticalPointType.Backsight;
                pointName.Text = measureRoundsDatas[0].BacksightF1.Name;
                pointCode.Text = measureRoundsDatas[0].BacksightF1.Code;
                SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].BacksightF1.MeasurementType);
            }
            else
            {
                pointName.Text = measureRoundsDatas[0].ForesightsF1[0].Name;
                pointCode.Text = measureRoundsDatas[0].ForesightsF1[0].Code;
                SelectedMeasureMethodItem = AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, measureRoundsDatas[0].ForesightsF1[0].MeasurementType);
            }
        }

        /// <summary>
        /// Runs when the 2C check is rejected. It empties the current round's foresight lists so
        /// they are measured again. The backsight values stay in place until the next backsight
        /// measurement overwrites them. Round 0 without a backsight reopens free name input,
        /// because its template was just cleared.
        /// </summary>
        private void RoundNextCancelHandler()
        {
            // Clearing round 0 also clears the template that later rounds index into.
            measureRoundsDatas[currentRoundIndex].ForesightsF1.Clear();
            measureRoundsDatas[currentRoundIndex].ForesightsF2.Clear();
            if (measureRoundsSettings.BacksightIncluded)
            {
                OpticalPointType = OpticalPointType.Backsight;
                pointName.Enabled = false;
                pointCode.Enabled = false;
                if (currentRoundIndex == 0)
                {
                    if (stationSetup.Backsight.BacksightPoint == null)
                    {
                         pointName.Text = string.Empty;
                         pointCode.Text = string.Empty;
                    }
                    else
                    {
                         pointName.Text = stationSetup.Backsight.BacksightPoint.Name;
                         pointCode.Text = stationSetup.Backsight.BacksightPoint.Code;
                    }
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
                    pointName.Text = measureRoundsDatas[0].ForesightsF1[0].Name;
                    pointCode.Text = measureRoundsDatas[0].ForesightsF1[0].Code;
                    pointName.Enabled = false;
                    pointCode.Enabled = false;
                }
            }
        }

        /// <summary>
        /// True while the last zero-based round is open. For example, NumberOfRounds 3 is complete
        /// when the index is 2.
        /// </summary>
        private bool IsMeasureRoundCompleted()
        {
            if (currentRoundIndex == measureRoundsSettings.NumberOfRounds - 1)

                return true;
            else
                return false;
        }

        /// <summary>
        /// Final save for topographic and offset points. Rounds measurements are never passed here;
        /// they stay in measureRoundsDatas. Offsets get their coordinates or sighting details
        /// first, then every point gets name, code, station, target and time metadata and is
        /// written through the data service with the job's CRS.
        /// </summary>
        private void SavePoint(PointPoco position)
        {
            if (surveyParam.surveyType == SurveyOpticalType.Offset)
            {
                if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_distance))
                {
                    // Local names shadow the coordinate view fields. The distance offset is
                    // applied from the station to the measured point using the stored offsets.
                    double north = 0, east = 0, elevation = 0;
                    PlateauService.opticalAlgorithService.CalcPointByDistanceOffset(stationSetup.station, position, offsetLR, offsetIO, offsetDU, out north, out east, out elevation);
                    position.North = north;
                    position.East = east;
                    position.Elevation = elevation;

                    position.LeftRightOffset = offsetLR;
                    position.InOutOffset = offsetIO;
                    position.DownUpOffset = offsetDU;
                }
                else
                {
                    // Angle offsets store the final sighting as the second angles and the
                    // reference sighting as the first, including the reference slope distance.
                    position.SecondHA = position.HA;
                    position.SecondVA = position.VA;
                    position.FirstHA = offsetRefPoint.HA;
                    position.FirstVA = offsetRefPoint.VA;
                    position.FirstSD = offsetRefPoint.SD;
                }
                // Both sightings are recorded as face 1, matching the forced single-face
                // measurement in SurveySavePoint.
                position.FirstFaceType = FaceType.F1;
                position.SecondFaceType = FaceType.F1;
                cancel.Visibility = ViewStates.Gone;
                measure.Text = Resources.GetString(Resource.String.string_button_measure);
                offsetSurveyType.Enabled = true;
            }
            position.Name = pointName.Text;
            position.Code = pointCode.Text;
            position.SourceType = FeatureSourceType.ManualTS;
            // An angle-only measurement outside Offset mode is flagged ChangeRecord. Offset points
            // count as normal even though their last sighting was angle-only.
            position.Flags = measurementType == MeasurementType.Angle && surveyParam.surveyType != SurveyOpticalType.Offset ? FeatureFlag.ChangeRecord : FeatureFlag.Normal;
            // The dataset is chosen from the job's dataset list by source type, so every point
            // from this screen lands in the manual total-station dataset.
            position.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(position.SourceType, jobPoco.DataSetList);
            position.CoordinateType = CoordinateType.Grid;
            position.InstrumentHeight = stationSetup.InstrumentHeight;
            position.TargetHeight = PlateauService.targetService.GetTarget().TargetHight;
            position.CombineScaleFactor = stationSetup.CombineScaleFactor;
            position.StationName = stationSetup.station.Name;
            position.StationNorth = stationSetup.station.North;
            position.StationEast = stationSetup.station.East;
            position.StationElevation = stationSetup.station.Elevation;
            // Both timestamps use the same UTC moment of saving, not the time of measurement.
            position.TimeStampStart = DateTime.UtcNow;
            position.TimeStampEnd = DateTime.UtcNow;
            position.PointCreationType = GetPointCreationType();

            AtomPositionMethods.ConfigTotalStationPositionLinkNames(position, stationSetup, PlateauService.targetService.GetTarget(), true);

            // Coordinates are marked grid above. The job CRS, the default CRS and isGridCoor go to
            // the data service. Only on success does the screen advance the name and play the
            // success sound.
            var status = PlateauService.dataService.SavePoint(position, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor);
            if (status.Status.IsSuccess())
            {
                DoAfterSavePoint(position);
                AudioMethods.PlaySuccess(ApplicationContext);
            }
            else
            {
                BaseValidateMethods.ShowSaveFailResult(this, status, Resource.String.string_msg_savepoint_fail);
            }
        }

        /// <summary>
        /// Maps the mode and offset type to the creation type stored with the point. Every
        /// non-offset point, and an offset whose type matches none of the four strings, counts as
        /// measured by angle and distance.
        /// </summary>
        private PointCreationType GetPointCreationType()
        {
            if (surveyParam.surveyType == SurveyOpticalType.Offset)
            {
                if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_distance))
                {
                    return PointCreationType.Set_by_3d_Distance_Offset;
                }
                else if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset))
                {
                    return PointCreationType.Set_by_angle_distance_BaseElevation;
                }
                else if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_angle_north))
                {
                    return PointCreationType.Set_by_angle_distance_BaseElevationNorth;
                }
                else if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_angle_east))
                {
                    return PointCreationType.Set_by_angle_distance_BaseElevationEast;
                }
            }
            return PointCreationType.Measured_by_angle_and_distance;
        }

        /// <summary>
        /// After a successful save, shows the point, proposes the next name, and records the code's
        /// use. When the screen was opened to pick a point, it hands the point back and closes.
        /// </summary>
        private void DoAfterSavePoint(PointPoco position)
        {
            ShowPosition(position);
            pointName.Text = pointName.Text.NextNameWithNumber();
            pointName.SetEditTextCursorEnd();
            SavePointCode();

            // If nav from other screen
            if (surveyParam.purpose == SurveyPurpose.Select || surveyParam.purpose == SurveyPurpose.SelectOverlapSurvey)
            {
                // The saved point goes back as JSON under NavBackKey. The job's last name and code
                // are saved before closing, because Exit is bypassed here.
                var requestToParent = new Intent(this, surveyParam.typeActivity);
                requestToParent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(position));
                SetResult(Result.Ok, requestToParent);
                SaveJob();
                Close();
            }
        }

        /// <summary>
        /// Clears every value first, so fields from a previous measurement never linger when the
        /// new one carries less data.
        /// </summary>
        private void ShowPosition(PointPoco position)
        {
            north.DistanceText = string.Empty;
            east.DistanceText = string.Empty;
            elevation.DistanceText = string.Empty;
            ha.AngleText = string.Empty;
            va.AngleText = string.Empty;
            sd.DistanceText = string.Empty;
            haPrecision.AngleText = string.Empty;
            vaPrecision.AngleText = string.Empty;
            sdPrecision.DistanceText = string.Empty;

            // Angles are always shown. Coordinates, slope distance and precisions are shown only
            // when a distance was measured.
            ha.AngleText = position.HA.ToString(CultureInfo.InvariantCulture);
            va.AngleText = position.VA.ToString(CultureInfo.InvariantCulture);
            if (measurementType == MeasurementType.Angleanddistance)
            {
                north.DistanceText = position.North.ToString(CultureInfo.InvariantCulture);
                east.DistanceText = position.East.ToString(CultureInfo.InvariantCulture);
                elevation.DistanceText = position.Elevation.ToString(CultureInfo.InvariantCulture);
                sd.DistanceText = position.SD.ToString(CultureInfo.InvariantCulture);
                haPrecision.AngleText = position.HAPrecision.ToString(CultureInfo.InvariantCulture);
                vaPrecision.AngleText = position.VAPrecision.ToString(CultureInfo.InvariantCulture);
                sdPrecision.DistanceText = position.SDPrecision.ToString(CultureInfo.InvariantCulture);
            }
            // Offset points show coordinates even after an angle-only sighting, because their
            // coordinates were computed rather than measured.
            if (surveyParam.surveyType == SurveyOpticalType.Offset)
            {
                north.DistanceText = position.North.ToString(CultureInfo.InvariantCulture);
                east.DistanceText = position.East.ToString(CultureInfo.InvariantCulture);
                elevation.DistanceText = position.Elevation.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Records use of the typed code. A code whose name matches exactly gets its UsedTimes
        /// increased and becomes the job's code. An unknown code is added with UsedTimes 0,
        /// persisted through UpdatePointCodes and added to the auto-complete list.
        /// </summary>
        private void SavePointCode()
        {
            if (!string.IsNullOrWhiteSpace(pointCode.Text))
            {
                int i = 0;
                // The loop index is declared outside the loop so the check below can tell "found"
                // (break before Count) from "not found" (index reaches Count).
                for (i = 0; i < pointCodes.Count; i++)
                {
                    if (pointCodes[i].Name == pointCode.Text)
                    {
                        pointCodes[i].UsedTimes++;
                        jobPoco.PtCode = pointCodes[i];
                        break;
                    }
                }
                if (i >= pointCodes.Count)
                {
                    var newPointcode = new PointCode { Name = pointCode.Text, UsedTimes = 0 };
                    jobPoco.PtCode = newPointcode;
                    pointCodes.Add(newPointcode);
                    PlateauService.jobService.UpdatePointCodes(pointCodes, jobPoco);
                    BaseCollectionMethods.CollectionViewAdd(PointCodeItems, pointCodeAdapter, newPointcode);
                }
            }
            else
            {
                // A blank code sets the shared empty code instead of leaving the previous one on
                // the job.
                jobPoco.PtCode = emptyPointCode;
            }
        }

        /// <summary>
        /// Shows the offset type row only in Offset mode and hides the measure method row there,
        /// since offsets choose their own type. The three distance rows always start hidden, and
        /// selecting the distance type shows them.
        /// </summary>
        private void SetOffsetSurveyVisiblity(bool visible)
        {
            offsetTypeRow.Visibility = BaseViewMethods.GetVisblility(visible);
            leftRightOffsetRow.Visibility = BaseViewMethods.GetVisblility(false);
            backwardForwardOffsetRow.Visibility = BaseViewMethods.GetVisblility(false);
            downUpOffsetRow.Visibility = BaseViewMethods.GetVisblility(false);
            ((View)measureMethod.Parent).Visibility = BaseViewMethods.GetVisblility(!visible);
        }

        public List<string> OffsetSurveyTypeItems { get { return offsetSurveyTypeItems; } set { offsetSurveyTypeItems = value; } }
        /// <summary>
        /// Setting the text moves the spinner to the matching entry. The value is stored and the
        /// distance rows updated only if SetSpinnerSelection reports success, so an unknown text
        /// leaves the previous selection in place.
        /// </summary>
        public string SelectedOffsetSurveyTypeItem
        {
            get { return selectedOffsetSurveyTypeItem; }
            set
            {
                if (offsetSurveyType.SetSpinnerSelection(BaseCollectionMethods.GetConstIndex(OffsetSurveyTypeItems, value)))
                {
                    selectedOffsetSurveyTypeItem = value;
                    if (SelectedOffsetSurveyTypeItem == Resources.GetString(Resource.String.string_point_offset_distance))
                    {
                        SetOffsetSurveyTypeVisiblity(true);
                    }
                    else
                    {
                        SetOffsetSurveyTypeVisiblity(false);
                    }
                }
            }
        }

        private void SetOffsetSurveyTypeVisiblity(bool visible)
        {
            leftRightOffsetRow.Visibility = BaseViewMethods.GetVisblility(visible);
            backwardForwardOffsetRow.Visibility = BaseViewMethods.GetVisblility(visible);
            downUpOffsetRow.Visibility = BaseViewMethods.GetVisblility(visible);
        }

        public List<PointCode> PointCodeItems { get { return pointCodeItems; } set { pointCodeItems = value; } }
        public PointCode SelectedPointCodeItems { get { return selectedPointCodeItems; } set { selectedPointCodeItems = value; } }

        public List<string> MeasureMethodItems { get { return measureMethodItems; } set { measureMethodItems = value; } }
        /// <summary>
        /// Like the offset setter, the stored text changes only when the spinner accepts the index.
        /// Rounds use this to replay each target's measure method from round 0.
        /// </summary>
        public string SelectedMeasureMethodItem
        {
            get { return selectedMeasureMethodItem; }
            set
            {
                if (measureMethod.SetSpinnerSelection(BaseCollectionMethods.GetConstIndex(MeasureMethodItems, value)))
                {
                    selectedMeasureMethodItem = value;
                }
            }
        }

        /// <summary>
        /// Setting the point type also sets the label text. A value other than Backsight or
        /// Foresight leaves the label unchanged.
        /// </summary>
        public OpticalPointType OpticalPointType
        {
            get { return opticalPointType; }
            set
            {
                opticalPointType = value;
                if (opticalPointType == OpticalPointType.Backsight)
                {
                    pointType.Text = Resources.GetString(Resource.String.string_backsight);
                }
                else if (opticalPointType == OpticalPointType.Foresight)
                {
                    pointType.Text = Resources.GetString(Resource.String.string_foresight);
                }
            }
        }

        /// <summary>
        /// Opens the rounds settings in MeasureRounds mode, telling it whether rounds are under
        /// way, and the optical survey settings otherwise. An Ok result reloads settings in
        /// OnActivityResult. In rounds mode that also restarts rounds and discards every
        /// measurement so far.
        /// </summary>
        void ShowSetting(object sender, EventArgs e)
        {
            Intent nav;
            if (surveyParam.surveyType == SurveyOpticalType.MeasureRounds)
            {
                MeasureRoundsSettingsParam param = new MeasureRoundsSettingsParam();
                param.IsOn = isMeasuringRounds;
                param.typeActivity = GetType();
                nav = new Intent(this, typeof(MeasureRoundsSettingsActivity));
                nav.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            }
            else
            {
                nav = new Intent(this, typeof(OpticalSurveySettingsActivity));
                nav.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new OpticalSurveySettingsParam { typeActivity = GetType(), isStakeout = false }));
            }
            // ClearTop with SingleTop reuses an existing settings screen instance instead of
            // stacking another.
            nav.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            this.StartActivityForResult(nav, AtomRequestCode.survey_optical_settings);
        }

        /// <summary>
        /// Opens the point list limited to the active job.
        /// </summary>
        void ShowPreview(object sender, EventArgs e)
        {
            AtomNavMethods.StartDataPointsActivity(this, new ViewPointsParam { typeActivity = GetType(), viewPointsType = ViewPointsType.ViewOnlyActiveJob }, AtomRequestCode.survey_optical_preview);
        }

        /// <summary>
        /// Centres the map on the setup station. Without a station setup the exception is only
        /// logged.
        /// </summary>
        public void ShowMap(object sender, EventArgs e)
        {
            try
            {
                MapParam param = new MapParam();
                param.centerPoint = stationSetup.station;
                param.operationType = MapOperationType.ViewAll;
                param.typeActivity = GetType();

                Intent nav = new Intent(this, typeof(MapActivity));
                nav.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                nav.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(nav);
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Resets the rounds state: the first target, face F1, round 1, foresight 0, the end-button
        /// label, and one empty data entry per configured round. InitConfig calls it, and so does
        /// an Ok result from the settings screen.
        /// </summary>
        void InitializeMeasureRounds()
        {
            if (measureRoundsSettings.BacksightIncluded)
            {
                // The backsight name comes from the station setup. Without a backsight point, the
                // name stays empty yet disabled, so the empty-name check in surveyMeasure_Click
                // does not apply.
                if (stationSetup.Backsight.BacksightPoint == null)
                {
                    pointName.Text = string.Empty;    
                    pointCode.Text = string.Empty;
                }
                else
                {
                    pointName.Text = stationSetup.Backsight.BacksightPoint.Name;
                    pointCode.Text = stationSetup.Backsight.BacksightPoint.Code;
                }
                pointName.Enabled = false;
                pointCode.Enabled = false;
                OpticalPointType = OpticalPointType.Backsight;
            }
            else
            {
                pointName.Text = string.Empty;
                pointCode.Text = string.Empty;
                pointName.Enabled = true;
                pointCode.Enabled = true;
                OpticalPointType = OpticalPointType.Foresight;
            }

            faceType = FaceType.F1;
            face.Text = AtomTypeParseMethods.GetFaceString(Resources, faceType);

            currentRoundIndex = 0;
            round.Text = (currentRoundIndex + 1).ToString(CultureInfo.InvariantCulture);
            currentForesightIndex = 0;

            // The one-face-first orders end the whole first round with this button, while Face1F2
            // ends only the F1 pass. This matches the RoundNext and ChangeFace calls in
            // EndFace_Click.
            if (measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face1ThenF2
              || measureRoundsSettings.FaceOrder == FaceOrderMeasureRounds.Face2ThenF1)
            {
                endFace.Text = Resources.GetString(Resource.String.string_button_end_round);
            }
            else
            {
                endFace.Text = Resources.GetString(Resource.String.string_button_end_face);
            }
            // Any earlier rounds data is dropped, so reloading settings always restarts from round
            // 1.
            measureRoundsDatas.Clear();
            for (int i = 0; i < measureRoundsSettings.NumberOfRounds; i++)
            {
                measureRoundsDatas.Add(new MeasureRoundsData
                {
                    BacksightIncluded = measureRoundsSettings.BacksightIncluded,
                    ForesightsF1 = new List<PointPoco>(),
                    ForesightsF2 = new List<PointPoco>(),
                });
            }
        }

        /// <summary>
        /// Handles the settings and rounds-results screens. After an Ok from the results screen,
        /// Edit deletes rounds and adds one more round to measure. Cancel deletes the chosen rounds
        /// and shows the results button only if every round is still measured. RoundsCompleted
        /// closes this screen.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                if (requestCode == AtomRequestCode.survey_optical_settings)
                {
                    if (resultCode == Result.Ok)
                    {
                        if (surveyParam.surveyType == SurveyOpticalType.MeasureRounds)
                        {
                            measureRoundsSettings = PlateauService.surveyService.GetMeasureRoundsSettings();
                            InitializeMeasureRounds();
                        }
                        else
                        {
                            opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();
                        }
                    }
                }
                else if (requestCode == AtomRequestCode.survey_optical_measure_rounds_result)
                {
                    if (resultCode == Result.Ok)
                    {
                        var mrResultFeedback = JsonConvert.DeserializeObject<MRResultFeedback>(data.GetStringExtra(ConstValue.NavBackKey));
                        if (mrResultFeedback != null)
                        {
                            // Example of an edit: 3 rounds all done (index 3), deleting one round
                            // gives index 2 and label "3". NumberOfRounds becomes 4, with the data
                            // list padded to 4 entries, so measuring resumes on the fourth slot's
                            // predecessor index 2.
                            if (mrResultFeedback.MRResultOprType == MRResultOprationType.Edit)
                            {
                                isCompleted = false;
                                RemoveRound(mrResultFeedback.DeleteIndexes);
                                currentRoundIndex -= mrResultFeedback.DeleteIndexes.Count;
                                round.Text = (currentRoundIndex + 1).ToString(CultureInfo.InvariantCulture);
                                viewResult.Visibility = ViewStates.Gone;
                                // The extra round keeps the data list length equal to
                                // NumberOfRounds, which every index check depends on.
                                measureRoundsSettings.NumberOfRounds++;
                                measureRoundsDatas.Add(new MeasureRoundsData
                                {
                                    BacksightIncluded = measureRoundsSettings.BacksightIncluded,
                                    ForesightsF1 = new List<PointPoco>(),
                                    ForesightsF2 = new List<PointPoco>(),
                                });
                            }
                            else if (mrResultFeedback.MRResultOprType == MRResultOprationType.Cancle)
                            {
                                // Cancelling without deletions keeps isCompleted as it was.
                                if (mrResultFeedback.DeleteIndexes.Count > 0)
                                {
                                    isCompleted = false;
                                }
                                RemoveRound(mrResultFeedback.DeleteIndexes);
                                currentRoundIndex -= mrResultFeedback.DeleteIndexes.Count;
                                round.Text = (currentRoundIndex + 1).ToString(CultureInfo.InvariantCulture);
                                // After deletions the counter falls back inside the range, so the
                                // results button hides until the missing rounds are measured
                                // again.
                                if (currentRoundIndex > measureRoundsSettings.NumberOfRounds - 1)
                                {
                                    viewResult.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    viewResult.Visibility = ViewStates.Gone;
                                }
                            }
                            else if (mrResultFeedback.MRResultOprType == MRResultOprationType.RoundsCompleted)
                            {
                                Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// RemoveAt is applied once for each value in list order, then the same number of empty
        /// rounds is appended. measureRoundsDatas therefore keeps its length.
        /// </summary>
        void RemoveRound(List<int> indexes)
        {
            if (indexes.Count > 0)
            {
                indexes.ForEach(x => measureRoundsDatas.RemoveAt(x));
            }
            for (int i = 0; i < indexes.Count; i++)
            {
                measureRoundsDatas.Add(new MeasureRoundsData
                {
                    BacksightIncluded = measureRoundsSettings.BacksightIncluded,
                    ForesightsF1 = new List<PointPoco>(),
                    ForesightsF2 = new List<PointPoco>(),
                });
            }
        }

        /// <summary>
        /// Persists the current name and code as the job's last survey values. Blank fields are
        /// skipped, so an empty box never erases the stored value.
        /// </summary>
        private void SaveJob()
        {
            if (jobPoco != null)
            {
                if (!string.IsNullOrWhiteSpace(pointName.Text))
                {
                    jobPoco.LastPointNameSurvey = pointName.Text;
                }
                if (!string.IsNullOrWhiteSpace(pointCode.Text))
                {
                    jobPoco.LastPointCodeSurvey = pointCode.Text;
                }
                PlateauService.jobService.Save(jobPoco);
            }
        }

        /// <summary>
        /// The Home button leaves through Exit, so the rounds warnings and job saving apply there
        /// too.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    Exit();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Back leaves through Exit. Volume-down acts as a hardware measure trigger and runs the
        /// same path as the measure button.
        /// </summary>
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                if (keyCode == Keycode.Back)
                {
                    Exit();
                    return true;
                }
                else if (keyCode == Keycode.VolumeDown)
                {
                    surveyMeasure_Click(null, null);
                    return true;
                }
                return base.OnKeyUp(keyCode, e);
            }
            catch (Exception ex)
            {
                Logger<SurveyOpticalActivity>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Consuming volume-down on key down stops the system volume from changing, and the
        /// measurement fires only once, on key up.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.VolumeDown)
            {
                return true;
            }
            else
            {
                return base.OnKeyDown(keyCode, e);
            }
        }

        /// <summary>
        /// In rounds mode the user is asked to confirm leaving, with a message that depends on
        /// whether all rounds are done. Rounds data is held only in memory here, and the job is not
        /// saved on that path. Other modes save the last name and code before closing.
        /// </summary>
        private void Exit()
        {
            if (surveyParam.surveyType == SurveyOpticalType.MeasureRounds && !isCompleted)
            {
                this.AlertConfirm(Resource.String.string_alert_title_message, Resource.String.string_msg_leave_without_round_fully_measured, () =>
                {
                    Close();
                    return true;
                });
            }
            else if (surveyParam.surveyType == SurveyOpticalType.MeasureRounds && isCompleted)
            {
                this.AlertConfirm(Resource.String.string_alert_title_message, Resource.String.string_msg_leave_without_save_round_results, () =>
                {
                    Close();
                    return true;
                });
            }
            else
            {
                SaveJob();
                Close();
            }
        }
    }
}
