/*
 * Runs a stakeout screen that guides the user to a design point on either a horizontal alignment
 * or a road; the isRoad flag in the JSON parameter from the intent decides which. The user picks
 * or defines a line and sets station, offset or road offset type, and tolerance, and each edit
 * recomputes the target north, east and elevation through the road service. Start checks these
 * inputs, hides the setup rows and launches the stakeout service with a cancellation token and a
 * Progress object. Each report refreshes the differences, colours, current station and offset and
 * the navigation view on the UI thread. End, end-and-save, Back, Home and the volume keys stop the
 * run through EndStakeout, sometimes after a camera step, and may save the last reported position
 * as a stakeout point. SaveJob stores the last line, station and tolerance on the active job when
 * the user leaves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Utilities;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json;


using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;

using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;
using ValueParseMethods = App.Services.Utils.ValueParseMethods;

using App.Services.Roads;
using Brimeto.Ems.Definition;

namespace App.Droid.Activities
{
    [Activity(Label = "StakeoutAlignmentActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Locale | global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.LayoutDirection)]

    public class StakeoutAlignmentActivity : AtomBaseActivity
    {
        #region View
        /// <summary>
        /// Frame that holds the position report fragment; SetStakeoutDirectionVisible shows it only
        /// while no stakeout is running.
        /// </summary>
        private FrameLayout positionLayout;

        /// <summary>
        /// Navigation view shown only while a stakeout runs. Its Visibility is the running flag
        /// that OnActivityResult, OnOptionsItemSelected, OnKeyUp and OnKeyDown test.
        /// </summary>
        private StakeoutNavigation stakeoutNavigation;
        private ScrollView operationLayout;
        private TableRow nameRow;
        private TextView name;
        private ImageButton select;
        private ImageButton define;

        /// <summary>
        /// Station input. LoadRoad or LoadAlignment sets its Min, Max and Inteval, and every text
        /// change recomputes the target point through ChangeTargePointCoordinate.
        /// </summary>
        private StationEditText station;
        private ImageButton stationLeft;
        private ImageButton stationRight;

        private TableRow offsetRow;
        /// <summary>
        /// Alignment offset input. In road mode its row is hidden, but the progress handler still
        /// writes the reported target offset into it.
        /// </summary>
        private DistanceEditText offset;
        private TextView offsetText;

        private TableRow stakeoutTypeRow;
        private Spinner stakeoutType;
        /// <summary>
        /// Spinner adapter built over stakeoutTypeItems. InitFields fills it in a fixed order
        /// (centerline, left offset, right offset, cross section), and spinner positions index into
        /// that list.
        /// </summary>
        private ArrayAdapter<string> stakeoutTypeAdapter;
        private List<string> stakeoutTypeItems = new List<string>();

        private TableRow crossSectionOffsetRow;
        private DistanceEditText crossSectionOffset;
        private TableRow designElevationRow;
        private DistanceEditText designElevation;
        private TableRow northRow;
        private DistanceTextView north;
        private TableRow eastRow;
        private DistanceTextView east;
        private TableRow toleranceRow;
        /// <summary>
        /// Stakeout tolerance in distance units. FindViews sets it to 0.03, and LoadLastSaved
        /// replaces that with the job's last tolerance when one is stored.
        /// </summary>
        private DistanceEditText tolerance;

        private StationTextView toAlignmentStation;
        private TextView toAlignmentOffsetText;
        private DistanceTextView toAlignmentOffset;
        private TextView toTargetOffsetText;
        private DistanceTextView toTargetOffset;
        private TableRow toCurrentStationRow;
        private TableRow toAlignmentOffsetRow;
        private TableRow toTargetOffsetRow;

        private TableRow toNorthRow;
        private TextView toNorthText;
        private DistanceTextView toNorth;
        private TableRow toEastRow;
        private TextView toEastText;
        private DistanceTextView toEast;
        private TableRow toUpRow;
        private TextView toUpText;
        private DistanceTextView toUp;
        private TableRow leftRightRow;
        private TextView leftRightText;
        private DistanceTextView leftRight;
        private TableRow forwardBackwardRow;
        private TextView forwardBackwardText;
        private DistanceTextView forwardBackward;

        private Button start;
        private Button end;
        private Button endAndSave;
        private Button measure;

        private PositionReportFragment positionReportFragment;

        private FrameLayout cameraBubbleLevelingLayout;
        private FrameLayout cameraLayout;
        private CameraFragment cameraFragment;
        private BubbleLeveling bubbleLeveling;
        #endregion

        private JobPoco jobPoco;

        /// <summary>
        /// Starts false. While it is false, EndStakeoutHandler asks for confirmation before ending
        /// instead of ending straight away.
        /// </summary>
        private bool reached = false;
        /// <summary>
        /// Filled by reference when InitConfig resolves the job's coordinate reference system.
        /// </summary>
        private bool isGridCoor = false;

        /// <summary>
        /// The active alignment and road. LoadAlignment and LoadRoad replace them with whatever the
        /// road service opens, null included, and the Calc methods return null when the relevant
        /// object is null.
        /// </summary>
        private AlignmentHorizontal alignmentPoco;
        private RoadPoco roadPoco;

        /// <summary>
        /// Created in InitConfig. Reports from StakeoutAsync reach progressStakeout_ProgressChanged
        /// through this object, and that handler still posts its work with RunOnUiThread.
        /// </summary>
        private Progress<IStakeoutProgressInfo> progressStakeout;
        /// <summary>
        /// A new source is created on every Start. EndStakeout and DestroyObjects cancel it to stop
        /// the running stakeout.
        /// </summary>
        private CancellationTokenSource cancelTokenSrc;

        private ICrs crs;
        /// <summary>
        /// Selects which difference rows appear during a run: WS_Coor shows north and east,
        /// Dir_Offset shows forward/backward and left/right. A settings result can change it while
        /// running.
        /// </summary>
        private StakeoutGuideType guideType;

        /// <summary>
        /// Deserialized from the intent in Initialize. Nearly every method branches on its isRoad
        /// flag, so it must exist before FindViews runs.
        /// </summary>
        private AlignmentStakeoutParam param;
        private PositionInstrumentType instrumentType;
        private AntennaPoco antennaPoco;

        /// <summary>
        /// useCamera is true only when the workflow check passes and the camera user setting is on.
        /// It decides whether the camera fragment is created and whether the end buttons open the
        /// camera first.
        /// </summary>
        private bool isTrotterWorkflow;
        private bool useCamera;

        protected override void OnCreate(Bundle bundle)
        {
            // These values are set before base.OnCreate. The position service receives the antenna
            // height offset of the current instrument series as its height correction.
            instrumentType = PlateauService.utilService.GetInstrumentType();
            antennaPoco = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie); ;
            PlateauService.positionService.SetHeightCorrection(PlateauService.antennaService.GetAntennaHeightOffset(antennaPoco));

            isTrotterWorkflow = AtomValidateMethods.IsTrotterWorkflow(instrumentType, antennaPoco);
            // The camera is used only in this workflow, so with the setting on but the workflow
            // check false, the camera stays off.
            useCamera = isTrotterWorkflow && AtomMiscMethods.UserCamera();

            base.OnCreate(bundle);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_stakeout_alignment);
        }

        protected override void Initialize()
        {
            // Every later branch on isRoad depends on this object, so this line must succeed
            // before the action bar or views are set up.
            param = JsonConvert.DeserializeObject<AlignmentStakeoutParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            if (ActionBar != null)
            {
                string title = string.Empty;

                // Road mode adds a cross-section survey action and uses the road action bar
                // layout; alignment mode has only settings and map.
                if (param.isRoad)
                {
                    title = Resources.GetString(Resource.String.str_stakeout_road);
                    actions = new List<CustomViewAction>()
                    {
                        new CustomViewAction(Resource.Id.iv_settings, ShowStakeoutSettings),
                        new CustomViewAction(Resource.Id.iv_map, ShowMap),

                        new CustomViewAction(Resource.Id.iv_cross_section_survey, ShowCrossSectionSurvey),
                    };

                    actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.actionbar_survey_road, actions);
                }
                else
                {
                    title = Resources.GetString(Resource.String.str_stakeout_alignment);
                    actions = new List<CustomViewAction>()
                    {
                        new CustomViewAction(Resource.Id.iv_settings, ShowStakeoutSettings),
                        new CustomViewAction(Resource.Id.iv_map, ShowMap)
                    };

                    actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.actionbar_survey_alignment, actions);
                }

                AtomActionBarMethods.SetTitle(ActionBar, title, PlateauService.jobService.ActiveJob);
            }

            // The fragments created here must exist before FindViews, which assigns
            // positionReportFragment.StakeoutNavigation, and before base.Initialize.
            InitPositionReport();
            InitCameraAndBubbleLeveling();

            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Replaces jobPoco with the service's current active job on each resume, so returning
            // from another screen works on that job's state.
            jobPoco = PlateauService.jobService.GetActiveJob();
        }

        protected override void DestroyEvents()
        {
            // Detaches every handler attached in InitPositionReport, InitCameraAndBubbleLeveling,
            // InitConfig and InitViews. Each is null-guarded because a view or fragment may never
            // have been created, for example the camera fragment when useCamera is false.
            if (cameraFragment != null)
            {
                cameraFragment.OnCancel -= CameraFragment_OnCancel;
                cameraFragment.OnOK -= CameraFragment_OnOK;
                cameraFragment.OnCalibrate -= CameraFragment_OnCalibrate;
            }

            if (positionReportFragment != null)
            {
                positionReportFragment.OnClose -= PositionReportFragment_OnClose;
            }

            if (progressStakeout != null)
            {
                progressStakeout.ProgressChanged -= progressStakeout_ProgressChanged;
            }

            if (select != null) { select.Click -= Select_Click; }
            if (define != null) { define.Click -= define_Click; }
            if (stationLeft != null) { stationLeft.Click -= stakeoutLineStationLeft_Click; }
            if (stationRight != null) { stationRight.Click -= stakeoutLineStationRight_Click; }
            if (station != null) { station.AfterTextChanged -= Station_AfterTextChanged; }
            if (offset != null) { offset.AfterTextChanged -= Offset_AfterTextChanged; }

            if (crossSectionOffset != null) { crossSectionOffset.AfterTextChanged -= CrossSectionOffset_AfterTextChanged; }
            if (stakeoutType != null) { stakeoutType.ItemSelected -= StakeoutType_ItemSelected; }

            if (start != null) { start.Click -= stakeoutStart_Click; }
            if (end != null) { end.Click -= stakeoutEnd_Click; }
            if (endAndSave != null) { endAndSave.Click -= stakeoutEndAndSave_Click; }
            if (measure != null) { measure.Click -= Measure_Click; }

            if (PlateauService.antennaService != null)
            {
                PlateauService.antennaService.OnAntennaSettingsChanged -= antennaService_OnAntennaSettingsChanged;
            }
        }

        protected override void DestroyObjects()
        {
            // Cancels the token handed to StakeoutAsync, if a stakeout was ever started, before
            // the adapter is disposed.
            if (cancelTokenSrc != null) { cancelTokenSrc.Cancel(); }
            BaseDisposeMethods.DisposeAdapter(stakeoutTypeAdapter);
        }

        #region 位置报告

        private void InitPositionReport()
        {
            // The fragment is created only when the layout has this frame; FindViews still reads
            // positionReportFragment afterwards.
            positionLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.fl_position_report);

            if (positionLayout != null)
            {
                positionReportFragment = new PositionReportFragment();
                positionReportFragment.OnClose += PositionReportFragment_OnClose;

                // The fragment was just constructed, so it is not yet added and this transaction
                // puts it into the frame.
                if (!positionReportFragment.IsAdded)
                {
                    var transcation = FragmentManager.BeginTransaction();
                    transcation.Replace(Resource.Id.fl_position_report, positionReportFragment);
                    transcation.Commit();
                }
            }
        }

        void PositionReportFragment_OnClose()
        {
            // Closing the position report closes the whole activity.
            Close();
        }

        #endregion

        #region 摄像机和气泡整平

        private void InitCameraAndBubbleLeveling()
        {
            cameraBubbleLevelingLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.fl_camera_bubbleleveling);
            // The camera and bubble overlay stays hidden until End or End-and-save is pressed with
            // useCamera true.
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
            bubbleLeveling = BaseViewMethods.FindViewById<BubbleLeveling>(viewList, this, Resource.Id.view_bubble_leveling);

            cameraLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.fl_camera);
            // The antenna settings subscription below depends only on the camera frame being
            // present, not on useCamera.
            if (cameraLayout != null)
            {
                if(useCamera)
                {
                    // The bubble view needs the antenna height derived from the current antenna
                    // before the camera fragment is shown.
                    bubbleLeveling.AntennaHeight = bubbleLeveling.GetAntennaHeightByAntennaPoco(antennaPoco);

                    cameraFragment = new CameraFragment();
                    cameraFragment.OnCancel += CameraFragment_OnCancel;
                    cameraFragment.OnOK += CameraFragment_OnOK;
                    cameraFragment.OnCalibrate += CameraFragment_OnCalibrate;

                    if (!cameraFragment.IsAdded)
                    {
                        var transcation = FragmentManager.BeginTransaction();
                        transcation.Replace(Resource.Id.fl_camera, cameraFragment);
                        transcation.Commit();
                    }
                }

                //监听天线高设置值变化
                PlateauService.antennaService.OnAntennaSettingsChanged += antennaService_OnAntennaSettingsChanged;
            }
        }

        void CameraFragment_OnCalibrate()
        {
            // Forwards the fragment's calibrate request to the bubble view, when one was found.
            if (bubbleLeveling != null) { bubbleLeveling.Calibrate(); }
        }

        void CameraFragment_OnOK(bool save, bool arg)
        {
            // Confirms the camera step: the overlay closes, the setup layout returns and the
            // camera stops. Ending then goes through EndStakeoutHandler with the save flag the
            // fragment reports, so the confirmation prompt still applies.
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
            operationLayout.Visibility = ViewStates.Visible;
            cameraFragment.StopCamera();
            stakeoutNavigation.WithCamera = false;

            EndStakeoutHandler(save);
        }

        void CameraFragment_OnCancel()
        {
            // Closes the camera overlay without ending; the stakeout keeps running and reports
            // keep arriving.
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
            operationLayout.Visibility = ViewStates.Visible;
            cameraFragment.StopCamera();
            stakeoutNavigation.WithCamera = false;
        }

        void antennaService_OnAntennaSettingsChanged(Antenna antenna)
        {
            try
            {
                // The disposed check drops settings events that arrive after teardown. The work is
                // posted to the UI thread because it writes to bubbleLeveling.
                if (isDisposed) { return; }

                RunOnUiThread(() =>
                {
                    try
                    {
                        // When no antenna was loaded in OnCreate, a new holder is created so the
                        // changed antenna still reaches the bubble height calculation.
                        if (antennaPoco == null) { antennaPoco = new AntennaPoco(); }
                        antennaPoco.antenna = antenna;
                        bubbleLeveling.AntennaHeight = bubbleLeveling.GetAntennaHeightByAntennaPoco(antennaPoco);
                    }
                    catch (Exception ex)
                    {
                        this.Logger().Error(ex.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        #endregion

        #region 查找视图
        protected override void FindViews()
        {
            stakeoutNavigation = BaseViewMethods.FindViewById<StakeoutNavigation>(viewList, this, Resource.Id.view_stakeout_navigation);
            // Relies on Initialize having created positionReportFragment; the fragment then shares
            // the navigation view.
            positionReportFragment.StakeoutNavigation = stakeoutNavigation;

            operationLayout = BaseViewMethods.FindViewById<ScrollView>(viewList, this, Resource.Id.sv_opreation);
            nameRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_name);
            name = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_name);
            select = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.ib_select);
            define = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.ib_define);

            station = BaseViewMethods.FindViewById<StationEditText>(viewList, this, Resource.Id.stakeout_station_text);
            stationLeft = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeout_line_station_left);
            stationRight = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeout_line_station_right);

            offsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_stakeout_offset);
            offsetText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_stakeout_alignmentoffset);
            // The label is built from the offset text and the metre unit string, as "offset(m)".
            offsetText.Text = base.GetString(Resource.String.offset) + "(" + base.GetString(Resource.String.str_unit_m) + ")";
            offset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.stakeout_offset_text);

            stakeoutTypeRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_stakeout_type);
            stakeoutType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.stakeout_spinner);
            // The adapter wraps StakeoutTypeItems, which is still empty here; InitFields fills it
            // later through BaseCollectionMethods so the spinner sees the items.
            stakeoutTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.support_simple_spinner_dropdown_item, StakeoutTypeItems);
            stakeoutTypeAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            stakeoutType.Adapter = stakeoutTypeAdapter;

            crossSectionOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_crosssectionoffset);
            crossSectionOffset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.stakeout_crosssectionoffset_text);

            designElevationRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_designelevation);
            designElevation = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.stakeout_designelevation_text);

            northRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_design_north);
            north = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeout_north_text);
            eastRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_design_east);
            east = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeout_east_text);

            toleranceRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_tolerance);
            tolerance = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.stakeout_tolerance_text);
            // Default tolerance before any job value is applied.
            tolerance.DistanceText = "0.03";

            AtomViewMethods.SwapNorthEast((ViewGroup)north.Parent.Parent, (View)north.Parent, (View)east.Parent);

            toCurrentStationRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_to_current_station);
            toAlignmentOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_to_alignment_offset);
            toAlignmentStation = BaseViewMethods.FindViewById<StationTextView>(viewList, this, Resource.Id.stakeout_to_alignment_station_text);
            toAlignmentOffsetText= BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_to_alignment_offset);
            toAlignmentOffset = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeout_to_alignment_offset_text);
            toTargetOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_to_target_offset);
            toTargetOffsetText= BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_to_target_offset);
            toTargetOffset = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeout_to_target_offset_text);


            toNorthRow   = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_to_north);
            toNorthText  = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_to_north);
            toNorth      = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeout_north_value);
            toEastRow    = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_to_east);
            toEastText   = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_to_east);
            toEast       = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeout_east_value);
            toUpRow      = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_to_up);
            toUpText     = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_to_up);
            toUp         = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeout_up_value);

            AtomViewMethods.SwapNorthEast((ViewGroup)toNorth.Parent.Parent, (View)toNorth.Parent, (View)toEast.Parent);

            leftRightRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_left_right);
            leftRightText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_left_right);
            leftRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeout_leftright_value);
            forwardBackwardRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tr_forward_backward);
            forwardBackwardText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_forward_backward);
            forwardBackward = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeout_forwardbackward_value);

            start = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.stakeout_start_btn);
            end = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.stakeout_end_btn);
            endAndSave = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.stakeout_endandsave_btn);
            measure = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.stakeout_measure_btn);

            // Initial idle state: difference rows, navigation and live station rows are hidden,
            // and only Start is visible among the action buttons.
            toNorthRow.Visibility = ViewStates.Gone;
            toEastRow.Visibility = ViewStates.Gone;
            toUpRow.Visibility = ViewStates.Gone;
            leftRightRow.Visibility = ViewStates.Gone;
            forwardBackwardRow.Visibility = ViewStates.Gone;

            stakeoutNavigation.Visibility = ViewStates.Gone;
            toCurrentStationRow.Visibility = ViewStates.Gone;
            toAlignmentOffsetRow.Visibility = ViewStates.Gone;
            toTargetOffsetRow.Visibility = ViewStates.Gone;

            start.Visibility = ViewStates.Visible;
            end.Visibility = ViewStates.Gone;
            endAndSave.Visibility = ViewStates.Gone;
            measure.Visibility = ViewStates.Gone;


            // Road mode replaces the offset row with the stakeout type spinner and cross-section
            // offset row; alignment mode shows only the offset row.
            if (param.isRoad)
            {
                offsetRow.Visibility = ViewStates.Gone;
                stakeoutTypeRow.Visibility = ViewStates.Visible;
                crossSectionOffsetRow.Visibility = ViewStates.Visible;
            }
            else
            {
                offsetRow.Visibility = ViewStates.Visible;
                stakeoutTypeRow.Visibility = ViewStates.Gone;
                crossSectionOffsetRow.Visibility = ViewStates.Gone;
            }
        }
        #endregion

        #region 初始化字段
        protected override void InitFields()
        {
            // The order of these four items matters, because positions and GetConstIndex lookups
            // index into this list.
            BaseCollectionMethods.CollectionViewClear(StakeoutTypeItems, stakeoutTypeAdapter);
            BaseCollectionMethods.CollectionViewAdd(StakeoutTypeItems, stakeoutTypeAdapter, Resources.GetString(Resource.String.string_centerline));
            BaseCollectionMethods.CollectionViewAdd(StakeoutTypeItems, stakeoutTypeAdapter, Resources.GetString(Resource.String.string_leftoffset));
            BaseCollectionMethods.CollectionViewAdd(StakeoutTypeItems, stakeoutTypeAdapter, Resources.GetString(Resource.String.string_rightoffset));
            BaseCollectionMethods.CollectionViewAdd(StakeoutTypeItems, stakeoutTypeAdapter, Resources.GetString(Resource.String.string_crosssection));
            // Centerline skips the setter's cross-section check, which reads roadPoco. That object
            // is only created on the lines below.
            SelectedStakeoutTypeItem = Resources.GetString(Resource.String.string_centerline);

            alignmentPoco = new AlignmentHorizontal();
            roadPoco = new RoadPoco();
        }

        /// <summary>
        /// 设置放样所有文本颜色
        /// </summary>
        /// <param name="color"></param>
        private void SetStakeoutDirectionColor(Android.Graphics.Color color)
        {
            // Only the five difference values take the colour; labels and station rows keep
            // theirs.
            toNorth.SetTextColor(color);
            toEast.SetTextColor(color);
            toUp.SetTextColor(color);
            leftRight.SetTextColor(color);
            forwardBackward.SetTextColor(color);
        }
        #endregion
        #region 初始化配置
        protected override void InitConfig()
        {
            try
            {
                // The guide type is read once here; afterwards only a settings result changes it.
                guideType = PlateauService.stakeoutService.GetGuideType();

                //初始化进度
                progressStakeout = new Progress<IStakeoutProgressInfo>();
                progressStakeout.ProgressChanged += progressStakeout_ProgressChanged;

                //设置当前工程
                jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                    // Resolves the job's coordinate reference system, setting isGridCoor by
                    // reference. It also receives the navigation view, which FindViews must have
                    // found already.
                    crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor, true, stakeoutNavigation);
                    // Resets the point fields to defaults whenever a job is present. Without a
                    // job, crs stays null and only an alert is shown.
                    UpdateStakeoutView();
                }
                else
                {
                    //弹框提示
                    BasePopupMethods.AlertOK(this, Resource.String.str_please_select_job_first);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        private void LoadLastSaved()
        {
            // Depends on jobPoco from InitConfig; with no job nothing is restored and the defaults
            // from FindViews remain.
            if (jobPoco == null) { return; }
            //Get last saved stakeout line
            if (param.isRoad)
            {
                if (jobPoco.LastStakeoutRoad.NamePoco != null)
                {
                    // LoadRoad sets the station limits and moves the station to the road start, so
                    // the saved station is assigned afterwards to replace that start value.
                    LoadRoad(jobPoco.LastStakeoutRoad.NamePoco);
                    station.Station = jobPoco.LastStakeoutRoad.Station;
                }
            }
            else
            {
                if (jobPoco.LastStakeoutAlignment.NamePoco != null)
                {
                    LoadAlignment(jobPoco.LastStakeoutAlignment.NamePoco);
                    station.Station = jobPoco.LastStakeoutAlignment.Station;
                }
            }
            // A blank saved tolerance keeps the default of 0.03.
            if (!string.IsNullOrWhiteSpace(jobPoco.LastTolerenceStakeout))
            {
                tolerance.DistanceText = jobPoco.LastTolerenceStakeout;
            }
        }
        #endregion

        #region 初始化视图


        /// <summary>
        /// 改变放样进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void progressStakeout_ProgressChanged(object sender, IStakeoutProgressInfo e)
        {
            // Reports can still arrive after teardown; the disposed check stops them before any
            // view is touched.
            if (isDisposed) { return; }

            RunOnUiThread(() =>
            {
                try
                {
                    // A report while position reporting has stopped ends the stakeout with isQuit
                    // true, so nothing is saved and the station is not advanced.
                    if (!positionReportFragment.IsPosReporting)
                    {
                        //设备断开连接
                        BasePopupMethods.AlertOK(this, Resource.String.error_instrument_not_connect);
                        EndStakeout(false, true);
                        return;
                    }

                    // A report with a target switches the screen to the running layout: target
                    // rows shown, Start hidden, End, End-and-save and Measure shown.
                    if (e.TargetInfo != null)
                    {
                        //目标
                        SetStakeoutTargetVisible(true);
                        SetStakeoutOperVissible(false);
                        if (param.isRoad)
                        {
                            // station, offset and crossSectionOffset have AfterTextChanged
                            // handlers that recompute north, east and design elevation. Reordering
                            // these writes can therefore change which values stay displayed.
                            station.Station = e.TargetInfo.Station;
                        }
                        offset.DistanceText = Convert.ToString(e.TargetInfo.Offset, CultureInfo.InvariantCulture);
                        north.DistanceText = e.TargetInfo.TargetPoint.North.ToString(CultureInfo.InvariantCulture);
                        east.DistanceText = e.TargetInfo.TargetPoint.East.ToString(CultureInfo.InvariantCulture);
                        crossSectionOffset.DistanceText = "0";
                        designElevation.DistanceText = e.TargetInfo.TargetPoint.Elevation.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        SetStakeoutTargetVisible(false);
                    }

                    //Direction
                    var absAccuracy = Math.Abs(e.DiffDisplayCoordinateInfo.Accuracy);
                    // Colour by the absolute difference: 0 gives white, otherwise it is compared
                    // with the report's tolerance. With tolerance 0.03, a difference of 0.02 is
                    // green and 0.05 is red.
                    if (absAccuracy < double.Epsilon)
                    {
                        //If accuracy diff equal with 0 , it's the current position
                        SetStakeoutDirectionColor(Android.Graphics.Color.White);
                    }
                    else
                    {
                        if (absAccuracy <= e.Tolerance)
                        {
                            //Ideal
                            SetStakeoutDirectionColor(Android.Graphics.Color.Green);
                        }
                        else
                        {
                            //Tolerant
                            SetStakeoutDirectionColor(Android.Graphics.Color.Red);
                        }
                    }

                    // Direction rows are shown again on every report, so guideType changes take
                    // effect here as well.
                    SetStakeoutDirectionVisible(true);

                    toNorth.DistanceText = e.DiffDisplayCoordinateInfo.North.ToString(CultureInfo.InvariantCulture);
                    toEast.DistanceText = e.DiffDisplayCoordinateInfo.East.ToString(CultureInfo.InvariantCulture);
                    toUp.DistanceText = e.DiffDisplayCoordinateInfo.Up.ToString(CultureInfo.InvariantCulture);

                    forwardBackward.DistanceText = e.DistanceInfo.ForwardBackward.ToString(CultureInfo.InvariantCulture);
                    leftRight.DistanceText = e.DistanceInfo.LeftRight.ToString(CultureInfo.InvariantCulture);

                    double currentStation, currentOffset;
                    // Current station and offset come from the current position. Roads use the
                    // road service projection; alignments use the stakeout service with the
                    // central-pillar calculator passed as a delegate.
                    if (param.isRoad)
                    {
                        PlateauService.roadService.GetStationAndOffsetByPoint(roadPoco, new double[] { e.CurrentAlignmentStationInfo.North, e.CurrentAlignmentStationInfo.East }, out double[] stationOffset);
                        // stationOffset holds the station at index 0 and the offset at index 1.
                        currentStation = stationOffset[0];
                        currentOffset = stationOffset[1];
                    }
                    else
                    {
                        PlateauService.stakeoutService.GetAlignmentRealtimeStationAndOffset(alignmentPoco, new PointPoco { North = e.CurrentAlignmentStationInfo.North, East = e.CurrentAlignmentStationInfo.East },
                            PlateauService.roadService.CalcAlignmentStationCentralPillar, out currentStation, out currentOffset);
                    }
                    toAlignmentStation.Station = currentStation;
                    toAlignmentOffset.DistanceText = currentOffset.ToString(CultureInfo.InvariantCulture);
                    // The target offset row is filled only when the report carries a target.
                    if (e.TargetInfo != null)
                    {
                        toTargetOffsetRow.Visibility = ViewStates.Visible;
                        toTargetOffset.DistanceText = e.TargetInfo.Offset.ToString(CultureInfo.InvariantCulture);
                    }

                    //CrossSection Polyline
                    if(param.isRoad && e.CenterLineOffsetInfo != null && e.CurrentAlignmentStationInfo != null)
                            stakeoutNavigation.RoadAlignmentProjInfo = new KeyValuePair<CenterLineOffsetInfo, AlignmentCoordInfo>(e.CenterLineOffsetInfo, e.CurrentAlignmentStationInfo);

                    // The cross-section list is sent to the navigation view only while the
                    // cross-section type is selected, and it is cleared in every other case.
                    if (e.CrossSectinInfo != null && SelectedStakeoutTypeItem == Resource.String.string_crosssection.ToLocalString())
                    {
                        stakeoutNavigation.CrossSectionList = e.CrossSectinInfo;
                    }
                    else
                    {
                        stakeoutNavigation.CrossSectionList = null;
                    }

                    // 照相放样
                    if (cameraFragment != null &&
                        cameraFragment.IsStakeout &&
                        e.CurrentAlignmentStationInfo != null &&
                        e.DiffDisplayCoordinateInfo != null &&
                        e.TargetInfo != null)
                    {
                        // The point is the current position shifted by the displayed difference.
                        // For example, current north 100.0 with a north difference of 0.5 gives
                        // 100.5; the elevation stays the current one.
                        PointPoco point = new PointPoco()
                        {
                            North = e.CurrentAlignmentStationInfo.North + e.DiffDisplayCoordinateInfo.North,
                            East = e.CurrentAlignmentStationInfo.East + e.DiffDisplayCoordinateInfo.East,
                            Elevation = e.CurrentAlignmentStationInfo.Elevation
                        };

                        point.Station = e.TargetInfo.Station;
                        point.DesignOffset = e.TargetInfo.Offset;
                        point.DesignElevation = e.TargetInfo.TargetPoint.Elevation;

                        // A non-null result from the camera fragment opens a two-choice prompt:
                        // camera stakeout or adjust.
                        PointPoco cameraStakeoutPoint = cameraFragment.StakeoutCamera(point);
                        if (cameraStakeoutPoint != null)
                        {
                            // The camera-stakeout choice freezes the frame and then re-targets.
                            // Roads switch the spinner to centerline; alignments set the offset
                            // from the captured point's offset to the target. Both then zero the
                            // direction values and resume the camera in adjust mode without its
                            // sensor.
                            BasePopupMethods.AlertSelect(this, new List<string>() { GetString(Resource.String.photo_stakeout) }, null, GetString(Resource.String.need_move_now), () =>
                            {
                                //定格
                                cameraFragment.Pause();

                                //偏距
                                if (param.isRoad)
                                {
                                    //设置定位基准文本框的值为目标CP线
                                    stakeoutType.SetSelection(StakeoutTypeItems.GetConstIndex(Resources.GetString(Resource.String.string_centerline)), true);
                                }
                                else
                                {
                                    //设置放样偏距为拍摄点与放样点的偏距
                                    offset.DistanceText = PlateauService.stakeoutService.GetCameraOffset(cameraStakeoutPoint, e.CurrentAlignmentStationInfo, e.TargetInfo).ToString();
                                }

                                //微调开始前的偏距默认值
                                forwardBackward.DistanceText = "0";
                                leftRight.DistanceText = "0";

                                //微调
                                cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
                                operationLayout.Visibility = ViewStates.Visible;
                                cameraFragment.Resume();
                                cameraFragment.AjustCamera = true;

                                cameraFragment.AjustCenter = true;
                                cameraFragment.StopSensor();
                            }, GetString(Resource.String.adjust), () =>
                            {
                                //定格
                                cameraFragment.Pause();

                                //偏距
                                forwardBackward.DistanceText = "0";
                                leftRight.DistanceText = "0";

                                //三维微调
                                cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
                                operationLayout.Visibility = ViewStates.Visible;
                                cameraFragment.Resume();
                                cameraFragment.AjustCamera = true;

                                cameraFragment.AjustCenter = true;
                                cameraFragment.StopSensor();
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.Logger().Error(ex.ToString());
                }
            });
        }

        /// <summary>
        /// 显示或隐藏放样目标视图
        /// </summary>
        /// <param name="visible"></param>
        private void SetStakeoutTargetVisible(bool visible)
        {
            // Only the station arrows are toggled, not the station box itself; SetStakeoutEnable
            // disables the box while running.
            nameRow.Visibility = visible.GetVisblility();
            stationLeft.Visibility = visible.GetVisblility();
            stationRight.Visibility = visible.GetVisblility();
            designElevationRow.Visibility = visible.GetVisblility();
            northRow.Visibility = visible.GetVisblility();
            eastRow.Visibility = visible.GetVisblility();
            toleranceRow.Visibility = visible.GetVisblility();

        }

        /// <summary>
        /// 显示或隐藏放样操作视图
        /// </summary>
        /// <param name="visible"></param>
        private void SetStakeoutOperVissible(bool visible)
        {
            // Start is always the opposite of the other three buttons. Passing false hides Start
            // and shows End, End-and-save and Measure.
            start.Visibility = visible.GetVisblility();
            end.Visibility = (!visible).GetVisblility();
            endAndSave.Visibility = (!visible).GetVisblility();
            measure.Visibility = (!visible).GetVisblility();
        }

        /// <summary>
        /// 显示或隐藏指示两条形图
        /// </summary>
        /// <param name="visible"></param>
        private void SetStakeoutDirectionVisible(bool visible)
        {
            // When showing, guideType picks the pair of difference rows; any other guide type
            // leaves those four rows as they were. When hiding, all four are hidden.
            if (visible)
            { 
                switch (guideType)
                {
                    case StakeoutGuideType.WS_Coor:
                        toNorthRow.Visibility = visible.GetVisblility();
                        toEastRow.Visibility = visible.GetVisblility();
                        forwardBackwardRow.Visibility = (!visible).GetVisblility();
                        leftRightRow.Visibility = (!visible).GetVisblility();
                        break;
                    case StakeoutGuideType.Dir_Offset:
                        toNorthRow.Visibility = (!visible).GetVisblility();
                        toEastRow.Visibility = (!visible).GetVisblility();
                        forwardBackwardRow.Visibility = visible.GetVisblility();
                        leftRightRow.Visibility = visible.GetVisblility();
                        break;
                }
            }
            else
            {
                toNorthRow.Visibility = visible.GetVisblility();
                toEastRow.Visibility = visible.GetVisblility();
                forwardBackwardRow.Visibility = visible.GetVisblility();
                leftRightRow.Visibility = visible.GetVisblility();
            }
            // These rows follow the flag in both directions regardless of guide type, and the
            // navigation view's visibility becomes the running flag used elsewhere.
            toCurrentStationRow.Visibility = visible.GetVisblility();
            toAlignmentOffsetRow.Visibility = visible.GetVisblility();
            toTargetOffsetRow.Visibility = visible.GetVisblility();
            toUpRow.Visibility = visible.GetVisblility();
            stakeoutNavigation.Visibility = visible.GetVisblility();

            // The position report is shown only while the direction rows are hidden.
            positionLayout.Visibility = (!visible).GetVisblility();

            // In road mode the cross-section offset row is hidden while running. When idle it
            // returns only if the cross-section type is selected.
            if (param.isRoad)
            {
                if (visible)
                {
                    crossSectionOffsetRow.Visibility = ViewStates.Gone;
                }
                else
                {
                    if (SelectedStakeoutTypeItem == Resources.GetString(Resource.String.string_crosssection))
                    {
                        crossSectionOffsetRow.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        crossSectionOffsetRow.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        /// <summary>
        /// 设置放样操作视图是否可以
        /// </summary>
        /// <param name="enable"></param>
        private void SetStakeoutEnable(bool enable)
        {
            // Locks the target inputs while a stakeout runs and switches their padding and
            // background. The spinner gets its own disabled background.
            station.Enabled = enable;
            offset.Enabled = enable;
            stakeoutType.Enabled = enable;
            crossSectionOffset.Enabled = enable;
            AtomViewMethods.SwitchViewPaddingAndBackground(station, enable);
            AtomViewMethods.SwitchViewPaddingAndBackground(offset, enable);
            AtomViewMethods.SwitchViewPaddingAndBackground(stakeoutType, enable, background_disable: Resource.Drawable.simpleedit_bg_disable);
            AtomViewMethods.SwitchViewPaddingAndBackground(crossSectionOffset, enable);
        }

        #endregion

        #region 初始化事件
        /// <summary>
        /// 初始化事件
        /// </summary>
        protected override void InitViews()
        {
            // Handlers are attached here. LoadLastSaved runs after them, so any text change it
            // causes on station reaches Station_AfterTextChanged.
            select.Click += Select_Click;
            define.Click += define_Click;
            stationLeft.Click += stakeoutLineStationLeft_Click;
            stationRight.Click += stakeoutLineStationRight_Click;
            station.AfterTextChanged += Station_AfterTextChanged;
            offset.AfterTextChanged+= Offset_AfterTextChanged;

            crossSectionOffset.AfterTextChanged += CrossSectionOffset_AfterTextChanged;
            stakeoutType.ItemSelected += StakeoutType_ItemSelected;

            start.Click += stakeoutStart_Click;
            end.Click += stakeoutEnd_Click;
            endAndSave.Click += stakeoutEndAndSave_Click;
            measure.Click += Measure_Click;

            LoadLastSaved();
        }

        /// <summary>
        /// 选择线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Select_Click(object sender, EventArgs e)
        {
            // Both choices return through OnActivityResult under their request codes. Alignments
            // also receive the job, which roads do not.
            if (param.isRoad)
            {
                AtomNavMethods.StartDataRoadsActivity((Android.App.Activity)this, new ViewRoadsParam() { typeActivity = this.GetType(), viewRoadsType = ViewRoadsType.ViewAndSelect }, AtomRequestCode.stakeout_road_select);
            }
            else
            {
                AtomNavMethods.StartDataAlignmentsActivity((Android.App.Activity)this,
                    new ViewAlignmentsParam()
                    {
                        typeActivity = this.GetType(),
                        viewAlignmentsType = ViewAlignmentsType.ViewAndSelect,
                        jobPoco = jobPoco
                    }
                    , AtomRequestCode.stakeout_alignment_select);
            }
        }

        /// <summary>
        /// 定义线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void define_Click(object sender, EventArgs e)
        {
            // Roads open the road editor. Alignments offer two creation methods, manual alignment
            // and manual path, and both return under the same request code.
            if (param.isRoad)
            {
                var intent = new Intent(this, typeof(RoadActivity));
                intent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop);
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ActivityNavParam() { typeActivity = this.GetType() }));
                StartActivityForResult(intent, AtomRequestCode.stakeout_road_define);
            }
            else
            {
                BasePopupMethods.AlertSelect(this,
                                   new List<string>
                                   {
                                        Resources.GetString(Resource.String.string_createcenterline),
                                        Resources.GetString(Resource.String.string_createmeasurementcenterline)
                                   },
                                   new List<Action>
                                   {
                                        ()=>
                                        {
                                            var intent =  new Intent(this, typeof(AlignmentHorizontalActivity));
                                            intent.SetFlags(ActivityFlags.ReorderToFront|ActivityFlags.SingleTop);
                                            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new  AlignmentDefineParam(){method=AlignmentHorizontalDefineMethod.Manual_Alignment ,type=OperationType.New, typeActivity = this.GetType()}));
                                            StartActivityForResult(intent, AtomRequestCode.stakeout_alignment_define);
                                        },
                                        ()=>
                                        {
                                            var intent =  new Intent(this, typeof(AlignmentHorizontalActivity));
                                            intent.SetFlags(ActivityFlags.ReorderToFront|ActivityFlags.SingleTop);
                                             intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new AlignmentDefineParam(){method=AlignmentHorizontalDefineMethod.Manual_Path, type=OperationType.New, typeActivity = this.GetType()}));
                                            StartActivityForResult(intent, AtomRequestCode.stakeout_alignment_define);
                                        }
                                   }, string.Empty, null);
            }
        }

        private void stakeoutLineStationRight_Click(object sender, EventArgs e)
        {
            // Steps the station through the edit box; the resulting text change recomputes the
            // target.
            station.Add();
        }

        private void stakeoutLineStationLeft_Click(object sender, EventArgs e)
        {
            station.Sub();
        }

        private void Station_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            ChangeTargePointCoordinate();
        }
        private void Offset_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            ChangeTargePointCoordinate();
        }

        private void CrossSectionOffset_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            ChangeTargePointCoordinate();
        }
        /// <summary>
        /// 改变目标点坐标
        /// </summary>
        private void ChangeTargePointCoordinate()
        {
            // Every input change ends here; isRoad chooses which calculator fills north, east and
            // design elevation.
            if (param.isRoad)
            {
                ChangeRoadTargetPointCoordinate();
            }
            else
            {
                ChangeAlignmentTargetPointCoordinate();
            }
        }
        /// <summary>
        /// 改变道路目标点坐标
        /// </summary>
        private void ChangeRoadTargetPointCoordinate()
        {
            // Exceptions from the road calculation are logged here rather than leaving the
            // text-change handler.
            try
            {
                var pointPoco = CalcRoadTargetPoint();
                // A null point means no road is loaded or the road service returned no centre
                // position; the displayed coordinates are left unchanged.
                if (pointPoco == null) { return; }

                north.DistanceText = pointPoco.North.ToString(CultureInfo.InvariantCulture);
                east.DistanceText = pointPoco.East.ToString(CultureInfo.InvariantCulture);
                designElevation.DistanceText = pointPoco.Elevation.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        /// <summary>
        /// 改变的轴线目标点坐标
        /// </summary>
        private void ChangeAlignmentTargetPointCoordinate()
        {
            // Same as the road path, but the elevation always comes from the alignment centre
            // position, because only north and east are shifted by the offset.
            var pointPoco = CalcAlignmentTargetPoint();
            if (pointPoco == null) { return; }

            north.DistanceText = pointPoco.North.ToString(CultureInfo.InvariantCulture);
            east.DistanceText = pointPoco.East.ToString(CultureInfo.InvariantCulture);
            designElevation.DistanceText = pointPoco.Elevation.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 计算道路偏距坐标
        /// </summary>
        /// <returns></returns>
        private PointPoco CalcRoadTargetPoint()
        {
            // Builds the target in two steps: the centre position at the current station, then a
            // shift sideways when the type is not centerline.
            if (roadPoco == null)
            {
                return null;
            }

            double[] pillar = new double[3];
            double crossSectionOffset = 0;

            PointPoco pointPoco = new PointPoco();

            // The returned array holds north, east, elevation and azimuth at indexes 0 to 3; the
            // azimuth is kept on the point for the offset calculation.
            var pos = PlateauService.roadService.CalcRoadStationCentralPillar(roadPoco, station.Station);
            if (pos == null) { return null; }

            pointPoco.North = pos[0];
            pointPoco.East = pos[1];
            pointPoco.Elevation = pos[2];
            pointPoco.Azimuth = pos[3];

            if (SelectedStakeoutTypeItem != Resources.GetString(Resource.String.string_centerline))
            {
                // The cross-section height is requested only when the centre elevation is a
                // number.
                var useCrossSectionHeight = !double.IsNaN(pos[2]);

                if (SelectedStakeoutTypeItem.Equals(Resources.GetString(Resource.String.string_leftoffset)))
                {
                    // Left offsets are negative and right offsets positive. A left road width of
                    // 5.5 gives -5.5, and a right width of 4.0 gives 4.0.
                    crossSectionOffset = -PlateauService.roadService.GetRoadWidth(roadPoco, true);
                }
                else if (SelectedStakeoutTypeItem.Equals(Resources.GetString(Resource.String.string_rightoffset)))
                {
                    crossSectionOffset = PlateauService.roadService.GetRoadWidth(roadPoco, false);
                }
                else if (SelectedStakeoutTypeItem.Equals(Resources.GetString(Resource.String.string_crosssection)))
                {
                    crossSectionOffset = ValueParseMethods.DoubleParse(this.crossSectionOffset.DistanceText);
                    // A NaN or zero cross-section offset returns the centre point unchanged
                    // without calling the offset calculation.
                    if (double.IsNaN(crossSectionOffset) || (Math.Abs(crossSectionOffset) < double.Epsilon))
                    {
                        return pointPoco;
                    }
                }
                // The offset result holds north, east and elevation at indexes 0 to 2, and all
                // three replace the centre values.
                pillar = PlateauService.roadService.CalcRoadOffsetPillar(roadPoco, pointPoco, crossSectionOffset, useCrossSectionHeight);
                pointPoco.North = pillar[0];
                pointPoco.East = pillar[1];
                pointPoco.Elevation = pillar[2];
            }
            return pointPoco;
        }
        /// <summary>
        /// 计算轴线偏距坐标
        /// </summary>
        /// <returns></returns>
        private PointPoco CalcAlignmentTargetPoint()
        {
            // Returns null when no alignment is held or the service returns no centre position for
            // the station.
            if (alignmentPoco == null)
            {
                return null;
            }

            double[] pillar = new double[3];
            double offset = 0;

            PointPoco pointPoco = new PointPoco();

            var pos = PlateauService.roadService.CalcAlignmentStationCentralPillar(alignmentPoco, station.Station);
            if (pos == null) { return null; }

            pointPoco.North = pos[0];
            pointPoco.East = pos[1];
            pointPoco.Elevation = pos[2];
            pointPoco.Azimuth = pos[3];

            // A blank or NaN offset leaves the point on the centre line; otherwise north and east
            // are moved by the offset along the stored azimuth.
            if (!this.offset.DistanceText.IsNullWhiteSpaceOrNaN())
            {
                offset = ValueParseMethods.DoubleParse(this.offset.DistanceText);
                pillar = PlateauService.roadService.CalcAlignmentOffsetPillar(pointPoco, offset);
                pointPoco.North = pillar[0];
                pointPoco.East = pillar[1];
            }
            return pointPoco;
        }

        /// <summary>
        /// 清空放样点信息
        /// </summary>
        private void ClearStakeoutPointInfo()
        {
            // Clears only the displayed north and east; elevation and offset are reset separately
            // in UpdateStakeoutView.
            north.DistanceText = string.Empty;
            east.DistanceText = string.Empty;
        }

        /// <summary>
        /// 切换具体线的CrossSection顺序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StakeoutType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try {
                // The selection is applied only when the spinner's Tag differs from the picked
                // position. Applying it goes through the SelectedStakeoutTypeItem setter, which
                // may refuse it and revert the spinner.
                if ((int)(sender as Spinner).Tag != e.Position ||
                    (sender as Spinner).Tag == null)
                {
                    SelectedStakeoutTypeItem = StakeoutTypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            } 
        }

        /// <summary>
        /// 放样开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stakeoutStart_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks run in order and each failure shows one alert and returns. Nothing starts
                // unless all of them pass.
                this.HideKeyboard(CurrentFocus);
                if (param.isRoad)
                {
                    // The stakeout count is the station distance from the start divided by the
                    // interval. For example, station 120 on a line starting at 0 with interval 20
                    // gives 6.
                    if (AtomTrialMethods.IsStakeoutStationExceed(this, jobPoco, Math.Abs(station.Station - roadPoco.StartStation) / roadPoco.Interval))
                    {
                        return;
                    }
                }
                else
                {
                    if (AtomTrialMethods.IsStakeoutStationExceed(this, jobPoco, Math.Abs(station.Station - alignmentPoco.StartStation) / alignmentPoco.Interval))
                    {
                        return;
                    }
                }
                if (!positionReportFragment.IsPosReporting) { BasePopupMethods.AlertOK(this, Resource.String.error_instrument_not_connect); return; }

                double east = 0;
                double north = 0;
                double elevation = 0;

                if (double.IsNaN(station.Station)) { BasePopupMethods.AlertOK(this, Resource.String.string_invalidstationinput); return; }

                // An offset is required only for alignments; roads take their offset from the
                // stakeout type.
                if (!param.isRoad && offset.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    BasePopupMethods.AlertOK(this, Resource.String.string_invalidoffset);
                    return;
                }

                // The tolerance must parse before the run because it is passed to the service
                // below.
                if (tolerance.DistanceText.IsNullWhiteSpaceOrNaN()) { BasePopupMethods.AlertOK(this, Resource.String.stake_instrument_not_ready_please_check); return; }

                // The job must have a coordinate system, and the displayed target north, east and
                // elevation must all be valid numbers.
                if (jobPoco.CoordSys.IsCoordSysExist())
                {
                    if (this.north.DistanceText.IsNullWhiteSpaceOrNaN() || this.east.DistanceText.IsNullWhiteSpaceOrNaN() || designElevation.DistanceText.IsNullWhiteSpaceOrNaN())
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.string_invalidcoord);
                        return;
                    }
                    else
                    {
                        east = ValueParseMethods.DoubleParse(this.east.DistanceText);
                        north = ValueParseMethods.DoubleParse(this.north.DistanceText);
                        elevation = ValueParseMethods.DoubleParse(designElevation.DistanceText);
                    }
                }
                else
                {
                    BasePopupMethods.AlertOK(this, Resource.String.no_project_coord_sys);
                    return;
                }

                // The layout switches to the running state before the service starts, so the first
                // report finds the direction rows ready.
                SetStakeoutTargetVisible(false);
                SetStakeoutOperVissible(false);
                SetStakeoutDirectionVisible(true);
                SetStakeoutEnable(false);

                stakeoutNavigation.TargetPoint = new PointPoco() { East = east, North = north, Elevation = elevation };

                // A fresh token source for this run; the previous one is replaced without being
                // reused.
                cancelTokenSrc = new CancellationTokenSource();

                // The target array is ordered east, north, elevation, unlike the north-first
                // arrays from the road service. Updates come back only through progressStakeout.
                PlateauService.stakeoutService.StakeoutAsync(new double[] { east, north, elevation }, jobPoco.SinglePointOffset, ValueParseMethods.DoubleParse(tolerance.DistanceText), cancelTokenSrc.Token, progressStakeout);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// 放样结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stakeoutEnd_Click(object sender, EventArgs e)
        {
            // With the camera, End opens the overlay and sets IsStakeout so the progress handler
            // starts camera stakeout. The run actually ends later in CameraFragment_OnOK.
            if (useCamera)
            {
                cameraBubbleLevelingLayout.Visibility = ViewStates.Visible;
                operationLayout.Visibility = ViewStates.Gone;
                cameraFragment.StartCamera();
                cameraFragment.IsStakeout = true;
                cameraFragment.SaveStakeoutPoint = false;
                stakeoutNavigation.WithCamera = true;
            }
            else
            {
                EndStakeoutHandler();
            }
        }
        /// <summary>
        /// 保存放样结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stakeoutEndAndSave_Click(object sender, EventArgs e)
        {
            // The same as End, but SaveStakeoutPoint is true, so the camera's OK path ends with
            // saving.
            if (useCamera)
            {
                cameraBubbleLevelingLayout.Visibility = ViewStates.Visible;
                operationLayout.Visibility = ViewStates.Gone;
                cameraFragment.StartCamera();
                cameraFragment.IsStakeout = true;
                cameraFragment.SaveStakeoutPoint = true;
                stakeoutNavigation.WithCamera = true;
            }
            else
            {
                EndStakeoutHandler(true);
            }
        }

        private void EndStakeoutHandler(bool save = false)
        {
            try
            {
                // Ends at once when reached is set. Otherwise the user must confirm quitting
                // before the run ends with the same save flag.
                if (reached)
                {
                    EndStakeout(save, false);
                }
                else
                {
                    BasePopupMethods.AlertConfirm(this, Resource.String.message_notarrivedyet, Resource.String.string_quit, () =>
                     {
                         EndStakeout(save);
                         return true;
                     });
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// 结束放样
        /// </summary>
        private void EndStakeout(bool save = false, bool isQuit = false)
        {
            // Restores the idle layout and re-enables the inputs before cancelling the service and
            // clearing the navigation points.
            SetStakeoutTargetVisible(true);
            SetStakeoutOperVissible(true);
            SetStakeoutDirectionVisible(false);
            SetStakeoutEnable(true);

            cancelTokenSrc.Cancel();
            stakeoutNavigation.TargetPoint = null;
            stakeoutNavigation.CurrentPoint = null;

            // Quitting (disconnect, Back or Home) stops here, so no point is saved and the station
            // does not move.
            if (isQuit) { return; }
            if (save)
            {
                // The saved point is the last position reported by the position fragment, not the
                // design target.
                StakeoutSavePoint(positionReportFragment.LastPoint);
            }

            // Only alignments advance the station after a run, ready for the next point; roads
            // keep the current station.
            if (!param.isRoad)
            {
                station.Add();
            }
        }

        /// <summary>
        /// 保存点
        /// </summary>
        /// <param name="position"></param>
        private void StakeoutSavePoint(PointPoco position)
        {
            try
            {
                // The proposed name joins the line name, the station and the time as HHmmss. For
                // example, line A1 at station 120 at 14:30:05 gives A1_120_143005_stakeout; the
                // station uses the current culture's number format.
                string namePre = string.Empty;
                if (param.isRoad)
                {
                    namePre = roadPoco.Name;
                }
                else
                {
                    namePre = alignmentPoco.Name;
                }
                position.Name = namePre + "_" + station.Station + "_" + DateTime.Now.ToString("HHmmss", CultureInfo.InvariantCulture) + "_stakeout";
                TableLayout view = (TableLayout)LayoutInflater.Inflate(Resource.Layout.layout_savepoint, null);

                EditText savePtName = view.FindViewById<EditText>(Resource.Id.et_ptal_name);
                EditText savePtCode = view.FindViewById<EditText>(Resource.Id.et_ptal_code);
                savePtName.Text = position.Name;
                savePtCode.Text = position.Code;

                // The dialog callback returns true whether saving succeeds or throws. The finally
                // block disposes the inflated views in both cases.
                BasePopupMethods.AlertCustomView(this, Resource.String.string_storeptions,
                    (View)view,
                    () =>
                    {
                        try
                        {
                            this.HideKeyboard(view.WindowToken);

                            position.Name = savePtName.Text.Trim();
                            position.Code = savePtCode.Text.Trim();
                            DoSavePoint(position);
                            return true;
                        }
                        catch (Exception ex)
                        {
                            this.Logger().Error(ex.ToString());
                            return true;
                        }
                        finally
                        {
                            // 释放资源
                            BaseDisposeMethods.DisposeView(savePtName);
                            BaseDisposeMethods.DisposeView(savePtCode);
                            BaseDisposeMethods.DisposeView(view);
                        }
                    });
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void DoSavePoint(PointPoco position)
        {
            try
            {
                // Stops before saving when the point number limit check reports it is exceeded.
                if (AtomTrialMethods.IsPointNumberExceed(this, jobPoco)) { return; }

                var antenna = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);
                position.AntennaHeight = antenna.antenna.AntennaHeight;
                // The stored offsets are the negated displayed differences. A north difference of
                // 0.012 is saved as an OffsetNorth of -0.012.
                position.OffsetNorth = -ValueParseMethods.DoubleParse(toNorth.DistanceText);
                position.OffsetEast = -ValueParseMethods.DoubleParse(toEast.DistanceText);
                position.OffsetUp = -ValueParseMethods.DoubleParse(toUp.DistanceText);
                position.SourceType = FeatureSourceType.Stakeout;
                position.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(position.SourceType, jobPoco.DataSetList);
                // The creation type depends on whether the instrument service reports ready, and
                // each saved point counts as one position.
                position.PointCreationType = PlateauService.instrumentService.IsReady ? PointCreationType.TpsRtkPoint : PointCreationType.Manual;
                position.NumberOfPositionsUsed = 1;

                // When link names cannot be configured, the point is not saved.
                if (!AtomPositionMethods.ConfigGpsPositionLinkNames(this, position, antenna))
                {
                    return;
                }

                // Saves with the job's reference system and the default one, and passes the
                // antenna height offset negated. A failed status shows the save-failure result
                // instead of throwing.
                var poco = PlateauService.dataService.SavePoint(position, crs, PlateauService.coordSysService.DefaultCrs, jobPoco.CoordSys.IsCoordSysExist(), -PlateauService.antennaService.GetAntennaHeightOffset(antenna), true);
                if (!poco.Status.IsSuccess())
                {
                    BaseValidateMethods.ShowSaveFailResult(this, poco, Resource.String.string_savepointfail);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// 进入测量界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Measure_Click(object sender, EventArgs e)
        {         
            // Opens the GNSS point survey in select mode with this activity as the caller type.
            AtomNavMethods.StartSurveyGnssActivity(this, new SurveyGnssParam() { surveyType = SurveyGnssType.Point, purpose = SurveyPurpose.Select, typeActivity = this.GetType() });
        }

        #region 视图更新
        /// <summary>
        /// 更新放样视图
        /// </summary>
        private void UpdateStakeoutView()
        {
            // Default values after a job loads. Writing offset and crossSectionOffset fires their
            // change handlers once the handlers are attached.
            ClearStakeoutPointInfo();
            offset.DistanceText = "0.000";
            designElevation.DistanceText = "0.000";
            crossSectionOffset.DistanceText = "0";
        }

        /// <summary>
        /// 载入放样线
        /// </summary>
        /// <param name="poco"></param>
        private void LoadRoad(NamePoco poco)
        {
            // roadPoco takes the opened result even when it is null; the station limits and name
            // change only for a real road.
            roadPoco = PlateauService.roadService.OpenRoad(poco);
            if (roadPoco != null)
            {
                name.Text = roadPoco.Name;
                // Min and Max are set before Station so the start station falls inside the new
                // range.
                station.Min = roadPoco.StartStation;
                station.Max = roadPoco.EndStation;
                station.Station = roadPoco.StartStation;
                station.Inteval = roadPoco.Interval;
            }
        }
        /// <summary>
        /// 载入放样轴线
        /// </summary>
        /// <param name="poco"></param>
        private void LoadAlignment(NamePoco poco)
        {
            // Opening an alignment also needs the active job, which roads do not.
            alignmentPoco = PlateauService.roadService.OpenAlignment(poco, jobPoco);
            if (alignmentPoco != null)
            {
                name.Text = alignmentPoco.Name;
                station.Min = alignmentPoco.StartStation;
                station.Max = alignmentPoco.EndStation;
                station.Station = alignmentPoco.StartStation;
                station.Inteval = alignmentPoco.Interval;
            }
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// 显示放样设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ShowStakeoutSettings(object sender, EventArgs e)
        {
            try
            {
                var activityNavParam = new ActivityNavParam();
                activityNavParam.typeActivity = this.GetType();

                // Both modes use the alignment settings request code. The result carries the new
                // guide type, handled in OnActivityResult.
                var intent = new Intent(this, typeof(StakeoutSettingsActivity));
                intent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop);
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(activityNavParam));
                this.StartActivityForResult(intent, AtomRequestCode.stakeout_alignment_settings);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        /// <summary>
        /// 显示地图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ShowMap(object sender, EventArgs e)
        {
            try
            {
                // The map is centred on the last reported position and shows all data.
                MapParam param = new MapParam();
                param.centerPoint = positionReportFragment.LastPoint;
                param.operationType = MapOperationType.ViewAll;

                var intent = new Intent(this, typeof(MapActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                intent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop);
                this.StartActivity(intent);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void ShowCrossSectionSurvey(object sender, EventArgs e)
        {
            try
            {

                // The road id sent is the road's position in the service's road list, found by
                // name, and the current station goes with it. roadPoco must already be loaded.
                var param = new CrossSectionSurveyParam();
                param.roadId = GetRoadIdFromName(roadPoco.Name);
                param.station = station.Station;
                param.isGnss = true;

                var intent = new Intent(this, typeof(SurveyCrossSectionActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                intent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.SingleTop);
                this.StartActivity(intent);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        /// <summary>
        /// 偏距选择
        /// </summary>
        public List<string> StakeoutTypeItems
        {
            // Items are compared by their localized text, so lookups match the strings added in
            // InitFields.
            get { return stakeoutTypeItems; }
            set { stakeoutTypeItems = value; }
        }/// <summary>
         /// 偏距类型
         /// </summary>
        string selectedStakeoutTypeItem;
        public string SelectedStakeoutTypeItem
        {
            get
            {
                return selectedStakeoutTypeItem;
            }

            set
            {
                // Any type other than centerline needs the road to have both left and right cross
                // sections. Without them the spinner goes back to the previous item, an alert is
                // shown and the value is not stored.
                if (!value.Equals(Resources.GetString(Resource.String.string_centerline))) {
                    if (roadPoco.alignmentCrossSectionLefts == null || roadPoco.alignmentCrossSectionLefts.Count == 0 ||
                        roadPoco.alignmentCrossSectionRights == null || roadPoco.alignmentCrossSectionRights.Count == 0)
                    {
                        BaseViewMethods.SetSpinnerSelection(stakeoutType, StakeoutTypeItems.GetConstIndex(SelectedStakeoutTypeItem));
                        BasePopupMethods.AlertOK(this, Resource.String.sregment_not_exist);
                        return;
                    }

                }

                // The value is stored only when the spinner accepts the new position. The
                // cross-section offset row then follows the choice and the road target is
                // recomputed.
                if (BaseViewMethods.SetSpinnerSelection(stakeoutType, StakeoutTypeItems.GetConstIndex(value)))
                {
                    selectedStakeoutTypeItem = value;
                    if (selectedStakeoutTypeItem.Equals(Resources.GetString(Resource.String.string_crosssection)))
                    {
                        crossSectionOffsetRow.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        crossSectionOffsetRow.Visibility = ViewStates.Gone;
                    }

                    ChangeRoadTargetPointCoordinate();
                }
            }
        }

        /// <summary>
        /// 通过道路名获得道路
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private RoadPoco GetRoadFromName(string name)
        {
            // Searches the road list in the user's configured order by exact name and returns the
            // first match, or null when no road matches.
            var roadList = PlateauService.roadService.ListRoad(AtomMiscMethods.IsDataOrderDesending());
            for (int i = 0; i < roadList.Count(); i++)
            {
                if (name == roadList.ElementAt(i).Name)
                {
                    return roadList.ElementAt(i);
                }
            } return null;
        }

        private int GetRoadIdFromName(string name)
        {
            // Returns the road's index in the same ordered list, or 0 when no name matches. For
            // example, with roads A, B and C, the name C gives 2.
            var roadList = PlateauService.roadService.ListRoad(AtomMiscMethods.IsDataOrderDesending());

            for (int i = 0; i < roadList.Count(); i++)
            {
                if (name == roadList.ElementAt(i).Name)
                {
                    return i;
                }
            }
            return 0;
        }

        #endregion
        #region 返回参数
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Result handling runs after the base call and is wrapped so that a bad extra is only
            // logged.
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.stakeout_alignment_define ||
                    requestCode == AtomRequestCode.stakeout_alignment_select)
                {
                    if (resultCode == Result.Ok)
                    {
                        // Alignment screens return the chosen line as a JSON NamePoco.
                        var namepoco = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        LoadAlignment(namepoco);
                    }
                }
                else if (requestCode == AtomRequestCode.stakeout_road_define ||
                    requestCode == AtomRequestCode.stakeout_road_select)
                {
                    if (resultCode == Result.Ok)
                    {
                        // Road screens return a plain road name, which is resolved to the road
                        // object by name before loading.
                        var roadName = data.GetStringExtra(ConstValue.NavBackKey);
                        LoadRoad(GetRoadFromName(roadName));
                    }
                }
                else if (requestCode == AtomRequestCode.stakeout_alignment_settings)
                {
                    if (resultCode == Result.Ok)
                    {
                        // The guide type always changes. The rows are switched at once only while
                        // a stakeout runs, otherwise at the next
                        // SetStakeoutDirectionVisible(true).
                        guideType = JsonConvert.DeserializeObject<StakeoutGuideType>(data.GetStringExtra(ConstValue.NavBackKey));

                        if (stakeoutNavigation.Visibility == ViewStates.Visible)
                        {
                            switch (guideType)
                            {
                                case StakeoutGuideType.Dir_Offset:
                                    {
                                        forwardBackwardRow.Visibility = ViewStates.Visible;
                                        leftRightRow.Visibility = ViewStates.Visible;
                                        toNorthRow.Visibility = ViewStates.Gone;
                                        toEastRow.Visibility = ViewStates.Gone;
                                    }
                                    break;
                                case StakeoutGuideType.WS_Coor:
                                    {
                                        forwardBackwardRow.Visibility = ViewStates.Gone;
                                        leftRightRow.Visibility = ViewStates.Gone;
                                        toNorthRow.Visibility = ViewStates.Visible;
                                        toEastRow.Visibility = ViewStates.Visible;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// 保存最后一次使用的放样线 容差
        /// </summary>
        public void SaveJob()
        {
            // Only a non-blank tolerance is stored. Road mode with a named road saves the road and
            // station; any other case saves the alignment and station. The job is then persisted.
            if (jobPoco != null)
            {
                if (!string.IsNullOrWhiteSpace(tolerance.DistanceText))
                {
                    jobPoco.LastTolerenceStakeout = tolerance.DistanceText;
                }

                if (param.isRoad && !string.IsNullOrWhiteSpace(roadPoco.Name))
                {
                    jobPoco.LastStakeoutRoad.NamePoco = roadPoco;
                    jobPoco.LastStakeoutRoad.Station = station.Station;
                }
                else
                {
                    jobPoco.LastStakeoutAlignment.NamePoco = alignmentPoco;
                    jobPoco.LastStakeoutAlignment.Station = station.Station;
                }

                PlateauService.jobService.Save(jobPoco);
            }
        }
        #endregion

        #region 硬键盘响应
        /// <summary>
        /// 响应返回键盘
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // While running, Home closes the camera overlay if it is open, or otherwise quits
                // the stakeout without saving, and the press is consumed. When idle, the job is
                // saved and the base handles it.
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        //显示引导页
                        if (cameraBubbleLevelingLayout.Visibility == ViewStates.Visible)
                        {
                            //取消微调
                            CameraFragment_OnCancel();
                        }
                        else
                        {
                            //回到放样主界面
                            EndStakeout(false, true);
                        }
                        return true;
                    }
                    else
                    {
                        SaveJob();
                        return base.OnOptionsItemSelected(item);
                    }
                }
                else
                {
                    return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 监听返回按键
        /// </summary>
        /// <param name="keyCode"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                // Back follows the same rules as Home in OnOptionsItemSelected.
                if (keyCode == Keycode.Back)
                {
                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        //显示引导页
                        if (cameraBubbleLevelingLayout.Visibility == ViewStates.Visible)
                        {
                            //取消微调
                            CameraFragment_OnCancel();
                        }
                        else
                        {
                            //回到放样主界面
                            EndStakeout(false, true);
                        }
                        return true;
                    }
                    else
                    {
                        SaveJob();
                        return base.OnKeyUp(keyCode, e);
                    }
                }
                else if (keyCode == Keycode.VolumeDown)
                {
                    // Volume keys do nothing when the camera is used. Otherwise VolumeDown ends a
                    // running stakeout without saving, or starts one when idle.
                    if (useCamera) { return true; }

                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        EndStakeoutHandler();
                    }
                    else
                    {
                        stakeoutStart_Click(null, null);
                    }
                    return true;
                }
                else if (keyCode == Keycode.VolumeUp)
                {
                    // VolumeUp ends and saves while running. When idle it goes to the base
                    // handler, matching OnKeyDown.
                    if (useCamera) { return true; }

                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        EndStakeoutHandler(true);
                    }
                    else
                    {
                        return base.OnKeyUp(keyCode, e);
                    }
                    return true;
                }
                else
                {
                    return base.OnKeyUp(keyCode, e);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Consumes key-down for exactly the keys that OnKeyUp handles itself, so those presses
            // do not also change the volume.
            if (keyCode == Keycode.VolumeDown || (keyCode == Keycode.VolumeUp && stakeoutNavigation.Visibility == ViewStates.Visible))
            {
                return true;
            }
            else
            {
                return base.OnKeyDown(keyCode, e);
            }
        }
        #endregion
    }
}
