/*
 * Drives the screen where a total-station setup for the active job is configured in one of three
 * ways: a known occupied point, a known point with a keyed backsight azimuth, or a resection from
 * two or three measured known backsights. Points picked in two GetElementFragment instances feed
 * stationPoint and backsightPoint. Measure_Click validates the input, Measure runs an asynchronous
 * instrument shot, and MeasureSuccess hands the result to AtomPositionMethods.MeasureWithFace,
 * which calls back SurveySavePoint to record the backsight. For resection,
 * backsightPointsResection and BacksightPointsMeasured are parallel lists matched by index, and
 * Calc_Click computes the occupied point from them. Accept and AcceptHandler copy the corrections
 * snapshot, station and backsights into the job's OpticalStation, add a station record when none
 * matches, save a computed resection point and close.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Brimeto.Ems.Algorithms.Optical;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    /// <summary>
    /// Handles size, orientation, keyboard, locale and layout-direction changes itself, so Android
    /// keeps this instance, with its measured lists and snapshot, instead of recreating the
    /// activity on those changes.
    /// </summary>
    [Activity(Label = "StationSetupActivity", ScreenOrientation = ScreenOrientation.Portrait,
        Icon = "@drawable/ic_action_atom", ConfigurationChanges = ConfigChanges.ScreenSize |
                                                                  ConfigChanges.Orientation |
                                                                  ConfigChanges.KeyboardHidden |
                                                                  ConfigChanges.Locale |
                                                                  ConfigChanges.LayoutDirection)]
    public class StationSetupActivity : OpticalCorrectionActivity
    {
        #region variables

        /// <summary>
        /// Setup-type spinner; its items come from SetupTypeItems through setupTypeAdapter, and its
        /// selection is driven through the SelectedSetupTypeItem setter, whose text every mode
        /// check compares against resource strings.
        /// </summary>
        private Spinner setupType;
        private RowCollapseExpand correctionsRow;
        private RowCollapseExpand stationRow;
        private TableLayout stationTable;
        /// <summary>
        /// The read-only name and code labels are used when a known occupied point is picked; the
        /// editable pair below is shown only for resection, where the computed station is named by
        /// the user.
        /// </summary>
        private TextView stationPointName;
        private EditText stationPointNameEditable;
        private LinearLayout stationPointCodeLayout;
        private TextView stationPointCode;
        private EditText stationPointCodeEditable;

        /// <summary>
        /// Instrument height; Measure_Click requires it to be numeric, and
        /// GetStationSetupForBacksight parses it into each measurement snapshot.
        /// </summary>
        private DistanceEditText instrumentHeight;
        private DistanceTextView stationNorth;
        private DistanceTextView stationEast;
        private DistanceTextView stationElevation;

        /// <summary>
        /// Standard errors of a computed or restored resection point; their rows are visible only
        /// in resection mode.
        /// </summary>
        private DistanceTextView stationNorthError;
        private DistanceTextView stationEastError;
        private DistanceTextView stationElevationError;
        private AngleTextView stationOrientationError;

        private RowCollapseExpand backsightRow;
        private TableLayout backsightTable;
        private TextView backsightPointName;
        private EditText backsightPointNameEditable;
        private LinearLayout backsightPointCodeLayout;
        private TextView backsightPointCode;
        private EditText backsightPointCodeEditable;
        /// <summary>
        /// Target height; it mirrors target.TargetHight, and in resection it is written back to the
        /// target before each shot is processed.
        /// </summary>
        private DistanceEditText targetHeight;
        /// <summary>
        /// Backsight azimuth; filled from the station-to-backsight azimuth when both points are
        /// known, editable only in the known backsight azimuth mode, and parsed into
        /// stationSetup.BacksightAzimuth on accept.
        /// </summary>
        private AngleEditText backsightAzimuth;
        private Spinner measureMethod;
        private ArrayAdapter<string> setupTypeAdapter;
        private ArrayAdapter<string> measureMethodAdapter;

        private FrameLayout stationPointContainer;
        private GetElementFragment stationPointFragment;
        private FrameLayout backsightContainer;
        private GetElementFragment backsightFragment;
        private Button calc;
        private Button measure;
        private ListView backsights;
        private ListViewBacksightPointListAdapter backsightsAdapter;

        /// <summary>
        /// Set through the ref argument of AtomMiscMethods.GetCrs; when true,
        /// CalcCombinedScaleFactor derives a scale factor and SavePoint is told the coordinates are
        /// grid coordinates.
        /// </summary>
        private bool isGridCoor;

        /// <summary>
        /// Occupied point: picked in the station fragment, restored from the saved setup, or
        /// replaced by the resection result in Calc_Click.
        /// </summary>
        private PointPoco stationPoint;
        /// <summary>
        /// Known backsight point currently picked; its coordinates overwrite those of each measured
        /// position in SurveySavePoint, and its name keys the resection lists.
        /// </summary>
        private PointPoco backsightPoint;
        private ProgressDialogView progressMeasuring;
        private JobPoco jobPoco;
        /// <summary>
        /// The job's persisted setup; this screen changes it only in AcceptHandler, and
        /// GetStationSetup hands it to the base class.
        /// </summary>
        private OpticalStation stationSetup;
        private ICrs crs;
        private OpticalSurveySettings opticalSurveySettings;
        /// <summary>
        /// Current face for face-ordered measuring; ChangeFace toggles it and MeasureWithFace
        /// receives it with each shot.
        /// </summary>
        private FaceType faceType;
        /// <summary>
        /// Stays 1.0 unless the job uses grid coordinates or a restored setup carries another
        /// value; it multiplies measured horizontal distances in CalcBacksightErrors and is stored
        /// on accept.
        /// </summary>
        private double combinedScaleFactor = 1.0;
        private PointPoco f1Point;
        /// <summary>
        /// Resection result built in Calc_Click; it is non-null only after a successful calculation
        /// in this session, which decides whether AcceptHandler saves a new point.
        /// </summary>
        private PointPoco pointResection;
        /// <summary>
        /// Instrument correction parameters read once in ConfigStationSetup and copied into every
        /// measurement snapshot.
        /// </summary>
        private double carrierWaveLength;
        private double reflectiveIndex;
        /// <summary>
        /// Snapshot of instrument height, atmospheric corrections and scale factor, taken when a
        /// backsight is measured or a setup is restored; Accept refuses to continue while it is
        /// null, and AcceptHandler copies corrections from it rather than from the current fields.
        /// </summary>
        private OpticalStation stationSetupMeasureBacksight;

        // Known backsight points used for resection
        private List<PointPoco> backsightPointsResection;

        /// <summary>
        /// Type of the shot in progress, chosen in Measure_Click and read again by SurveySavePoint
        /// after the shot, so it must not change between a shot and its save.
        /// </summary>
        private MeasurementType measurementType;
        /// <summary>
        /// Navigation parameter; isNew decides whether a saved setup is restored and whether
        /// accepting first asks to restart the survey session.
        /// </summary>
        private StationSetupParam param;
        private OpticalTarget target;

        /// <summary>
        /// Texts last applied through the property setters; mode checks compare these strings with
        /// resource strings rather than with an enum.
        /// </summary>
        private string selectedSetupTypeItem;
        private string selectedMeasureMethodItem;
        /// <summary>
        /// Measured backsights in the order shot; in resection, entry i pairs with the known point
        /// at index i of backsightPointsResection.
        /// </summary>
        private List<StationSetupPoint> backsightPointsMeasured = new List<StationSetupPoint>();

        #endregion

        #region overrides

        protected override void SetContentView()
        {
            // Loads the station setup layout that FindViews then searches.
            SetContentView(Resource.Layout.activity_station_setup);
        }

        protected override void Initialize()
        {
            // The accept button is wired only when an action bar exists; Accept is reached from
            // this screen through that button alone.
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.action_title_station_setup),
                    PlateauService.jobService.ActiveJob);
                var aList = new List<CustomViewAction>();
                aList.Add(new CustomViewAction(Resource.Id.action_bar_button_accept, Accept));
                actions = aList;
                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar,
                    Resource.Layout.action_bar_accept, actions);
            }

            // Deserialized before base.Initialize; ConfigStationAndBacksight and Accept both read
            // param.isNew.
            param =
                JsonConvert.DeserializeObject<StationSetupParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            base.Initialize();
        }

        protected override void DestroyEvents()
        {
            // Removes every handler added in InitConfig, InitViews and the fragment setup; the
            // checks below cover views and fragments that were never created, such as the
            // fragments when no active job or container was found.
            PlateauService.targetService.OnTargetChanged -= TargetService_OnTargetChanged;

            if (stationPointFragment != null)
            {
                stationPointFragment.OnLoadPoint -= StationPointFragment_OnLoadPoint;
            }

            if (backsightFragment != null)
            {
                backsightFragment.OnLoadPoint -= backsightFragment_OnLoadPoint;
            }

            if (correctionsRow != null)
            {
                correctionsRow.OnCollapseExpand -= CorrectionsRow_OnCollapseExpand;
            }

            if (stationRow != null)
            {
                stationRow.OnCollapseExpand -= StationRow_OnCollapseExpand;
            }

            if (backsightRow != null)
            {
                backsightRow.OnCollapseExpand -= BacksightRow_OnCollapseExpand;
            }

            if (setupType != null)
            {
                setupType.ItemSelected -= SetupType_ItemSelected;
            }

            if (measureMethod != null)
            {
                measureMethod.ItemSelected -= MeasureMethod_ItemSelected;
            }

            if (calc != null)
            {
                calc.Click -= Calc_Click;
            }

            if (measure != null)
            {
                measure.Click -= Measure_Click;
            }

            if (backsights != null)
            {
                backsights.ItemLongClick -= Backsights_ItemLongClick;
            }

            base.DestroyEvents();
        }

        protected override void DestroyObjects()
        {
            // Releases both spinner adapters and dismisses the progress dialog so it is not left
            // showing when a measurement is still pending.
            BaseDisposeMethods.DisposeAdapter(setupTypeAdapter);
            BaseDisposeMethods.DisposeAdapter(measureMethodAdapter);

            if (progressMeasuring != null)
            {
                progressMeasuring.Dismiss();
            }

            base.DestroyObjects();
        }

        protected override void FindViews()
        {
            // Runs the base lookups before this screen's own views are found.
            base.FindViews();

            setupType = viewList.FindViewById<Spinner>(this, Resource.Id.spinnerStationSetup);
            // The adapter is built on the SetupTypeItems list; InitFields fills that list through
            // helpers that take this adapter, so the adapter has to exist before InitFields runs.
            setupTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.support_simple_spinner_dropdown_item,
                SetupTypeItems);
            setupTypeAdapter.SetDropDownViewResource(Resource.Layout.spinner_non_edit);
            setupType.Adapter = setupTypeAdapter;

            // Each collapsible row gets its title here; InitViews attaches the handlers that show
            // or hide the matching table.
            correctionsRow =
                viewList.FindViewById<RowCollapseExpand>(this, Resource.Id.rowCollapseExpandStationSetupCorrections);
            correctionsRow.Text = Resources.GetString(Resource.String.corrections_title);

            stationRow =
                viewList.FindViewById<RowCollapseExpand>(this, Resource.Id.rowCollapseExpandStationSetupOccupiedPoint);
            stationRow.Text = Resources.GetString(Resource.String.occupied_point_title);
            stationTable = viewList.FindViewById<TableLayout>(this, Resource.Id.tableLayoutStationSetupOccupiedPoint);
            stationPointName = viewList.FindViewById<TextView>(this, Resource.Id.textViewStationSetupOccupiedPointName);
            stationPointNameEditable =
                viewList.FindViewById<EditText>(this, Resource.Id.editTextStationSetupOccupiedPointName);
            stationPointCode = viewList.FindViewById<TextView>(this, Resource.Id.textViewStationSetupOccupiedPointCode);
            stationPointCodeEditable =
                viewList.FindViewById<EditText>(this, Resource.Id.editTextStationSetupOccupiedPointCode);
            // The code label's parent row is kept so its height can switch between MatchParent and
            // WrapContent when the editable station fields are toggled.
            stationPointCodeLayout = (LinearLayout) stationPointCode.Parent;
            instrumentHeight =
                viewList.FindViewById<DistanceEditText>(this, Resource.Id.distanceEditTextStationSetupHeight);
            stationNorth =
                viewList.FindViewById<DistanceTextView>(this, Resource.Id.distanceTextViewStationSetupOccupiedPointNorth);
            stationEast =
                viewList.FindViewById<DistanceTextView>(this, Resource.Id.distanceTextViewStationSetupOccupiedPointEast);
            stationElevation =
                viewList.FindViewById<DistanceTextView>(this,
                    Resource.Id.distanceTextViewStationSetupOccupiedPointElevation);

            stationNorthError = viewList.FindViewById<DistanceTextView>(this,
                Resource.Id.distanceTextViewStationSetupOccupiedPointNorthError);
            stationEastError = viewList.FindViewById<DistanceTextView>(this,
                Resource.Id.distanceTextViewStationSetupOccupiedPointEastError);
            stationElevationError = viewList.FindViewById<DistanceTextView>(this,
                Resource.Id.distanceTextViewStationSetupOccupiedPointElevationError);
            stationOrientationError =
                viewList.FindViewById<AngleTextView>(this, Resource.Id.angleTextViewStationSetupOrientationError);

            // The north and east rows, and their error rows, are handed with their shared parent
            // to SwapNorthEast, which decides their order.
            AtomViewMethods.SwapNorthEast((ViewGroup) stationNorth.Parent.Parent, (View) stationNorth.Parent, (View) stationEast.Parent);
            AtomViewMethods.SwapNorthEast((ViewGroup) stationNorthError.Parent.Parent, (View) stationNorthError.Parent, (View) stationEastError.Parent);

            backsightRow = viewList.FindViewById<RowCollapseExpand>(this, Resource.Id.rowCollapseExpandStationSetupBacksight);
            backsightRow.Text = Resources.GetString(Resource.String.backsight_title);
            backsightTable = viewList.FindViewById<TableLayout>(this, Resource.Id.tableLayoutStationSetupBacksight);
            backsightPointName =
                viewList.FindViewById<TextView>(this, Resource.Id.textViewStationSetupBacksightPointName);
            backsightPointNameEditable =
                viewList.FindViewById<EditText>(this, Resource.Id.editTextStationSetupBacksightPointName);
            backsightPointCode =
                viewList.FindViewById<TextView>(this, Resource.Id.textViewStationSetupBacksightPointCode);
            backsightPointCodeEditable =
                viewList.FindViewById<EditText>(this, Resource.Id.editTextStationSetupBacksightPointCode);
            backsightPointCodeLayout = (LinearLayout) backsightPointCode.Parent;
            targetHeight =
                viewList.FindViewById<DistanceEditText>(this, Resource.Id.distanceEditTextStationSetupReflectorHeight);
            backsightAzimuth =
                viewList.FindViewById<AngleEditText>(this, Resource.Id.angleEditTextStationSetupBacksightAzimuth);

            measureMethod = viewList.FindViewById<Spinner>(this, Resource.Id.spinnerHorizontalOrientation);
            // Filled in InitConfig from the instrument's supported measurement types.
            measureMethodAdapter = new ArrayAdapter<string>(this, Resource.Layout.support_simple_spinner_dropdown_item,
                MeasureMethodItems);
            measureMethodAdapter.SetDropDownViewResource(Resource.Layout.spinner_non_edit);
            measureMethod.Adapter = measureMethodAdapter;

            calc = viewList.FindViewById<Button>(this, Resource.Id.buttonStationSetupCalc);
            measure = viewList.FindViewById<Button>(this, Resource.Id.buttonStationSetupMeasure);
            backsights = viewList.FindViewById<ListView>(this, Resource.Id.lstViewStationSetupBacksights);
            // Lists BacksightPointsMeasured; every change to that list is followed by
            // NotifyDataSetChanged.
            backsightsAdapter = new ListViewBacksightPointListAdapter(this, BacksightPointsMeasured);
            backsights.Adapter = backsightsAdapter;

            // The calc button stays hidden until resection is selected; the backsight name and
            // code stay read-only in every mode because they come only from the picked point.
            calc.Visibility = ViewStates.Gone;
            measure.Visibility = ViewStates.Visible;
            backsights.Visibility = ViewStates.Visible;
            backsightPointName.Visibility = ViewStates.Visible;
            backsightPointCode.Visibility = ViewStates.Visible;
            backsightPointNameEditable.Visibility = ViewStates.Gone;
            backsightPointCodeEditable.Visibility = ViewStates.Gone;

            ((TableRow.LayoutParams) backsightPointCodeLayout.LayoutParameters).Height =
                ViewGroup.LayoutParams.MatchParent;
        }

        protected override void InitFields()
        {
            // The dialog's cancel callback asks the instrument to cancel; the toast appears only
            // when that task ran to completion with a successful result, and it runs on the UI
            // context.
            progressMeasuring = new ProgressDialogView(this, Resource.String.progress_dialog_measuring, true, false,
                (o, e) =>
                {
                    PlateauService.totalStationService.CancelMeasureAsync().ContinueWith(x => {
                        if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result.IsSuccess())
                        {
                            BasePopupMethods.ToastShow(this, Resource.String.cancel_measure_successful);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                });

            // Items are added in this order, so positions 0, 1 and 2 are known point, known
            // backsight azimuth and resection.
            SetupTypeItems.CollectionViewClear(setupTypeAdapter);
            SetupTypeItems.CollectionViewAdd(setupTypeAdapter,
                Resources.GetString(Resource.String.station_setup_survey_methods_known_point));
            SetupTypeItems.CollectionViewAdd(setupTypeAdapter,
                Resources.GetString(Resource.String.station_setup_survey_methods_known_backsight_azimuth));
            SetupTypeItems.CollectionViewAdd(setupTypeAdapter,
                Resources.GetString(Resource.String.station_setup_survey_methods_resection));

            // Has to exist before ConfigStationAndBacksight or SurveySavePoint add known points to
            // it.
            backsightPointsResection = new List<PointPoco>();
        }

        protected override void InitConfig()
        {
            try
            {
                // The current target supplies the prism constant and height; the subscription
                // keeps them current while the screen is open.
                target = PlateauService.targetService.GetTarget();
                PlateauService.targetService.OnTargetChanged += TargetService_OnTargetChanged;

                opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();

                // Spinner texts are built from the instrument's supported types;
                // GetOpticalMeasureMethodType maps the chosen text back to a type in
                // Measure_Click.
                var items = PlateauService.totalStationService.ListSupportedMeasurementTypes();

                if (items != null)
                {
                    MeasureMethodItems.CollectionViewClear(measureMethodAdapter);
                    MeasureMethodItems.CollectionViewAddRange(measureMethodAdapter,
                        items.Select(x => AtomTypeParseMethods.GetOpticalMeasureMethodString(Resources, (MeasurementType) x))
                            .ToList());
                    // Defaults to the second entry of the supported list.
                    SelectedMeasureMethodItem = MeasureMethodItems[1];
                }

                // Without an active job nothing else is configured: no setup, no CRS and no point
                // fragments.
                jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                    // ConfigStationSetup runs before GetCrs sets isGridCoor, so while a saved
                    // setup is restored CalcCombinedScaleFactor leaves the factor alone and the
                    // saved CombineScaleFactor is taken instead.
                    stationSetup = PlateauService.jobService.GetStationSetup(jobPoco);
                    ConfigStationSetup();
                    crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor);
                    InitGetElementFragmentStationPoint();
                    InitGetElementFragmentBacksight();
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading settings or the job shows a generic system error and
                // is logged.
                BasePopupMethods.AlertOK(this, Resource.String.error_system);
                Logger<StationSetupActivity>(this).Error(ex.ToString());
            }
        }

        private void InitGetElementFragmentStationPoint()
        {
            // Builds a point picker for the occupied point; a picked point arrives through
            // OnLoadPoint and is shown by LoadStationPoint.
            stationPointContainer = viewList.FindViewById<FrameLayout>(this, Resource.Id.flGetElementStationSetupOccupiedPoint);
            if (stationPointContainer != null)
            {
                stationPointFragment = new GetElementFragment();
                stationPointFragment.JobPoco = jobPoco;
                // Both pickers offer points only, in vertical layout, without their own measure
                // button.
                stationPointFragment.ElementType = AtomElementType.Point;
                stationPointFragment.IsHorizontal = false;
                stationPointFragment.MeasureVisibility = false;
                stationPointFragment.OnLoadPoint += StationPointFragment_OnLoadPoint;

                // IsAdded is false for a new instance, so the replace transaction runs and puts
                // the picker into its container.
                if (!stationPointFragment.IsAdded)
                {
                    var fragmentTran = FragmentManager.BeginTransaction();
                    fragmentTran.Replace(Resource.Id.flGetElementStationSetupOccupiedPoint,
                        stationPointFragment);
                    fragmentTran.Commit();
                }
            }
        }

        private void InitGetElementFragmentBacksight()
        {
            // Same setup as the station picker, but picks go to backsightFragment_OnLoadPoint.
            backsightContainer = viewList.FindViewById<FrameLayout>(this, Resource.Id.flGetElementStationSetupBacksight);
            if (backsightContainer != null)
            {
                backsightFragment = new GetElementFragment();
                backsightFragment.JobPoco = jobPoco;
                backsightFragment.ElementType = AtomElementType.Point;
                backsightFragment.IsHorizontal = false;
                backsightFragment.MeasureVisibility = false;
                backsightFragment.OnLoadPoint += backsightFragment_OnLoadPoint;

                if (!backsightFragment.IsAdded)
                {
                    var fragmentTran = FragmentManager.BeginTransaction();
                    fragmentTran.Replace(Resource.Id.flGetElementStationSetupBacksight,
                        backsightFragment);
                    fragmentTran.Commit();
                }
            }
        }

        private void TargetService_OnTargetChanged(OpticalTarget obj)
        {
            // Keeps the cached target and the shown target height in step with changes made
            // elsewhere; this can overwrite a height typed into the field.
            target = obj;
            targetHeight.DistanceText = obj.TargetHight.ToString(CultureInfo.InvariantCulture);
        }

        private void ConfigStationSetup()
        {
            // Reads the instrument's carrier wavelength and refractive index into the fields that
            // GetCarrierWaveLength, GetReflectiveIndex and each measurement snapshot use.
            PlateauService.totalStationService.GetPpmCorrectionParameter(out carrierWaveLength, out reflectiveIndex);

            // Base-class correction setup runs before the target height and any saved values are
            // applied.
            ConfigCorrections();

            targetHeight.DistanceText = target.TargetHight.ToString(CultureInfo.InvariantCulture);
            // Runs after the target height is shown, so a restored resection can replace it with
            // its saved backsight height.
            ConfigStationAndBacksight();
        }


        private void ConfigStationAndBacksight()
        {
            // Restores only when editing an existing setup that has been configured before; a new
            // or default setup leaves the form empty.
            if (!param.isNew && !stationSetup.IsDefault)
            {
                if (stationSetup.StationSetupType == StationSetupType.KnownPoint)
                {
                    // The type is selected first because LoadStationPoint branches on
                    // SelectedSetupTypeItem to choose the editable fields or the labels.
                    SelectedSetupTypeItem =
                        Resources.GetString(Resource.String.station_setup_survey_methods_known_point);
                }
                else if (stationSetup.StationSetupType == StationSetupType.KnownPointBacksightAzimuth)
                {
                    SelectedSetupTypeItem =
                        Resources.GetString(Resource.String.station_setup_survey_methods_known_backsight_azimuth);
                }
                else if (stationSetup.StationSetupType == StationSetupType.Resection)
                {
                    SelectedSetupTypeItem =
                        Resources.GetString(Resource.String.station_setup_survey_methods_resection);
                }

                stationPoint = stationSetup.station;
                LoadStationPoint(stationPoint);
                instrumentHeight.DistanceText = stationSetup.InstrumentHeight.ToString(CultureInfo.InvariantCulture);
                // A known backsight azimuth setup has no backsight point, so only the other types
                // reload one.
                if (stationSetup.StationSetupType != StationSetupType.KnownPointBacksightAzimuth)
                {
                    backsightPoint = stationSetup.Backsight.BacksightPoint;
                    LoadBacksightPoint(backsightPoint);
                }

                // Resection stores the target height per backsight, so the saved primary backsight
                // height replaces the current target's height.
                if (stationSetup.StationSetupType == StationSetupType.Resection)
                {
                    targetHeight.DistanceText =
                        stationSetup.Backsight.BacksightHeight.ToString(CultureInfo.InvariantCulture);
                }

                // Set after the points load, so the saved azimuth replaces any azimuth
                // LoadStationPoint or LoadBacksightPoint computed from coordinates; the saved
                // scale factor likewise replaces any computed one.
                backsightAzimuth.AngleText = stationSetup.BacksightAzimuth.ToString(CultureInfo.InvariantCulture);
                combinedScaleFactor = stationSetup.CombineScaleFactor;

                // need to update list for Resection

                if (stationSetup.StationSetupType == StationSetupType.Resection)
                {
                    // Both lists are filled from the same Backsights sequence, which keeps the
                    // index pairing that AcceptHandler and the long-click delete rely on.
                    backsightPointsResection.AddRange(stationSetup.Backsights.Select(x => x.BacksightPoint));
                    backsightPointsMeasured.AddRange(stationSetup.Backsights.Select(x => new StationSetupPoint
                    {
                        Backsight = x.BacksightPointMeasured,
                        BacksightHeight = x.BacksightHeight,
                        MeasurementType = x.MeasurementType,
                        HasError = x.HasError,
                        HDError = x.HDError,
                        VDError = x.VDError,
                        DeltaNorth = x.DeltaNorth,
                        DeltaEast = x.DeltaEast,
                        CoordinateDistanceError = x.CoordinateDistanceError,
                        TargetRecordName = x.TargetRecordName
                    }));

                    // Selecting resection hid the azimuth row; a restored resection already has an
                    // azimuth, so the row is shown again.
                    backsightAzimuth.Parent.SetVisibility(ViewStates.Visible);
                }
                else
                {
                    // Other types keep exactly one measured entry, rebuilt from the single saved
                    // Backsight.
                    backsightPointsMeasured.Add(new StationSetupPoint
                    {
                        Backsight = stationSetup.Backsight.BacksightPointMeasured,
                        BacksightHeight = stationSetup.Backsight.BacksightHeight,
                        MeasurementType = stationSetup.Backsight.MeasurementType,
                        HasError = stationSetup.Backsight.HasError,
                        HDError = stationSetup.Backsight.HDError,
                        VDError = stationSetup.Backsight.VDError,
                        DeltaNorth = stationSetup.Backsight.DeltaNorth,
                        DeltaEast = stationSetup.Backsight.DeltaEast,
                        CoordinateDistanceError = stationSetup.Backsight.CoordinateDistanceError,
                        TargetRecordName = stationSetup.Backsight.TargetRecordName
                    });
                }

                backsightsAdapter.NotifyDataSetChanged();
                // Taking a snapshot here lets Accept succeed without a new shot; it reads the
                // instrument height and correction fields just filled in.
                stationSetupMeasureBacksight = GetStationSetupForBacksight();
            }
        }

        /// <summary>
        /// Get current station setup for measure backsight
        /// </summary>
        /// <returns>Station setup and correction parameter</returns>
        protected override OpticalStation GetStationSetup()
        {
            // Returns the persisted setup, not the per-shot snapshot kept in
            // stationSetupMeasureBacksight.
            return stationSetup;
        }

        /// <summary>
        /// Get wave length instrument
        /// </summary>
        /// <returns></returns>
        protected override double GetCarrierWaveLength()
        {
            return carrierWaveLength;
        }

        /// <summary>
        /// Get reflective index
        /// </summary>
        /// <returns></returns>
        protected override double GetReflectiveIndex()
        {
            return reflectiveIndex;
        }

        protected override void InitViews()
        {
            // Each handler attached here is removed again in DestroyEvents.
            correctionsRow.OnCollapseExpand += CorrectionsRow_OnCollapseExpand;
            stationRow.OnCollapseExpand += StationRow_OnCollapseExpand;
            backsightRow.OnCollapseExpand += BacksightRow_OnCollapseExpand;

            // All three rows start with CollapseVisibility set; SurveySavePoint clears it on the
            // corrections and station rows after each save.
            correctionsRow.CollapseVisibility = true;
            stationRow.CollapseVisibility = true;
            backsightRow.CollapseVisibility = true;

            setupType.ItemSelected += SetupType_ItemSelected;
            measureMethod.ItemSelected += MeasureMethod_ItemSelected;
            calc.Click += Calc_Click;
            measure.Click += Measure_Click;
            backsights.ItemLongClick += Backsights_ItemLongClick;
            base.InitViews();
        }

        private void Backsights_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                // Offers a single Delete choice; the action at the same index in selectActions
                // runs when it is chosen.
                var items = new List<string>();
                items.Add(Resources.GetString(Resource.String.alert_delete));
                var selectActions = new List<Action>();
                selectActions.Add(() =>
                {
                    // The measured entry and the known point at the same position are removed
                    // together so the resection pairing stays aligned; the count check skips the
                    // second removal when no known point sits there, as in modes whose known list
                    // is empty. Example: with three known points, deleting position 2 passes 3 >=
                    // 3 and removes the third of each.
                    BacksightPointsMeasured.RemoveAt(e.Position);
                    backsightsAdapter.NotifyDataSetChanged();
                    if (backsightPointsResection != null && backsightPointsResection.Count >= e.Position + 1)
                    {
                        backsightPointsResection.RemoveAt(e.Position);
                    }
                });
                BasePopupMethods.AlertSelect(this, items, selectActions);
            }
            catch (Exception exception)
            {
                Logger<StationSetupActivity>(this).Error(exception.ToString());
            }
        }

        private void MeasureMethod_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Updates the property only when the chosen position differs from the spinner's
                // Tag; any cast or lookup failure is logged and ignored.
                if ((int) ((Spinner) sender).Tag != e.Position || ((Spinner) sender).Tag == null)
                {
                    SelectedMeasureMethodItem = MeasureMethodItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                Logger<StationSetupActivity>(this).Error(exception.ToString());
            }
        }

        private void Calc_Click(object sender, EventArgs e)
        {
            try
            {
                // The computed station is named from the editable field, so a name is required
                // before computing.
                if (string.IsNullOrWhiteSpace(stationPointNameEditable.Text))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.station_setup_error_no_station_name);
                    return;
                }
                else if (BacksightPointsMeasured.Count < 2 || BacksightPointsMeasured.Count > 3)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.station_setup_error_backsights);
                    return;
                }

                // Each measured entry carries the known backsight coordinates, copied in
                // SurveySavePoint, together with the instrument's observations, and these are what
                // the resection service receives.
                var result = PlateauService.opticalAlgorithService.CalcOccupiedPointByResection(
                    BacksightPointsMeasured.Select(x => x.Backsight).ToList());

                // A null result means the service could not solve the station; nothing on screen
                // changes.
                if (result == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.station_setup_calc_station_fail);
                    return;
                }

                pointResection = new PointPoco();
                pointResection.Name = stationPointNameEditable.Text;
                pointResection.Code = stationPointCodeEditable.Text;
                pointResection.North = result.north;
                pointResection.East = result.east;
                pointResection.Elevation = result.elevation;
                // Standard errors of north, east and elevation go into the offset fields and the
                // orientation standard error into HAPrecision; LoadStationPoint reads them back
                // from the same fields when a setup is restored.
                pointResection.OffsetNorth = result.northStdErr;
                pointResection.OffsetEast = result.eastStdErr;
                pointResection.OffsetUp = result.elevationStdErr;
                pointResection.HAPrecision = result.F1OrientationStdErr;
                pointResection.SourceType = FeatureSourceType.SurveyTotalStation;
                pointResection.Flags = FeatureFlag.None;

                // The dataset is chosen by the survey source type from the job's dataset list.
                pointResection.DataSetId =
                    PlateauService.dataService.GetDatasetIdBySourceType(pointResection.SourceType, jobPoco.DataSetList);
                pointResection.CoordinateType = CoordinateType.NorthEastElevation;
                pointResection.UpdateTime = DateTime.UtcNow;
                pointResection.TimeStampStart = DateTime.UtcNow;
                pointResection.TimeStampEnd = DateTime.UtcNow;
                pointResection.PointCreationType = PointCreationType.SurveyOccupiedPointCalculated;

                // The result replaces stationPoint, so Accept stores it as the occupied point; it
                // is only written to the database in AcceptHandler.
                stationPoint = pointResection;
                stationNorth.DistanceText = stationPoint.North.ToString(CultureInfo.InvariantCulture);
                stationEast.DistanceText = stationPoint.East.ToString(CultureInfo.InvariantCulture);
                stationElevation.DistanceText = stationPoint.Elevation.ToString(CultureInfo.InvariantCulture);

                stationNorthError.DistanceText = stationPoint.OffsetNorth.ToString(CultureInfo.InvariantCulture);
                stationEastError.DistanceText = stationPoint.OffsetEast.ToString(CultureInfo.InvariantCulture);
                stationElevationError.DistanceText = stationPoint.OffsetUp.ToString(CultureInfo.InvariantCulture);
                stationOrientationError.AngleText = stationPoint.HAPrecision.ToString(CultureInfo.InvariantCulture);

                // auto calc azimuth after resection
                backsightAzimuth.AngleText = PlateauService.cogoService
                    .CalcAzimuthByTwoPoints(stationPoint,
                        backsightPointsResection[backsightPointsResection.Count - 1])
                    .ToString(CultureInfo.InvariantCulture);
                // The azimuth above points to the last known backsight, the same one AcceptHandler
                // stores as the primary Backsight; the row is shown because selecting resection
                // hid it.
                backsightAzimuth.Parent.SetVisibility(ViewStates.Visible);
                // For grid jobs the scale factor is recomputed at the new station position.
                CalcCombinedScaleFactor(pointResection);

                stationRow.CollapseVisibility = true;
                BasePopupMethods.ToastShow(this, Resource.String.station_setup_calc_station_status_done);
            }
            catch (Exception exception)
            {
                Logger<StationSetupActivity>(this).Error(exception.ToString());
            }
        }

        private void Measure_Click(object sender, EventArgs e)
        {
            try
            {
                // Resection shoots distances and the backsight azimuth mode shoots angles only;
                // only the known point mode uses the measure method spinner, which is hidden in
                // the other two.
                if (SelectedSetupTypeItem ==
                    Resources.GetString(Resource.String.station_setup_survey_methods_resection))
                {
                    measurementType = MeasurementType.DistanceMeasurement;
                }
                else if (SelectedSetupTypeItem ==
                         Resources.GetString(Resource.String.station_setup_survey_methods_known_backsight_azimuth))
                {
                    measurementType = MeasurementType.AngularMeasurement;
                }
                else
                {
                    measurementType =
                        AtomTypeParseMethods.GetOpticalMeasureMethodType(Resources,
                            SelectedMeasureMethodItem);
                }

                // Stops here when the base-class check reports incomplete correction input.
                if (!IsCorrectionParameterCompleted())
                {
                    return;
                }

                // Resection names the station after computing it, so only the other modes require
                // a picked occupied point name.
                if (SelectedSetupTypeItem !=
                    Resources.GetString(Resource.String.station_setup_survey_methods_resection) &&
                    this.IsInputEmptyOrOnlySpacePopup(stationPointName.Text, Resource.String.occupied_point_title))
                {
                    return;
                }

                // Distance shots outside resection need station coordinates, because
                // CalcBacksightErrors compares the shot against them.
                if (measurementType == MeasurementType.DistanceMeasurement &&
                    SelectedSetupTypeItem != Resources.GetString(Resource.String.station_setup_survey_methods_resection) &&
                    stationPoint == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.station_setup_error_station_point_null);
                    return;
                }

                if (this.IsNullWhiteSpaceOrNaNPopup(instrumentHeight.DistanceText, Resource.String.height))
                {
                    return;
                }

                // The azimuth mode has no backsight point; the other modes need one picked.
                if (SelectedSetupTypeItem != Resources.GetString(Resource.String.station_setup_survey_methods_known_backsight_azimuth) &&
                    this.IsInputEmptyOrOnlySpacePopup(backsightPointName.Text, Resource.String.backsight_title))
                {
                    return;
                }

                // At most three backsights: with three already measured, only re-measuring a
                // listed name is allowed. Example: with A, B and C measured, shooting D is
                // refused, while shooting B again goes on to the overwrite prompt.
                if (SelectedSetupTypeItem == Resources.GetString(Resource.String.station_setup_survey_methods_resection) && BacksightPointsMeasured.Count == 3 &&
                    !backsightPointsResection.Exists(x => x.Name == backsightPoint.Name))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.station_setup_valid_3_max_backsight);
                    return;
                }

                // Resection stores the target height per backsight, so it must be a number before
                // shooting.
                if ((SelectedSetupTypeItem == Resources.GetString(Resource.String.station_setup_survey_methods_resection) && this.IsNullWhiteSpaceOrNaNPopup(targetHeight.DistanceText,
                        Resource.String.reflector_height)))
                {
                    return;
                }

                if (SelectedSetupTypeItem == Resources.GetString(Resource.String.station_setup_survey_methods_resection))
                {
                    // An empty known list means the measured entries are left over from another
                    // mode, so they are dropped before the first resection shot.
                    if (backsightPointsResection.Count == 0)
                    {
                        BacksightPointsMeasured.Clear();
                        backsightsAdapter.NotifyDataSetChanged();
                    }

                    // Re-measuring a backsight name that is already listed asks before
                    // overwriting. In that case the known point is not appended again, and
                    // SurveySavePoint replaces the matching measured entry by name. A new name's
                    // known point is appended by SurveySavePoint with its measured entry.
                    if (backsightPointsResection.Exists(x => x.Name == backsightPoint.Name))
                    {
                        // Measurement starts only if the user confirms; returning here keeps the
                        // Measure call below from also running.
                        BasePopupMethods.AlertConfirm(this, Resources.GetString(Resource.String.confirm),
                            Resources.GetString(Resource.String.work_flow_overwrite_confirm_questions).Replace(
                                ConstValue.StringReplaceX, backsightPoint.Name), () =>
                            {
                                Measure();
                                return true;
                            }, null);
                        return;
                    }
                }
                else
                {
                    // Other modes keep a single backsight, so each new shot starts from empty
                    // lists.
                    backsightPointsResection.Clear();
                    BacksightPointsMeasured.Clear();
                    backsightsAdapter.NotifyDataSetChanged();
                }
                Measure();
            }
            catch (Exception exception)
            {
                Logger<StationSetupActivity>(this).Error(exception.ToString());
            }
        }

        private void Measure()
        {
            // The continuation is scheduled on the current synchronization context, so when called
            // on the UI thread it cannot run before this method returns, and Show below comes
            // before Dismiss.
            PlateauService.totalStationService
                .MeasureAsync(new Brimeto.Ems.Definition.OpticalMeasureParam { MeasurementType = measurementType })
                .ContinueWith(x => {
                    progressMeasuring.Dismiss();
                    // Faulted, cancelled and null results all end in the same measuring error
                    // alert; only a completed task with a non-null point goes on to
                    // MeasureSuccess.
                    if (x.IsCompleted)
                    {
                        if (x.Status == TaskStatus.RanToCompletion)
                        {
                            if (x.Result != null)
                            {
                                MeasureSuccess(x.Result);
                            }
                            else
                            {
                                BasePopupMethods.AlertOK(this, Resource.String.error_measuring);
                            }
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.error_measuring);
                        }
                    }
                    else
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.error_measuring);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            progressMeasuring.Show();
        }

        private void MeasureSuccess(PointPoco position)
        {
            if (SelectedSetupTypeItem ==
                Resources.GetString(Resource.String.station_setup_survey_methods_resection))
            {
                // In resection the typed target height becomes the active target's height and a
                // target record is saved, so every backsight entry records the height that was in
                // use.
                target.TargetHight = ValueParseMethods.DoubleParse(targetHeight.DistanceText);
                PlateauService.targetService.SetTarget(target);

                // save target record when survey
                AtomDataMethods.SaveTargetRecord(target);
            }

            // A fresh snapshot is taken for each shot; CalcBacksightErrors, reached through
            // SurveySavePoint, reads its instrument height.
            stationSetupMeasureBacksight = GetStationSetupForBacksight();
            // MeasureWithFace receives Measure for further shots, SurveySavePoint for the final
            // position, the face order, the current face with ChangeFace, f1Point by reference,
            // the target's prism constant and height, and this snapshot.
            AtomPositionMethods.MeasureWithFace(this, position, measurementType, Measure, SurveySavePoint,
                FaceOrderSurvey.FaceOrderFace1Face2, faceType, ChangeFace, ref f1Point,
                target.PrismConstant, target.TargetHight, stationSetupMeasureBacksight, true);
        }

        /// <summary>
        /// Get current station setup for measure Backsight
        /// </summary>
        /// <returns>Station setup and correction parameter</returns>
        private OpticalStation GetStationSetupForBacksight()
        {
            // Built from the field values as they are now, so edits made after a shot only count
            // once another shot or a restore takes a new snapshot.
            var stationSetupTemp = new OpticalStation();
            stationSetupTemp.InstrumentHeight = ValueParseMethods.DoubleParse(instrumentHeight.DistanceText);

            stationSetupTemp.StationCorrections.Temperature = ValueParseMethods.DoubleParse(temperature.TemperatureText);
            stationSetupTemp.StationCorrections.Pressure = ValueParseMethods.DoubleParse(pressure.PressureText);
            stationSetupTemp.StationCorrections.UseRefraction = refractionCheck.Checked;
            // Refraction is copied only when it is enabled and numeric; otherwise the new object's
            // default value stays.
            if (refractionCheck.Checked && !refractionValue.RangeText.IsNullWhiteSpaceOrNaN())
                stationSetupTemp.StationCorrections.Refraction =
                    ValueParseMethods.DoubleParse(refractionValue.RangeText);

            stationSetupTemp.StationCorrections.UseCurvature = curvatureCheck.Checked;
            stationSetupTemp.StationCorrections.ReflectiveIndex = reflectiveIndex;
            stationSetupTemp.StationCorrections.CarrierWaveLength = carrierWaveLength;

            stationSetupTemp.CombineScaleFactor = combinedScaleFactor;

            return stationSetupTemp;
        }

        /// <summary>
        /// Change face for loop measure
        /// </summary>
        private void ChangeFace()
        {
            // Toggles between the two faces; any value other than Face1 becomes Face1.
            faceType = faceType == FaceType.Face1 ? FaceType.Face2 : FaceType.Face1;
        }

        /// <summary>
        /// Survey points to database
        /// </summary>
        /// <param name="position"></param>
        private void SurveySavePoint(PointPoco position)
        {
            try
            {
                // The saved position takes the backsight's name and code from the labels and its
                // coordinates from the known point, while the instrument observations on the same
                // object are left as measured.
                position.Name = backsightPointName.Text;
                position.Code = backsightPointCode.Text;

                if (backsightPoint != null)
                {
                    position.North = backsightPoint.North;
                    position.East = backsightPoint.East;
                    position.Elevation = backsightPoint.Elevation;
                }

                if (measurementType == MeasurementType.DistanceMeasurement)
                {
                    if (SelectedSetupTypeItem == Resources.GetString(Resource.String.station_setup_survey_methods_resection))
                    {
                        int backsightIndex;

                        // Looks for an existing entry with the same backsight name; break leaves
                        // backsightIndex on the match, otherwise the loop ends with it equal to
                        // Count. Example: with entries A and B, shooting B gives index 1 and a
                        // replacement, while shooting C gives 2, which equals Count, so C is
                        // appended.
                        for (backsightIndex = 0;
                            backsightIndex < BacksightPointsMeasured.Count;
                            backsightIndex++)
                        {
                            if (BacksightPointsMeasured[backsightIndex].Backsight.Name == backsightPoint.Name)
                            {
                                // The replacement keeps its list position, so its pairing with the
                                // known point at that index is unchanged.
                                BacksightPointsMeasured[backsightIndex] = new StationSetupPoint
                                {
                                    MeasurementType = measurementType,
                                    Backsight = position,
                                    BacksightHeight = target.TargetHight,
                                    HasError = false,
                                    TargetRecordName = ServiceMethod.GetTargetRecordName(
                                        PlateauService.instrumentService.InstrumentProperties.SerialNumber,
                                        target.PrismConstant, target.TargetHight)
                                };
                                break;
                            }
                        }

                        if (backsightIndex >= BacksightPointsMeasured.Count)
                        {
                            // The known point is appended only with its measurement, so a shot
                            // that fails or is cancelled leaves both lists in step.
                            backsightPointsResection.Add(backsightPoint);
                            BacksightPointsMeasured.Add(new StationSetupPoint
                            {
                                MeasurementType = measurementType,
                                Backsight = position,
                                BacksightHeight = target.TargetHight,
                                HasError = false,
                                TargetRecordName = ServiceMethod.GetTargetRecordName(
                                    PlateauService.instrumentService.InstrumentProperties.SerialNumber,
                                    target.PrismConstant, target.TargetHight)
                            });
                        }
                    }
                    else
                    {
                        // Known point distance shots get horizontal, vertical and coordinate
                        // errors against the known backsight, and are flagged HasError so those
                        // values are used.
                        CalcBacksightErrors(stationPoint, backsightPoint, position, out var hdError,
                            out var vdError, out var deltaNorth, out var deltaEast,
                            out var coordinateDistError);
                        BacksightPointsMeasured.Add(new StationSetupPoint
                        {
                            MeasurementType = measurementType,
                            Backsight = position,
                            BacksightHeight = target.TargetHight,
                            HDError = hdError,
                            VDError = vdError,
                            DeltaNorth = deltaNorth,
                            DeltaEast = deltaEast,
                            CoordinateDistanceError = coordinateDistError,
                            HasError = true,
                            TargetRecordName = ServiceMethod.GetTargetRecordName(
                                PlateauService.instrumentService.InstrumentProperties.SerialNumber,
                                target.PrismConstant,
                                target.TargetHight)
                        });
                    }
                }
                else
                {
                    // Angle-only shots record no distance errors.
                    BacksightPointsMeasured.Add(new StationSetupPoint
                    {
                        MeasurementType = measurementType,
                        Backsight = position,
                        BacksightHeight = target.TargetHight,
                        HasError = false,
                        TargetRecordName = ServiceMethod.GetTargetRecordName(
                            PlateauService.instrumentService.InstrumentProperties.SerialNumber, target.PrismConstant,
                            target.TargetHight)
                    });
                }

                backsightsAdapter.NotifyDataSetChanged();

                // After each save the correction and station rows have CollapseVisibility cleared.
                correctionsRow.CollapseVisibility = false;
                stationRow.CollapseVisibility = false;

                AudioMethods.PlaySuccess(ApplicationContext);
            }
            catch (Exception exception)
            {
                Logger<StationSetupActivity>(this).Error(exception.ToString());
            }
        }

        private void CalcBacksightErrors(PointPoco station, PointPoco backsight, PointPoco backsightMeasured,
            out double hdError, out double vdError, out double deltaNorth, out double deltaEast,
            out double coordinateDistError)
        {
            // Known horizontal and vertical distances and the azimuth, all computed from the
            // station and backsight coordinates.
            PlateauService.cogoService.CalcDistanceAndAzimuth(station, backsight, out var hd, out var vd,
                out var aziDeg);

            // The measured vertical angle and slope distance are corrected for the snapshot's
            // instrument height and the target height before they are reduced to distances.
            var correctVa = PlateauService.opticalAlgorithService.CalcVaByInstrumentAndTargetHeight(
                backsightMeasured.VA, backsightMeasured.SD,
                stationSetupMeasureBacksight.InstrumentHeight, target.TargetHight);
            var correctSd = PlateauService.opticalAlgorithService.CalcSDByInstrumentAndTargetHeight(
                backsightMeasured.VA, backsightMeasured.SD,
                stationSetupMeasureBacksight.InstrumentHeight, target.TargetHight);
            // Only the horizontal distance gets the combined scale factor, so hdError compares a
            // scaled distance with the coordinate distance. Example: a corrected distance of
            // 100.020 times a factor of 0.9998 gives 100.000, and a known 100.010 then gives an
            // hdError of -0.010.
            var horizontalDistance =
                PlateauService.opticalAlgorithService.CalcHorizontalDistance(correctSd, correctVa) *
                combinedScaleFactor;
            var verticalDistance =
                PlateauService.opticalAlgorithService.CalcVerticalDistance(correctSd, correctVa);

            // The check point uses the known azimuth, not a measured angle, so its offset from the
            // known backsight comes only from the measured distances.
            var backsightCalc =
                PlateauService.cogoService.CalcPoint(station, horizontalDistance, verticalDistance, aziDeg);

            // Every error is measured minus known, so a positive value means the shot reached
            // farther, or higher, than the coordinates imply.
            hdError = horizontalDistance - hd;
            vdError = verticalDistance - vd;
            deltaNorth = backsightCalc.North - backsight.North;
            deltaEast = backsightCalc.East - backsight.East;
            // Spatial separation between the known backsight and the point rebuilt from the shot.
            coordinateDistError = PlateauService.cogoService.CalcSlopDistance(backsight, backsightCalc);
        }

        private void SetupType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Same Tag comparison as the measure method spinner; failures are logged and
                // ignored.
                if ((int) ((Spinner) sender).Tag != e.Position || ((Spinner) sender).Tag == null)
                {
                    SelectedSetupTypeItem = SetupTypeItems[e.Position];
                }
            }
            catch (Exception exception)
            {
                Logger<StationSetupActivity>(this).Error(exception.ToString());
            }
        }

        private void BacksightRow_OnCollapseExpand(bool obj)
        {
            // A true argument hides the backsight table and the measure and calc buttons; on
            // expand, calc comes back only in resection.
            backsightTable.Visibility = (obj ? ViewStates.Gone : ViewStates.Visible);
            measure.Visibility = (obj ? ViewStates.Gone : ViewStates.Visible);

            if (obj)
            {
                calc.Visibility = ViewStates.Gone;
            }
            else
            {
                if (SelectedSetupTypeItem == Resources.GetString(Resource.String.station_setup_survey_methods_resection))
                    calc.Visibility = ViewStates.Visible;
            }
        }

        private void StationRow_OnCollapseExpand(bool obj)
        {
            // A true argument hides the station table, false shows it.
            stationTable.Visibility = (obj ? ViewStates.Gone : ViewStates.Visible);
        }

        private void CorrectionsRow_OnCollapseExpand(bool obj)
        {
            // correctionTable comes from the base class; a true argument hides it.
            correctionTable.Visibility = (obj ? ViewStates.Gone : ViewStates.Visible);
        }

        #endregion

        #region property

        /// <summary>
        /// Backing list of setupTypeAdapter, filled in InitFields.
        /// </summary>
        public List<string> SetupTypeItems { get; set; } = new List<string>();

        public string SelectedSetupTypeItem
        {
            get { return selectedSetupTypeItem; }
            set
            {
                // The new text is kept only when the spinner accepts its index; otherwise the
                // previous mode and visibility stay as they are.
                if (setupType.SetSpinnerSelection(SetupTypeItems.GetConstIndex(value)))
                {
                    selectedSetupTypeItem = value;

                    // Resection and the backsight azimuth mode fix the measurement type in
                    // Measure_Click, so the measure method row is hidden for them.
                    if (SelectedSetupTypeItem == Resources.GetString(Resource.String.station_setup_survey_methods_resection)
                        || SelectedSetupTypeItem == Resources.GetString(Resource.String.station_setup_survey_methods_known_backsight_azimuth))
                    {
                        measureMethod.Parent.SetVisibility(ViewStates.Gone);
                    }
                    else
                    {
                        measureMethod.Parent.SetVisibility(ViewStates.Visible);
                    }

                    // Resection shows the editable station fields, the target height and the
                    // computed errors, hides the azimuth row until Calc_Click or a restore fills
                    // it, and offers calc.
                    if (SelectedSetupTypeItem == Resources.GetString(Resource.String.station_setup_survey_methods_resection))
                    {
                        stationPointName.Visibility = ViewStates.Gone;
                        stationPointCode.Visibility = ViewStates.Gone;
                        stationPointNameEditable.Visibility = ViewStates.Visible;
                        stationPointCodeEditable.Visibility = ViewStates.Visible;
                        ((TableRow.LayoutParams) stationPointCodeLayout.LayoutParameters).Height =
                            ViewGroup.LayoutParams.WrapContent;
                        backsightAzimuth.Parent.SetVisibility(ViewStates.Gone);
                        calc.Visibility = ViewStates.Visible;
                        
                        targetHeight.Parent.SetVisibility(ViewStates.Visible);
                        stationNorthError.Parent.SetVisibility(ViewStates.Visible);
                        stationEastError.Parent.SetVisibility(ViewStates.Visible);
                        stationElevationError.Parent.SetVisibility(ViewStates.Visible);
                        stationOrientationError.Parent.SetVisibility(ViewStates.Visible);
                    }
                    else
                    {
                        stationPointName.Visibility = ViewStates.Visible;
                        stationPointCode.Visibility = ViewStates.Visible;
                        stationPointNameEditable.Visibility = ViewStates.Gone;
                        stationPointCodeEditable.Visibility = ViewStates.Gone;
                        ((TableRow.LayoutParams) stationPointCodeLayout.LayoutParameters).Height =
                            ViewGroup.LayoutParams.MatchParent;

                        // The azimuth is keyed only in the backsight azimuth mode; the known point
                        // mode shows it read-only, as computed from the two points.
                        backsightAzimuth.Parent.SetVisibility(ViewStates.Visible);
                        if (SelectedSetupTypeItem == Resources.GetString(Resource.String.station_setup_survey_methods_known_backsight_azimuth))
                        {
                            backsightAzimuth.Enabled = true;
                        }
                        else if (SelectedSetupTypeItem == Resources.GetString(Resource.String.station_setup_survey_methods_known_point))
                        {
                            backsightAzimuth.Enabled = false;
                        }
                        calc.Visibility = ViewStates.Gone;

                        targetHeight.Parent.SetVisibility(ViewStates.Gone);
                        stationNorthError.Parent.SetVisibility(ViewStates.Gone);
                        stationEastError.Parent.SetVisibility(ViewStates.Gone);
                        stationElevationError.Parent.SetVisibility(ViewStates.Gone);
                        stationOrientationError.Parent.SetVisibility(ViewStates.Gone);
                    }

                    // No backsight point is used in this mode, so the label is cleared;
                    // Measure_Click skips the backsight name check for it.
                    if (SelectedSetupTypeItem ==
                        Resources.GetString(Resource.String.station_setup_survey_methods_known_backsight_azimuth))
                    {
                        backsightPointName.Text = string.Empty;
                    }
                }
            }
        }

        public List<StationSetupPoint> BacksightPointsMeasured
        {
            // Exposes the same list that the measured-backsight adapter was built on and that
            // every mutation in this class works on.
            get { return backsightPointsMeasured; }
            set { backsightPointsMeasured = value; }
        }

        public List<string> MeasureMethodItems { get; set; } = new List<string>();

        public string SelectedMeasureMethodItem
        {
            get { return selectedMeasureMethodItem; }
            set
            {
                // Like SelectedSetupTypeItem, the text is kept only when the spinner accepts its
                // index.
                if (measureMethod.SetSpinnerSelection(MeasureMethodItems.GetConstIndex(value)))
                {
                    selectedMeasureMethodItem = value;
                }
            }
        }

        #endregion

        #region events callback

        private void ShowSetting(object sender, EventArgs e)
        {
            // Opens the survey settings screen for this activity type in survey rather than
            // stakeout mode; OnActivityResult reloads the settings when it returns Ok.
            var intentTotalStationSetup = new Intent(this, typeof(OpticalSurveySettingsActivity));
            intentTotalStationSetup.PutExtra(ConstValue.NavToKey,
                JsonConvert.SerializeObject(new OpticalSurveySettingsParam
                {
                    typeActivity = GetType(),
                    isStakeout = false
                }));
            intentTotalStationSetup.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivityForResult(intentTotalStationSetup, AtomRequestCode.station_setup_survey_setting);
        }

        /// <summary>
        /// Save the current station setup to PlateauService
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Accept(object sender, EventArgs e)
        {
            try
            {
                // empty station name check
                if (SelectedSetupTypeItem ==
                    Resources.GetString(Resource.String.station_setup_survey_methods_resection))
                {
                    // Resection requires a typed station name and a computed position; the other
                    // modes require a picked point with all three coordinates shown.
                    if (string.IsNullOrWhiteSpace(stationPointNameEditable.Text))
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.station_setup_error_no_station_name);
                        return;
                    }
                    else if (stationNorth.DistanceText.IsNullWhiteSpaceOrNaN()
                        || stationEast.DistanceText.IsNullWhiteSpaceOrNaN()
                        || stationElevation.DistanceText.IsNullWhiteSpaceOrNaN()
                        || stationPoint == null)
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.occupied_point_empty_alert);
                        return;
                    }
                }
                else if (string.IsNullOrWhiteSpace(stationPointName.Text)
                         || stationNorth.DistanceText.IsNullWhiteSpaceOrNaN()
                         || stationEast.DistanceText.IsNullWhiteSpaceOrNaN()
                         || stationElevation.DistanceText.IsNullWhiteSpaceOrNaN()
                         || stationPoint == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.station_setup_error_station_point_null);
                    return;
                }


                // measure error check
                if (stationSetupMeasureBacksight == null)
                {
                    // A missing snapshot means no backsight was measured or restored in this
                    // session.
                    BasePopupMethods.AlertOK(this, Resource.String.station_setup_empty_backsight);
                    return;
                }

                // Editing an existing setup asks to confirm restarting the survey session before
                // anything is saved.
                if (!param.isNew)
                {
                    BasePopupMethods.AlertConfirm(this, Resource.String.confirm,
                        Resource.String.station_setup_confirm_restart_survey_sesssion, () =>
                        {
                            AcceptHandler();
                            return true;
                        }, null);
                }
                else
                {
                    AcceptHandler();
                }
            }
            catch (Exception exception)
            {
                BasePopupMethods.AlertOK(this, Resource.String.station_setup_status_configured_fail);
                Logger<StationSetupActivity>(this).Error(exception.ToString());
            }
        }

        private void AcceptHandler()
        {
            try
            {
                // load station configuration
                stationSetup.IsDefault = false;
                // ConfigStationAndBacksight restores only setups whose IsDefault is false, so
                // clearing it above marks this setup as one to restore later.
                if (SelectedSetupTypeItem ==
                    Resources.GetString(Resource.String.station_setup_survey_methods_resection))
                {
                    stationSetup.StationSetupType = StationSetupType.Resection;
                }
                else if (SelectedSetupTypeItem ==
                         Resources.GetString(Resource.String.station_setup_survey_methods_known_point))
                {
                    stationSetup.StationSetupType = StationSetupType.KnownPoint;
                }
                else if (SelectedSetupTypeItem ==
                         Resources.GetString(Resource.String.station_setup_survey_methods_known_backsight_azimuth))
                {
                    stationSetup.StationSetupType = StationSetupType.KnownPointBacksightAzimuth;
                }

                // Corrections come from the snapshot of the last shot or restore, not from the
                // fields as they are now; PPM comes from the base class.
                stationSetup.StationCorrections.Temperature = stationSetupMeasureBacksight.StationCorrections.Temperature;
                stationSetup.StationCorrections.Pressure = stationSetupMeasureBacksight.StationCorrections.Pressure;
                stationSetup.StationCorrections.UseRefraction = stationSetupMeasureBacksight.StationCorrections.UseRefraction;
                stationSetup.StationCorrections.Refraction = stationSetupMeasureBacksight.StationCorrections.Refraction;
                stationSetup.StationCorrections.UseCurvature = stationSetupMeasureBacksight.StationCorrections.UseCurvature;
                stationSetup.StationCorrections.ReflectiveIndex =
                    stationSetupMeasureBacksight.StationCorrections.ReflectiveIndex;
                stationSetup.StationCorrections.CarrierWaveLength =
                    stationSetupMeasureBacksight.StationCorrections.CarrierWaveLength;
                stationSetup.StationCorrections.PPM = ppmValue;
                stationSetup.station = stationPoint;
                stationSetup.InstrumentHeight = stationSetupMeasureBacksight.InstrumentHeight;

                stationSetup.CombineScaleFactor = combinedScaleFactor;

                // need to update backsight points for Resection
                if (SelectedSetupTypeItem == Resources.GetString(Resource.String.station_setup_survey_methods_resection))
                {
                    // Backsights is rebuilt by index, pairing each known point with the measured
                    // entry at the same position, which needs backsightPointsResection to hold at
                    // least as many items as the measured list.
                    stationSetup.Backsights.Clear();
                    for (var i = 0; i < backsightPointsMeasured.Count; i++)
                    {
                        Backsight newBacksight = new Backsight();
                        newBacksight.BacksightPoint = backsightPointsResection[i];
                        newBacksight.BacksightPointMeasured = backsightPointsMeasured[i].Backsight;
                        newBacksight.BacksightHeight = backsightPointsMeasured[i].BacksightHeight;
                        newBacksight.MeasurementType = backsightPointsMeasured[i].MeasurementType;
                        newBacksight.HasError = backsightPointsMeasured[i].HasError;
                        newBacksight.HDError = backsightPointsMeasured[i].HDError;
                        newBacksight.VDError = backsightPointsMeasured[i].VDError;
                        newBacksight.DeltaNorth = backsightPointsMeasured[i].DeltaNorth;
                        newBacksight.DeltaEast = backsightPointsMeasured[i].DeltaEast;
                        newBacksight.CoordinateDistanceError = backsightPointsMeasured[i].CoordinateDistanceError;
                        newBacksight.TargetRecordName = backsightPointsMeasured[i].TargetRecordName;
                        stationSetup.Backsights.Add(newBacksight);
                    }
                    // The last pair doubles as the primary Backsight, matching the point
                    // Calc_Click used for the azimuth.
                    stationSetup.Backsight.BacksightPoint = 
                        backsightPointsResection[backsightPointsResection.Count - 1];
                    stationSetup.Backsight.BacksightPointMeasured =
                        BacksightPointsMeasured[BacksightPointsMeasured.Count - 1].Backsight;
                    stationSetup.Backsight.BacksightHeight =
                        BacksightPointsMeasured[BacksightPointsMeasured.Count - 1].BacksightHeight;
                }
                else
                {
                    // The other modes take the primary Backsight from the first measured entry;
                    // the azimuth mode stores no known backsight point.
                    if (SelectedSetupTypeItem ==
                        Resources.GetString(Resource.String.station_setup_survey_methods_known_backsight_azimuth))
                    {
                        stationSetup.Backsight.BacksightPoint = null;
                    }
                    else
                    {
                        stationSetup.Backsight.BacksightPoint = backsightPoint;
                    }

                    stationSetup.Backsight.BacksightHeight = backsightPointsMeasured[0].BacksightHeight;
                    stationSetup.Backsight.BacksightPointMeasured = backsightPointsMeasured[0].Backsight;
                    stationSetup.Backsight.MeasurementType = backsightPointsMeasured[0].MeasurementType;
                    stationSetup.Backsight.HasError = backsightPointsMeasured[0].HasError;
                    stationSetup.Backsight.HDError = backsightPointsMeasured[0].HDError;
                    stationSetup.Backsight.VDError = backsightPointsMeasured[0].VDError;
                    stationSetup.Backsight.DeltaNorth = backsightPointsMeasured[0].DeltaNorth;
                    stationSetup.Backsight.DeltaEast = backsightPointsMeasured[0].DeltaEast;
                    stationSetup.Backsight.CoordinateDistanceError = backsightPointsMeasured[0].CoordinateDistanceError;
                }

                // The azimuth is read from the field, so whatever value is keyed or computed there
                // at accept time is saved.
                stationSetup.BacksightAzimuth = ValueParseMethods.DoubleParse(backsightAzimuth.AngleText);
                PlateauService.jobService.UpdateStationSetup(stationSetup, jobPoco);
                BasePopupMethods.ToastShow(this, Resource.String.station_setup_status_configured);

                // add station record
                StationRecord stationRecord = PlateauService.dataEnvironmentService.GetStationRecord(
                    ServiceMethod.GetStationRecordName(stationSetup.station.Name, stationSetup.BacksightAzimuth), jobPoco);
                // A record is looked up by a name built from the station name and azimuth, and one
                // is added only when none exists, so accepting the same station and azimuth again
                // keeps the first record.
                if (stationRecord == null)
                {
                    // Pressure is converted from pascals to millimetres of mercury for the record;
                    // both backsight counts equal the number of measured entries, and the circle
                    // readings come from the primary measured backsight.
                    stationRecord = new StationRecord
                    {
                        TotalStationSerialNumber = PlateauService.instrumentService.InstrumentProperties.SerialNumber,
                        StationName = stationSetup.station.Name,
                        StationCode = stationSetup.station.Code,
                        TheodoliteHeight = stationSetup.InstrumentHeight,
                        Pressure = UnitMethods.PascalToMillimeterMercury(stationSetup.StationCorrections.Pressure),
                        Temperature = stationSetup.StationCorrections.Temperature,
                        PPM = stationSetup.StationCorrections.PPM,
                        ApplyEarthCurvatureCorrection = stationSetup.StationCorrections.UseCurvature,
                        ApplyRefractionCorrection = stationSetup.StationCorrections.UseRefraction,
                        RefractionCoefficient = stationSetup.StationCorrections.Refraction,
                        PressureInputMethod = "KeyedIn",
                        ApplyPPMToRawDistances = false,
                        NumberOfBacksightMeasurements = BacksightPointsMeasured.Count(),
                        NumberOfBacksightPoints = BacksightPointsMeasured.Count(),
                        ScaleFactor = combinedScaleFactor,
                        ScaleType = "Fixed",
                        ScaleFactorStandardError = 0.0,
                        StationType = string.Empty,
                        BacksightName = stationSetup.Backsight.BacksightPoint == null ? string.Empty : stationSetup.Backsight.BacksightPoint.Name,
                        BacksightCode = stationSetup.Backsight.BacksightPoint == null ? string.Empty : stationSetup.Backsight.BacksightPoint.Code,
                        Method = GetStationRecordMethod(),
                        SurveyMethod = "KeyedIn",
                        Azimuth = stationSetup.BacksightAzimuth,
                        AzimuthType = "Grid",
                        Face1HorizontalCircle = stationSetup.Backsight.BacksightPointMeasured.HA,
                        StationSetupType = stationSetup.StationSetupType,
                        TargetRecordName = ServiceMethod.GetTargetRecordName(PlateauService.instrumentService.InstrumentProperties.SerialNumber,
                                target.PrismConstant, target.TargetHight),
                        HorizontalCircle = stationSetup.Backsight.BacksightPointMeasured.HA,
                        VerticalCircle = stationSetup.Backsight.BacksightPointMeasured.VA,
                        SlopDistance = stationSetup.Backsight.BacksightPointMeasured.SD,
                        FaceType = FaceType.Face1,
                        StationRecordResectionPoints = GetStationRecordResectionPoints()
                    };
                    PlateauService.dataEnvironmentService.AddStationRecord(stationRecord, jobPoco);
                }

                // save resection station point (when computed here: a restored setup's is stored already)
                if (stationSetup.StationSetupType == StationSetupType.Resection && pointResection != null)
                {
                    // Link names tie the computed point to this setup and target before it is
                    // saved through the job CRS.
                    AtomPositionMethods.ConfigTotalStationPositionLinkNames(pointResection, stationSetup, target, true);

                    var resultFail = PlateauService.dataService.SavePoint(pointResection, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor);
                    // A failed save is reported, but the screen still closes below.
                    if (!resultFail.Status.IsSuccess())
                    {
                        this.ShowSaveFailResult(resultFail, Resource.String.error_save_point);
                    }
                }

                Close();
            }
            catch (Exception e)
            {
                // Any failure while storing the setup or record shows the configuration error and
                // is logged; the screen stays open.
                BasePopupMethods.AlertOK(this, Resource.String.station_setup_status_configured_fail);
                Logger<StationSetupActivity>(this).Error(e.ToString());
            }
        }

        private List<StationRecordResectionPoint> GetStationRecordResectionPoints()
        {
            // Only resection records get per-backsight entries, one for each stored Backsight,
            // with its known name and code and its measured circle readings; other types get null.
            if (stationSetup.StationSetupType == StationSetupType.Resection)
            {
                List<StationRecordResectionPoint> resectionPointList = new List<StationRecordResectionPoint>();
                foreach (Backsight item in stationSetup.Backsights)
                {
                    StationRecordResectionPoint tempResectionPoint = new StationRecordResectionPoint();
                    tempResectionPoint.BacksightName = item.BacksightPoint.Name;
                    tempResectionPoint.BacksightCode = item.BacksightPoint.Code;
                    tempResectionPoint.SurveyMethod = "Fix";
                    tempResectionPoint.HorizontalCircle = item.BacksightPointMeasured.HA;
                    tempResectionPoint.VerticalCircle = item.BacksightPointMeasured.VA;
                    tempResectionPoint.SlopDistance = item.BacksightPointMeasured.SD;
                    tempResectionPoint.TargetRecordName = item.TargetRecordName;
                    resectionPointList.Add(tempResectionPoint);
                }
                return resectionPointList;
            }

            return null;
        }

        private string GetStationRecordMethod()
        {
            // Maps the setup type to a point creation type name; the known point mode falls
            // through to the last branch.
            if (SelectedSetupTypeItem ==
                Resources.GetString(Resource.String.station_setup_survey_methods_resection))
            {
                return PointCreationType.SurveyOccupiedPointCalculated.ToString();
            }
            else if(SelectedSetupTypeItem ==
                         Resources.GetString(Resource.String.station_setup_survey_methods_known_backsight_azimuth))
            {
                return PointCreationType.SurveyOccupiedPointKeyin.ToString();
            }
            else
            {
                return PointCreationType.SurveyFixedDistanceBacksightKeyin.ToString();
            }
        }
        #endregion

        #region fragment GetElement

        private void StationPointFragment_OnLoadPoint(PointPoco obj)
        {
            // Stored before loading, because LoadStationPoint reads stationPoint to compute the
            // azimuth.
            stationPoint = obj;
            LoadStationPoint(stationPoint);
        }

        private void backsightFragment_OnLoadPoint(PointPoco obj)
        {
            // Stored before loading, because LoadBacksightPoint reads backsightPoint to compute
            // the azimuth.
            backsightPoint = obj;
            LoadBacksightPoint(backsightPoint);
        }

        #endregion

        #region system override

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                // Only the settings request is handled; a result other than Ok keeps the settings
                // already loaded.
                if (requestCode == AtomRequestCode.station_setup_survey_setting)
                {
                    if (resultCode == Result.Ok)
                    {
                        opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger<StationSetupActivity>(this).Error(ex.ToString());
            }
        }
        #endregion

        #region private methods

        private void LoadStationPoint(PointPoco pointLoad)
        {
            try
            {
                // Resection shows the point in the editable name and code fields with its stored
                // standard errors; the other modes use the read-only labels.
                if (SelectedSetupTypeItem ==
                    Resources.GetString(Resource.String.station_setup_survey_methods_resection))
                {
                    stationPointNameEditable.Text = pointLoad.Name;
                    stationPointCodeEditable.Text = pointLoad.Code;

                    stationNorthError.DistanceText = pointLoad.OffsetNorth.ToString(CultureInfo.InvariantCulture);
                    stationEastError.DistanceText = pointLoad.OffsetEast.ToString(CultureInfo.InvariantCulture);
                    stationElevationError.DistanceText = pointLoad.OffsetUp.ToString(CultureInfo.InvariantCulture);
                    stationOrientationError.AngleText = pointLoad.HAPrecision.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    stationPointName.Text = pointLoad.Name;
                    stationPointCode.Text = pointLoad.Code;
                }

                stationNorth.DistanceText = pointLoad.North.ToString(CultureInfo.InvariantCulture);
                stationEast.DistanceText = pointLoad.East.ToString(CultureInfo.InvariantCulture);
                stationElevation.DistanceText = pointLoad.Elevation.ToString(CultureInfo.InvariantCulture);

                // The azimuth is computed only once both points are known; LoadBacksightPoint does
                // the same, so whichever point is picked last fills it.
                if (stationPoint != null && backsightPoint != null)
                {
                    backsightAzimuth.AngleText = PlateauService.cogoService.CalcAzimuthByTwoPoints(stationPoint, backsightPoint)
                        .ToString(CultureInfo.InvariantCulture);
                }

                CalcCombinedScaleFactor(pointLoad);
            }
            catch (Exception exception)
            {
                Logger<StationSetupActivity>(this).Error(exception.ToString());
            }
        }

        private void CalcCombinedScaleFactor(PointPoco pointLoad)
        {
            // Only grid jobs get a factor: the point is transformed from north, east and elevation
            // to latitude and longitude in radians, and the combined factor is taken at that
            // position. Ground coordinates leave the previous value, which is 1.0 unless a setup
            // was restored.
            if (isGridCoor)
            {
                //coordSys postion point to SiteUnit to apply scaling from point
                var tmpPosition = PlateauService.coordSysService.Transform(crs,
                    new[] { pointLoad.North, pointLoad.East, pointLoad.Elevation },
                    CoordinateTypes.CrdSysCoordinateType_NEE, CoordinateTypes.CrdSysCoordinateType_LL_Rad);

                combinedScaleFactor = PlateauService.coordSysService.GetCombinedFactor(crs,
                    CoordinateTypes.CrdSysCoordinateType_LL_Rad, tmpPosition[0], tmpPosition[1], tmpPosition[2]);
            }
        }

        private void LoadBacksightPoint(PointPoco pointLoad)
        {
            try
            {
                // Only the name and code are shown; the coordinates stay in backsightPoint for
                // SurveySavePoint.
                backsightPointName.Text = pointLoad.Name;
                backsightPointCode.Text = pointLoad.Code;

                if (stationPoint != null && backsightPoint != null)
                    // only auto calc if there are 2 points
                    backsightAzimuth.AngleText =
                        PlateauService.cogoService.CalcAzimuthByTwoPoints(stationPoint, backsightPoint)
                            .ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception exception)
            {
                Logger<StationSetupActivity>(this).Error(exception.ToString());
            }
        }

        #endregion

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // The action bar home button goes through the same confirmation as the device back
                // key.
                if (item.ItemId == Android.Resource.Id.Home) //Go back button of actionbar
                {
                    Exit();
                    return true;
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception e)
            {
                Logger<StationSetupActivity>(this).Error(e.ToString());
                return false;
            }
        }

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                // Back is handled on key up and consumed, so leaving the screen goes through
                // Exit's confirmation.
                if (keyCode == Keycode.Back) //Button Back Phone
                {
                    Exit();
                    return true;
                }

                return base.OnKeyUp(keyCode, e);
            }
            catch (Exception exception)
            {
                Logger<StationSetupActivity>(this).Error(exception.ToString());
                return false;
            }
        }

        private void Exit()
        {
           // Closes only after the user confirms cancelling; declining leaves the screen and its
           // measurements as they are.
           BasePopupMethods.AlertConfirm(this, Resource.String.confirm, Resource.String.station_setup_cancel_survey_confirm, () =>
            {
                Close();
                return true;
            }, null);
        }
    }
}
