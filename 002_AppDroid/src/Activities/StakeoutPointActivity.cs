/*
 * Runs a single-point stakeout for the active job. Target points are read from the job one page of
 * 200 at a time. A picker fragment can insert a chosen point ahead of the current target or reload
 * the page at a given job index. Start sends the shown coordinates and tolerance to the stakeout
 * service, whose Progress reports fill the north/east/up or left-right/forward-backward offsets
 * until End or End-and-save. Ending with the camera workflow first goes through the camera
 * fragment, which then calls the same end handler. The page position is shared by currIndex,
 * currIndexInJob and definedInPage; SaveJob stores the job index and tolerance, and InitConfig
 * reads them back on the next visit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Bsi.Sensors;
using static Brimeto.Ems.Cross.Log;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait only. The listed configuration changes are handled without recreating the activity,
    /// so a running stakeout, its cancellation source and the loaded page survive rotation,
    /// keyboard and locale changes.
    /// </summary>
    [Activity(Label = "PointStakeoutActivity" , Icon = "@drawable/ic_action_atom" , ScreenOrientation = ScreenOrientation.Portrait , ConfigurationChanges = ConfigChanges.LayoutDirection | ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Locale)]
    public class StakeoutPointActivity : AtomBaseActivity
    {
        /// <summary>
        /// Holds the position report fragment. It is hidden while a stakeout runs and shown again
        /// when it ends.
        /// </summary>
        private FrameLayout positionLayout = null;
        /// <summary>
        /// Guidance view. Besides drawing, it carries TargetPoint, CurrentPoint and the left/right
        /// and forward/backward distances. Its Visibility is also the "stakeout running" test used
        /// by the key, home and settings-result handlers.
        /// </summary>
        private StakeoutNavigation stakeoutNavigation = null;
        /// <summary>
        /// Operation panel. It swaps visibility with the camera/bubble layout when the camera
        /// workflow takes over ending a stakeout.
        /// </summary>
        private ScrollView operationLayout = null;
        private TableLayout pointLayout = null;
        private TextView pointName = null;
        private TextView pointCode = null;
        /// <summary>
        /// The target coordinates are shown as invariant-culture text. Start parses them back, so
        /// they are both display and input for the stakeout.
        /// </summary>
        private DistanceTextView north = null;
        private DistanceTextView east = null;
        private DistanceTextView elevation = null;
        /// <summary>
        /// Tolerance for the stakeout. It starts as "0.03", is overwritten by the job's last saved
        /// value in InitConfig, and is persisted by SaveJob.
        /// </summary>
        private DistanceEditText tolerance = null;
        /// <summary>
        /// Label text flips between north and south with the sign of the last reported offset. The
        /// value next to it shows only the absolute distance.
        /// </summary>
        private TextView toNorthText = null;
        private DistanceTextView toNorth = null;
        private TextView toEastText = null;
        private DistanceTextView toEast = null;
        private TextView toUpText = null;
        private DistanceTextView toUp = null;
        /// <summary>
        /// Rows used by per-point guidance. North guidance uses the to-north/to-east rows instead.
        /// </summary>
        private TableRow leftRightRow = null;
        private TextView leftRightText = null;
        private DistanceTextView leftRight = null;
        private TableRow forwardBackwardRow = null;
        private TextView forwardBackwardText = null;
        private DistanceTextView forwardBackward = null;
        /// <summary>
        /// Start is visible only while idle. End, End-and-save and Measure are visible only while a
        /// stakeout runs (see SetStakeoutOperVissible).
        /// </summary>
        private Button start = null;
        private Button end = null;
        private Button endAndSave = null;
        private Button measure = null;
        private TableRow pointNameRow = null;
        private TableRow northRow = null;
        private TableRow pointCodeRow = null;
        private TableRow eastRow = null;
        private TableRow elevationRow = null;
        private TableRow toleranceRow = null;
        private TableRow toNorthRow = null;
        private TableRow toEastRow = null;
        private TableRow toUpRow = null;
        /// <summary>
        /// Supplies IsPosReporting, which gates Start, and LastPoint. LastPoint is the position
        /// saved at the end, the map centre and the origin for the nearest-point search.
        /// </summary>
        private PositionReportFragment positionReportFragment = null;

        private FrameLayout stakeoutPointContainer = null;
        /// <summary>
        /// Point picker fragment. Its events either insert a point through Define or reload the
        /// page at a job index. It is created only when a job exists.
        /// </summary>
        private GetElementFragment stakeoutPointFragment = null;

        //Camera & BubbleLeveling
        private FrameLayout cameraBubbleLevelingLayout = null;
        /// <summary>
        /// Camera container. A camera fragment is put into it only in the camera workflow.
        /// </summary>
        private FrameLayout cameraLayout = null;
        /// <summary>
        /// Remains null unless useCamera is set and the container exists. The handlers that
        /// dereference it are reached only through camera-workflow paths.
        /// </summary>
        private CameraFragment cameraFragment = null;
        /// <summary>
        /// Bubble level whose AntennaHeight follows the current antenna. It is set at startup and
        /// again on each antenna settings change.
        /// </summary>
        private BubbleLeveling bubbleLeveling = null;

        /// <summary>
        /// All feature sources except StakeOut (set in InitConfig). Points saved here with
        /// SourceType StakeOut therefore do not show up as targets in the listed pages.
        /// </summary>
        private FeatureSourceType filterSource = FeatureSourceType.All;
        /// <summary>
        /// The active job. It is re-read on every resume, so saves and the stored stakeout index go
        /// to the job that is active now.
        /// </summary>
        private JobPoco jobPoco = null;
        /// <summary>
        /// The loaded page of job points plus any points inserted by Define. It is cleared while a
        /// new page loads.
        /// </summary>
        private List<PointPoco> pointList = null;
        /// <summary>
        /// Index into pointList of the target shown in the fields.
        /// </summary>
        private int currIndex = 0;
        /// <summary>
        /// Job index that the current page position corresponds to. It is stored as
        /// LastPointStakeoutIndex and is where ReloadPoints starts the next page.
        /// </summary>
        private int currIndexInJob = 0;
        /// <summary>
        /// Points Define has put into the page ahead of the job point currIndexInJob and counted
        /// here (see Define); stepping past one leaves currIndexInJob as it is.
        /// </summary>
        private int definedInPage = 0;
        /// <summary>
        /// Whether the last progress report said the target was within tolerance. When false,
        /// ending needs a confirmation, and the offset colour stays black.
        /// </summary>
        private bool reached = false;
        /// <summary>
        /// Signs of the last reported offsets. The view shows absolute values, and DoSavePoint uses
        /// these flags to give the saved offsets their sign back.
        /// </summary>
        private bool isDirectionNorth = true;
        private bool isDirectionEast = true;
        private bool isDirectionUp = true;
        /// <summary>
        /// Filled by reference through GetCrs in InitConfig.
        /// </summary>
        private bool isGridCoor = false;

        /// <summary>
        /// Receives progress from StakeoutAsync. It is created in InitConfig and unsubscribed in
        /// DestroyEvents.
        /// </summary>
        private Progress<IStakeoutProgressInfo> progressStakeout = null;
        /// <summary>
        /// A new source is made for each Start. It is cancelled when the stakeout ends and when the
        /// activity's objects are destroyed.
        /// </summary>
        private CancellationTokenSource cancelTokenSrc = null;
        /// <summary>
        /// Single wait dialog shared by point loading and, through OnGetNearestPointParameters, by
        /// the picker fragment's nearest-point search.
        /// </summary>
        private ProgressDialogView progress = null;
        /// <summary>
        /// Coordinate reference from the job, passed to SavePoint when a staked position is saved.
        /// </summary>
        private ICrs crs = null;
        /// <summary>
        /// Chooses which offset rows appear while staking out: to-north/to-east for North,
        /// left-right/forward-backward for PerPoint.
        /// </summary>
        private StakeoutGuideType guideType;
        Brimeto.Ems.Bsi.Sensors.PositionInstrumentType instrumentType;
        AntennaPoco antennaPoco;
        bool isTrotterWorkflow;
        /// <summary>
        /// True only in the trotter workflow when the user setting enables the camera. It decides
        /// whether ending goes through the camera fragment and whether volume keys do anything.
        /// </summary>
        bool useCamera = false;
        /// <summary>
        /// The instrument, antenna and camera flags are worked out before base.OnCreate, so they
        /// already hold values when any setup it triggers runs. InitCameraAndBubbleLeveling reads
        /// useCamera and antennaPoco.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            instrumentType = PlateauService.utilService.GetInstrumentType();
            antennaPoco = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);
            isTrotterWorkflow = AtomValidateMethods.IsTrotterWorkflow(instrumentType, antennaPoco);
            useCamera = isTrotterWorkflow && AtomMiscMethods.UserCamera();
            base.OnCreate(bundle);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.point_stakeout);
        }

        protected override void Initialize()
        {
            // Adds two action bar actions: stakeout settings, whose result sets the guide type,
            // and the map.
            if (ActionBar != null) { actions = new List<CustomViewAction>() { new CustomViewAction(Resource.Id.action_settings, ShowStakeoutSettings) , new CustomViewAction(Resource.Id.action_map, ShowMap) }; actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.default_actionbar, actions); };
            // The position report fragment is created here, ahead of FindViews, which links
            // stakeoutNavigation into that fragment.
            InitPositionReport();
            InitCameraAndBubbleLeveling();
            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null) AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.stakeout), PlateauService.jobService.ActiveJob);
            jobPoco = PlateauService.jobService.GetActiveJob();
        }

        /// <summary>
        /// Removes every handler attached in the Init methods. Each fragment or view is checked
        /// first because the camera fragment exists only in the camera workflow, and the picker
        /// exists only when a job was found.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (stakeoutPointFragment != null)
            {
                stakeoutPointFragment.OnLoadPoint -= StakeoutPointFragment_OnLoadPoint;
                stakeoutPointFragment.OnLoadStakeoutPoint -= StakeoutPointFragment_OnLoadStakeoutPoint;
                stakeoutPointFragment.OnLoadPointIndex -= StakeoutPointFragment_OnLoadPointIndex;
                stakeoutPointFragment.OnGetNearestPointParameters -= StakeoutPointFragment_OnGetNearestPointParameters;
                stakeoutPointFragment.OnLoadNearestPoint -= StakeoutPointFragment_OnLoadNearestPoint;
            }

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
                progressStakeout.ProgressChanged -= progressStakeout_ProgressChanged;
            if (start != null) start.Click -= stakeoutStart_Click;
            if (end != null) end.Click -= stakeoutEnd_Click;
            if (endAndSave != null) endAndSave.Click -= stakeoutEndAndSave_Click;
            if (measure != null) measure.Click -= Measure_Click;

            // This subscription on the antenna service holds a reference to the activity. Removing
            // it stops antenna changes from reaching a destroyed activity.
            if (PlateauService.antennaService != null)
            {
                PlateauService.antennaService.OnAntennaSettingsChanged -= antennaService_OnAntennaSettingsChanged;
            }
        }

        /// <summary>
        /// Closes the wait dialog and cancels any stakeout still running, so progress stops
        /// arriving for a finished activity.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (progress != null)
                progress.Dismiss();
            if (cancelTokenSrc != null)
                cancelTokenSrc.Cancel();
        }

        /// <summary>
        /// Puts a new position report fragment into its container and closes the activity when that
        /// fragment raises OnClose.
        /// </summary>
        private void InitPositionReport()
        {
            positionLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.position_report_container);
            if (positionLayout != null)
            {
                positionReportFragment = new PositionReportFragment();
                positionReportFragment.OnClose += PositionReportFragment_OnClose;
                if (!positionReportFragment.IsAdded)
                {
                    FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
                    fragmentTransaction.Replace(Resource.Id.position_report_container, positionReportFragment);
                    fragmentTransaction.Commit();
                }
            }
        }

        private void PositionReportFragment_OnClose()
        {
            Close();
        }

        /// <summary>
        /// The camera/bubble layout starts hidden. The bubble level is looked up in every case, but
        /// the camera fragment and the antenna height only in the camera workflow. The
        /// antenna-change subscription is made in every case.
        /// </summary>
        private void InitCameraAndBubbleLeveling()
        {
            cameraBubbleLevelingLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.camera_bubble_leveling_container);
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
            bubbleLeveling = BaseViewMethods.FindViewById<BubbleLeveling>(viewList, this, Resource.Id.bubble_leveling);

            cameraLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.camera_container);
            if (cameraLayout != null && useCamera)
            {
                bubbleLeveling.AntennaHeight = bubbleLeveling.GetAntennaHeightByAntennaPoco(antennaPoco);

                cameraFragment = new CameraFragment();

                cameraFragment.OnCancel += CameraFragment_OnCancel;
                cameraFragment.OnOK += CameraFragment_OnOK;
                cameraFragment.OnCalibrate += CameraFragment_OnCalibrate;

                if (!cameraFragment.IsAdded)
                {
                    FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
                    fragmentTransaction.Replace(Resource.Id.camera_container, cameraFragment);
                    fragmentTransaction.Commit();
                }
            }
            PlateauService.antennaService.OnAntennaSettingsChanged += antennaService_OnAntennaSettingsChanged;
        }

        private void CameraFragment_OnCalibrate()
        {
            if (bubbleLeveling != null)
            {
                bubbleLeveling.Calibrate();
            }
        }

        /// <summary>
        /// Camera confirm path. It restores the operation panel, stops the camera, and then runs
        /// the same end handler as the buttons, so the not-reached confirmation still applies and
        /// the save flag picks between saving and not saving.
        /// </summary>
        private void CameraFragment_OnOK(bool save, bool arg)
        {
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
            operationLayout.Visibility = ViewStates.Visible;

            cameraFragment.StopCamera();
            stakeoutNavigation.WithCamera = false;
            EndStakeoutHandler(save);
        }

        /// <summary>
        /// Going back from the camera only restores the guidance panel. The stakeout is not ended
        /// and keeps reporting.
        /// </summary>
        private void CameraFragment_OnCancel()
        {
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
            operationLayout.Visibility = ViewStates.Visible;

            cameraFragment.StopCamera();

            stakeoutNavigation.WithCamera = false;
        }

        /// <summary>
        /// The change is posted to the UI thread before it touches the bubble view. The inner try
        /// is needed because an exception inside the posted action is not caught by the outer try,
        /// which only covers the posting.
        /// </summary>
        private void antennaService_OnAntennaSettingsChanged(Antenna antenna)
        {
            try
            {
                if (isDisposed) return;
                RunOnUiThread(() =>
                {
                    try
                    {
                        // If no antenna was stored at creation, an empty holder is created so the
                        // new antenna can still be applied to the bubble height.
                        if (antennaPoco == null)
                        {
                            antennaPoco = new AntennaPoco();
                        }
                        antennaPoco.antenna = antenna;
                        bubbleLeveling.AntennaHeight = bubbleLeveling.GetAntennaHeightByAntennaPoco(antennaPoco);
                    }
                    catch (Exception ex)
                    {
                        Logger<StakeoutPointActivity>(this).Error(ex.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Looks up all views and leaves the screen in its idle state. Only the target rows and
        /// Start are visible.
        /// </summary>
        protected override void FindViews()
        {
            stakeoutNavigation = BaseViewMethods.FindViewById<StakeoutNavigation>(viewList, this, Resource.Id.layout_stakeout);
            // The report fragment gets the guidance view here. This needs positionReportFragment
            // to exist already, so InitPositionReport must have run before this method.
            positionReportFragment.StakeoutNavigation = stakeoutNavigation;
            pointNameRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.row_pointname);

            operationLayout = BaseViewMethods.FindViewById<ScrollView>(viewList, this, Resource.Id.layout_operation);
            pointLayout = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.layout_point);
            pointName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutPtName);

            pointCodeRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.row_pointcode);
            pointCode = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutPtCode);

            northRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.row_north);
            north = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.pointNorth);

            eastRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.row_east);
            east = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.pointEast);

            elevationRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.row_elevation);
            elevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.pointElevation);

            toleranceRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.row_tolerance);
            tolerance = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.point_tolerance);
            tolerance.DistanceText = "0.03";

            // north.Parent is the north row and its parent the table. The north and east rows are
            // passed with their table to SwapNorthEast, and the same is done for the offset rows
            // further down.
            AtomViewMethods.SwapNorthEast(north.Parent.Parent as ViewGroup, north.Parent as View, east.Parent as View);

            toNorthRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.row_toNorth);
            toNorthText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.name_toNorth);
            toNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.point_toNorth);

            toEastRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.row_toEast);
            toEastText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.name_toEast);
            toEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.point_toEast);

            toUpRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.row_toUp);
            toUpText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.name_toUp);
            toUp = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.point_toUp);

            AtomViewMethods.SwapNorthEast(toNorth.Parent.Parent as ViewGroup, toNorth.Parent as View, toEast.Parent as View);

            leftRightRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.row_leftright);
            leftRightText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.name_leftRight);
            leftRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.point_leftRight);

            forwardBackwardRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.row_forwardbackward);
            forwardBackwardText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.name_forwardBackWard);
            forwardBackward = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.point_forwardBackWard);

            start = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.stakeoutStart);
            end = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.stakeoutEnd);
            endAndSave = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.stakeoutEndAndSave);
            measure = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.measure);

            // Idle state: every offset row and the guidance view are hidden until Start.
            toNorthRow.Visibility = ViewStates.Gone;
            toEastRow.Visibility = ViewStates.Gone;
            toUpRow.Visibility = ViewStates.Gone;
            leftRightRow.Visibility = ViewStates.Gone;
            forwardBackwardRow.Visibility = ViewStates.Gone;
            stakeoutNavigation.Visibility = ViewStates.Gone;

            start.Visibility = ViewStates.Visible;
            end.Visibility = ViewStates.Gone;
            endAndSave.Visibility = ViewStates.Gone;
            measure.Visibility = ViewStates.Gone;
        }

        protected override void InitFields()
        {

            pointList = new List<PointPoco>();
            // One wait dialog is created for the activity's lifetime. ReloadPoints and the picker
            // show and dismiss it.
            progress = new ProgressDialogView(this, Resource.String.wait_start_operation, true);
        }

        private void SetStakeoutDirectionColor(Color color)
        {
            toNorth.SetTextColor(color);
            toEast.SetTextColor(color);
            toUp.SetTextColor(color);
            leftRight.SetTextColor(color);
            forwardBackward.SetTextColor(color);
        }

        /// <summary>
        /// Reads the guide type and the source filter and subscribes to progress before touching
        /// the job. With a job, it resumes the last stored page and tolerance and creates the
        /// picker. Without one, it only shows an alert. On an exception it closes the wait dialog,
        /// since ReloadPoints may already have shown it.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                guideType = PlateauService.stakeoutService.GetGuideType();
                // Example: starting from All and removing StakeOut leaves every other source.
                // Listings then skip previously saved stakeout points.
                filterSource = FeatureSourceTypeExt.Remove(FeatureSourceType.All, FeatureSourceType.StakeOut);
                progressStakeout = new Progress<IStakeoutProgressInfo>();
                progressStakeout.ProgressChanged += progressStakeout_ProgressChanged;
                jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                    // Besides returning the reference system, GetCrs sets isGridCoor by reference
                    // and receives the guidance view.
                    crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor, true, stakeoutNavigation);
                    UpdateStakeoutView();

                    // -1 marks a job with no stored stakeout position, so no page is loaded and
                    // the fields stay empty until the user picks a point.
                    if (jobPoco.LastPointStakeoutIndex != -1)
                    {
                        ReloadPoints(jobPoco.LastPointStakeoutIndex);
                    }

                    if (!string.IsNullOrWhiteSpace(jobPoco.LastTolerenceStakeout))
                    {
                        tolerance.DistanceText = jobPoco.LastTolerenceStakeout;
                    }

                    InitGetElementFragmentStakeoutPoint();
                }
                else
                {
                    BasePopupMethods.AlertOK(this, Resource.String.please_create_new_job);
                }
            }
            catch (Exception ex)
            {
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sets up the picker for points only, without a measure button, with the near-me option,
        /// in vertical layout and in the stakeout view mode. Then it attaches the five handlers
        /// that DestroyEvents removes.
        /// </summary>
        private void InitGetElementFragmentStakeoutPoint()
        {
            stakeoutPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.point_container);

            if (stakeoutPointContainer != null)
            {
                stakeoutPointFragment = new GetElementFragment();
                stakeoutPointFragment.JobPoco = jobPoco;
                stakeoutPointFragment.ElementType = AtomElementType.Point;
                stakeoutPointFragment.MeasureVisibility = false;
                stakeoutPointFragment.NearMeVisiblity = true;
                stakeoutPointFragment.ViewPointsType = ViewPointsType.ViewFromStakeout;
                stakeoutPointFragment.IsHorizontal = false;
                stakeoutPointFragment.OnLoadPoint += StakeoutPointFragment_OnLoadPoint;
                stakeoutPointFragment.OnLoadStakeoutPoint += StakeoutPointFragment_OnLoadStakeoutPoint;
                stakeoutPointFragment.OnLoadPointIndex += StakeoutPointFragment_OnLoadPointIndex;
                stakeoutPointFragment.OnGetNearestPointParameters += StakeoutPointFragment_OnGetNearestPointParameters;
                stakeoutPointFragment.OnLoadNearestPoint += StakeoutPointFragment_OnLoadNearestPoint;
                if (!stakeoutPointFragment.IsAdded)
                {
                    FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
                    fragmentTransaction.Replace(Resource.Id.point_container, stakeoutPointFragment);
                    fragmentTransaction.Commit();
                }
            }
        }

        /// <summary>
        /// Can be raised off the UI thread, so work is posted to it after checking that the
        /// activity is not disposed. For each axis the sign chooses the label and direction flag,
        /// and the absolute value is shown; zero counts as north, east or up. Example: GridYOffset
        /// -0.25 gives "to south", isDirectionNorth false and "0.25".
        /// </summary>
        private void progressStakeout_ProgressChanged(object sender, IStakeoutProgressInfo e)
        {
            if (isDisposed) return;
            RunOnUiThread(() =>
            {
                try
                {
                    reached = e.Reached;

                    // GridYOffset drives the north/south row and GridXOffset the east/west row,
                    // matching the target array order of east, north, elevation.
                    if (e.GridYOffset >= 0)
                    {
                        toNorthText.Text = Resources.GetString(Resource.String.stakeout_to_north);
                        isDirectionNorth = true;
                    }
                    else
                    {
                        toNorthText.Text = Resources.GetString(Resource.String.stakeout_to_south);
                        isDirectionNorth = false;
                    }
                    // Invariant culture keeps a decimal point in the text whatever the device
                    // locale. DoSavePoint parses these strings back.
                    toNorth.DistanceText = Math.Abs(e.GridYOffset).ToString(CultureInfo.InvariantCulture);

                    if (e.GridXOffset >= 0)
                    {
                        toEastText.Text = Resources.GetString(Resource.String.stakeout_to_east);
                        isDirectionEast = true;
                    }
                    else
                    {
                        toEastText.Text = Resources.GetString(Resource.String.stakeout_to_west);
                        isDirectionEast = false;
                    }
                    toEast.DistanceText = Math.Abs(e.GridXOffset).ToString(CultureInfo.InvariantCulture);


                    if (e.VertOffset >= 0)
                    {
                        toUpText.Text = Resources.GetString(Resource.String.stakeout_to_up);
                        isDirectionUp = true;
                    }
                    else
                    {
                        toUpText.Text = Resources.GetString(Resource.String.stakeout_to_down);
                        isDirectionUp = false;
                    }
                    toUp.DistanceText = Math.Abs(e.VertOffset).ToString(CultureInfo.InvariantCulture);

                    // Left/right and forward/backward come from the guidance view, not the report,
                    // and are only updated while it has a current point. EndStakeout clears that
                    // point.
                    if (stakeoutNavigation.CurrentPoint != null)
                    {
                        if (stakeoutNavigation.LeftRightDistance >= 0)
                        {
                            leftRightText.Text = Resources.GetString(Resource.String.stakeout_to_right);
                        }
                        else
                        {
                            leftRightText.Text = Resources.GetString(Resource.String.stakeout_to_left);
                        }
                        leftRight.DistanceText = Math.Abs(stakeoutNavigation.LeftRightDistance).ToString(CultureInfo.InvariantCulture);

                        if (stakeoutNavigation.ForwardBackwardDistance >= 0)
                        {
                            forwardBackwardText.Text = Resources.GetString(Resource.String.stakeout_to_forward);
                        }
                        else
                        {
                            forwardBackwardText.Text = Resources.GetString(Resource.String.stakeout_to_backward);
                        }
                        forwardBackward.DistanceText = Math.Abs(stakeoutNavigation.ForwardBackwardDistance).ToString(CultureInfo.InvariantCulture);
                    }

                    // The shown offsets turn green when the report says the target is within
                    // tolerance, and black otherwise.
                    if (reached)
                    {
                        SetStakeoutDirectionColor(Color.Rgb(102, 153, 0));
                    }
                    else
                    {
                        SetStakeoutDirectionColor(Color.Black);
                    }
                }
                catch (Exception ex)
                {
                    Logger<StakeoutPointActivity>(this).Error(ex.ToString());
                }
            });
        }

        /// <summary>
        /// Hides the picker, target coordinates and tolerance while staking out, so the target
        /// cannot be changed under a running stakeout.
        /// </summary>
        private void SetStakeoutTargetVisible(bool visible)
        {
            stakeoutPointContainer.Visibility = visible.GetVisblility();
            northRow.Visibility = visible.GetVisblility();
            eastRow.Visibility = visible.GetVisblility();
            elevationRow.Visibility = visible.GetVisblility();
            toleranceRow.Visibility = visible.GetVisblility();
        }

        /// <summary>
        /// Start and the three in-stakeout buttons are always opposite: true means idle.
        /// </summary>
        private void SetStakeoutOperVissible(bool visible)
        {
            start.Visibility = visible.GetVisblility();
            end.Visibility = (!visible).GetVisblility();
            endAndSave.Visibility = (!visible).GetVisblility();
            measure.Visibility = (!visible).GetVisblility();
        }

        /// <summary>
        /// When shown, only the rows of the current guide type appear. For a guide type that is
        /// neither North nor PerPoint, those four rows keep their previous state. Up and the
        /// guidance view follow the flag, and the position report does the opposite.
        /// </summary>
        private void SetStakeoutDirectionVisible(bool visible)
        {
            if (visible)
            {
                if (guideType == StakeoutGuideType.North)
                {
                    toNorthRow.Visibility = visible.GetVisblility();
                    toEastRow.Visibility = visible.GetVisblility();
                    forwardBackwardRow.Visibility = (!visible).GetVisblility();
                    leftRightRow.Visibility = (!visible).GetVisblility();
                }
                else if (guideType == StakeoutGuideType.PerPoint)
                {
                    toNorthRow.Visibility = (!visible).GetVisblility();
                    toEastRow.Visibility = (!visible).GetVisblility();
                    forwardBackwardRow.Visibility = visible.GetVisblility();
                    leftRightRow.Visibility = visible.GetVisblility();
                }
            }
            else
            {
                toNorthRow.Visibility = visible.GetVisblility();
                toEastRow.Visibility = visible.GetVisblility();
                forwardBackwardRow.Visibility = visible.GetVisblility();
                leftRightRow.Visibility = visible.GetVisblility();
            }

            toUpRow.Visibility = visible.GetVisblility();
            stakeoutNavigation.Visibility = visible.GetVisblility();

            positionLayout.Visibility = (!visible).GetVisblility();
        }

        /// <summary>
        /// Click handlers attached here are removed in DestroyEvents.
        /// </summary>
        protected override void InitViews()
        {
            start.Click += stakeoutStart_Click;
            end.Click += stakeoutEnd_Click;
            endAndSave.Click += stakeoutEndAndSave_Click;
            measure.Click += Measure_Click;
        }

        private void ClearStakeoutPointInfo()
        {
            pointName.Text = string.Empty;
            pointCode.Text = string.Empty;
            north.DistanceText = string.Empty;
            east.DistanceText = string.Empty;
            elevation.DistanceText = string.Empty;
        }

        /// <summary>
        /// Checks, in order, that positions are reporting, that the job has a coordinate system
        /// with all three target values, and that a tolerance is set. Each failure shows an alert
        /// and returns before any view changes. It then switches to the running layout and starts
        /// the service with a new cancellation token.
        /// </summary>
        private void stakeoutStart_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);

                if (!positionReportFragment.IsPosReporting)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.launch_gps);
                    return;
                }

                // x is east, y north, z elevation. The array sent to the service and the
                // TargetPoint use this order.
                double x = 0, y = 0, z = 0;
                if (AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys))
                {
                    if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(north.DistanceText)
                       || BaseValidateMethods.IsNullWhiteSpaceOrNaN(east.DistanceText)
                       || BaseValidateMethods.IsNullWhiteSpaceOrNaN(elevation.DistanceText))
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.point_values_invalid);
                        return;
                    }

                    x = ValueParseMethods.DoubleParse(east.DistanceText);
                    y = ValueParseMethods.DoubleParse(north.DistanceText);
                    z = ValueParseMethods.DoubleParse(elevation.DistanceText);
                }
                else
                {
                    BasePopupMethods.AlertOK(this, Resource.String.please_create_new_coordsys);
                    return;
                }

                if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(tolerance.DistanceText))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.stakeout_tolerance_null);
                    return;
                }

                SetStakeoutTargetVisible(false);
                SetStakeoutOperVissible(false);
                SetStakeoutDirectionVisible(true);

                // The guidance view draws toward this point. EndStakeout clears it.
                stakeoutNavigation.TargetPoint = new PointPoco() { East = x, North = y, Elevation = z };

                cancelTokenSrc = new System.Threading.CancellationTokenSource();
                // The returned task is not awaited. Results come only through progressStakeout,
                // and the catch here covers only exceptions thrown before the call returns.
                PlateauService.stakeoutService.StakeoutAsync(new double[] { x, y, z },
                                                      jobPoco.SinglePointOffset,
                                                      ValueParseMethods.DoubleParse(tolerance.DistanceText),
                                                      cancelTokenSrc.Token,
                                                      progressStakeout);
            }
            catch (Exception ex)
            {
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// In the camera workflow the camera takes over, and SaveStakeoutPoint false tells it this
        /// end must not save. Ending then happens through CameraFragment_OnOK. Otherwise it ends at
        /// once without saving.
        /// </summary>
        private void stakeoutEnd_Click(object sender, EventArgs e)
        {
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
                EndStakeoutHandler(false);
            }
        }

        /// <summary>
        /// Same as End, but asks the camera path to save, or ends directly with saving.
        /// </summary>
        private void stakeoutEndAndSave_Click(object sender, EventArgs e)
        {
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

        /// <summary>
        /// A reached target ends at once. Otherwise the user must confirm ending away from the
        /// target, and declining leaves the stakeout running.
        /// </summary>
        private void EndStakeoutHandler(bool save = false)
        {
            try
            {
                if (reached)
                {
                    EndStakeout(save);
                }
                else
                {
                    BasePopupMethods.AlertConfirm(this, Resource.String.stakeout_not_reach, Resource.String.prompt_continue,
                        new Func<bool>(delegate
                        {
                            EndStakeout(save);
                            return true;
                        }));
                }
            }
            catch (Exception ex)
            {
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Restores the idle layout, cancels the service and clears the guidance points. With
        /// isQuit (back or home during a stakeout) it stops there, leaving the same target shown
        /// and the page position unchanged.
        /// </summary>
        private void EndStakeout(bool save = false, bool isQuit = false)
        {
            SetStakeoutTargetVisible(true);
            SetStakeoutOperVissible(true);
            SetStakeoutDirectionVisible(false);
            cancelTokenSrc.Cancel();
            stakeoutNavigation.TargetPoint = null;
            stakeoutNavigation.CurrentPoint = null;

            if (isQuit)
            {
                return;
            }

            if (save)
            {
                // LastPoint is the latest position from the report fragment, taken when
                // End-and-save finishes.
                StakeoutSavePoint(positionReportFragment.LastPoint);
            }

            // The next target is taken from the loaded page. When the page runs out, the next page
            // starts at the job index that has been advanced. For example, with a page of 200
            // loaded from job index 0, finishing item 199 moves currIndexInJob to 200 and loads
            // the page starting there. Finishing a point counted in definedInPage does not advance it.
            currIndex++;
            if (currIndex < pointList.Count)
            {
                if (definedInPage > 0) definedInPage--; else currIndexInJob += 1;
                LoadPoint(currIndex);
            }
            else
            {
                if (definedInPage > 0) definedInPage--; else currIndexInJob += 1;
                ReloadPoints(currIndexInJob);
            }
        }

        /// <summary>
        /// Proposes the target's name with "_stakeout" added and the target's code, for example
        /// "P12" becomes "P12_stakeout". The dialog's OK trims whatever the user entered, saves it,
        /// and returns true whether or not the save threw. The dialog views are disposed in either
        /// case.
        /// </summary>
        private void StakeoutSavePoint(PointPoco position)
        {
            try
            {
                position.Name = pointName.Text + "_stakeout";
                position.Code = pointCode.Text;

                TableLayout content = (TableLayout)LayoutInflater.Inflate(Resource.Layout.savepoint_content, null);
                EditText savePtName = content.FindViewById<EditText>(Resource.Id.save_point_name);
                EditText savePtCode = content.FindViewById<EditText>(Resource.Id.save_point_code);
                savePtName.Text = position.Name;
                savePtCode.Text = position.Code;
                BasePopupMethods.AlertCustomView(this, Resource.String.save_point_manually, content,
                    new Func<bool>(() =>
                    {
                        try
                        {
                            BaseMiscMethods.HideKeyboard(this, content.WindowToken);
                            position.Name = savePtName.Text.Trim();
                            position.Code = savePtCode.Text.Trim();
                            DoSavePoint(position);
                            return true;
                        }
                        catch (Exception ex)
                        {
                            Logger<StakeoutPointActivity>(this).Error(ex.ToString());
                            return true;
                        }
                        finally
                        {
                            BaseDisposeMethods.DisposeView(savePtName);
                            BaseDisposeMethods.DisposeView(savePtCode);
                            BaseDisposeMethods.DisposeView(content);
                        }
                    }));
            }
            catch (Exception ex)
            {
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Stops early if the point limit check fails, if no antenna is available, or if link-name
        /// configuration returns false. Otherwise it records the antenna height, the signed offsets
        /// from the last report, the StakeOut source and the creation type, then saves. A failed
        /// save shows its result to the user.
        /// </summary>
        private void DoSavePoint(PointPoco position)
        {
            try
            {
                if (AtomTrialMethods.IsPointNumberExceed(this, jobPoco))
                {
                    return;
                }

                AntennaPoco antenna = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);
                // No antenna is stored and none could be made for the series: the save is refused
                // with a message, not dropped silently.
                if (antenna == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.msg_antenna_data_invalid);
                    return;
                }
                position.AntennaHeight = antenna.antenna.AntennaHeight;

                // Puts the sign back on the shown absolute value. Example: "0.25" with
                // isDirectionNorth false is stored as OffsetNorth -0.25.
                if (isDirectionNorth)
                {
                    position.OffsetNorth = ValueParseMethods.DoubleParse(toNorth.DistanceText);
                }
                else
                {
                    position.OffsetNorth = -ValueParseMethods.DoubleParse(toNorth.DistanceText);
                }

                if (isDirectionEast)
                {
                    position.OffsetEast = ValueParseMethods.DoubleParse(toEast.DistanceText);
                }
                else
                {
                    position.OffsetEast = -ValueParseMethods.DoubleParse(toEast.DistanceText);
                }

                if (isDirectionUp)
                {
                    position.OffsetUp = ValueParseMethods.DoubleParse(toUp.DistanceText);
                }
                else
                {
                    position.OffsetUp = -ValueParseMethods.DoubleParse(toUp.DistanceText);
                }

                // StakeOut as source is what filterSource excludes, so saved stakeout results are
                // left out of later target pages.
                position.SourceType = FeatureSourceType.StakeOut;
                position.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(position.SourceType, jobPoco.DataSetList);
                // RTK when the instrument service reports ready, no correction otherwise.
                position.PointCreationType = PlateauService.instrumentService.IsReady ? PointCreationType.FromGPSWithRTK : PointCreationType.FromGPSWithNoCorrection;
                position.NumberOfPositionsUsed = 1;

                if (!AtomPositionMethods.ConfigGpsPositionLinkNames(this, position, antenna)) return;

                // The antenna height offset is passed negated. The job's coordinate system
                // existence decides how the save uses crs and the default reference.
                NamePoco result = PlateauService.dataService.SavePoint(position, crs,
                                                                       PlateauService.coordSysService.DefaultCrs,
                                                                       AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys),
                                                                       -PlateauService.antennaService.GetAntennaHeightOffset(antenna));
                if (!result.Status.IsSuccess())
                {
                    this.ShowSaveFailResult(result, Resource.String.alert_save_point_fail);
                }
            }
            catch (Exception ex)
            {
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the GNSS survey screen to select a point, passing this activity's type.
        /// </summary>
        private void Measure_Click(object sender, EventArgs e)
        {
            AtomNavMethods.StartSurveyGnssActivity(this,
                new SurveyGnssParam()
                {
                    surveyType = SurveyGnssType.Point,
                    purpose = SurveyPurpose.Select,
                    typeActivity = this.GetType()

                }, -1);
        }

        /// <summary>
        /// Makes the target table and its elevation row visible once a job is known.
        /// </summary>
        private void UpdateStakeoutView()
        {
            pointLayout.Visibility = ViewStates.Visible;
            elevationRow.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The given point is inserted at the current index, so it becomes the shown target ahead
        /// of the current one. currIndexInJob does not change. The point has been saved to the job:
        /// in ascending order it comes last, so the job points keep their indices and definedInPage
        /// counts it, for stepping past it not to advance the job index; in descending order it
        /// comes first and moves every job point down by one, as in the page.
        /// </summary>
        public void Define(PointPoco poco)
        {
            pointList.Insert(currIndex, poco);
            if (!AtomMiscMethods.IsDataOrderDesending()) definedInPage++;
            LoadPoint(currIndex);
        }

        /// <summary>
        /// Opens stakeout settings with this activity's type as JSON under NavToKey. The chosen
        /// guide type comes back in OnActivityResult under the stakeout_settings request code.
        /// </summary>
        public void ShowStakeoutSettings(object sender, EventArgs e)
        {
            try
            {
                ActivityNavParam navParam = new ActivityNavParam();
                navParam.typeActivity = GetType();
                Intent intent = new Intent(this, typeof(StakeoutSettingsActivity));
                intent.SetFlags(ActivityFlags.ClearTop);
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(navParam));
                StartActivityForResult(intent, AtomRequestCode.stakeout_settings);
            }
            catch (Exception ex)
            {
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the map centred on the last reported position, showing everything, as a new task
        /// with ClearTop. No result is expected.
        /// </summary>
        public void ShowMap(object sender, EventArgs e)
        {
            try
            {
                MapParam navParam = new MapParam();
                navParam.centerPoint = positionReportFragment.LastPoint;
                navParam.operationType = MapOperationType.ViewAll;

                Intent intent = new Intent(this, typeof(MapActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(navParam));
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// A point picked from the list is inserted ahead of the current target rather than
        /// replacing the page.
        /// </summary>
        private void StakeoutPointFragment_OnLoadPoint(PointPoco obj)
        {
            Define(obj);
        }

        /// <summary>
        /// Finds the job index of a chosen point by listing all points with the same order and
        /// filter and comparing Ids. It then reloads the page from that index without a second
        /// dialog. If the Id is not found, nothing is reloaded. Example: a match at index 57 loads
        /// the page starting at job index 57.
        /// </summary>
        private void StakeoutPointFragment_OnLoadStakeoutPoint(PointPoco obj)
        {
            PlateauService.dataService.ListPointsOfJobAsync(jobPoco, AtomMiscMethods.IsDataOrderDesending(),
                                                            PlateauService.coordSysService.DefaultCrs,
                                                            FeatureFlag.All,
                                                            filterSource, 0, 100000000,
                                                            SolutionType.All).
            ContinueWith(x => {
                // The progress dialog shown below closes once the search returns, whether or not
                // the point is found.
                progress.Dismiss();
                // Only a task that ran to completion with a non-empty result is searched.
                // Cancelled, failed and empty listings just close the dialog.
                if (x.IsCompleted && x.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && x.Result != null && x.Result.Count > 0)
                {
                    for (int i = 0; i < x.Result.Count; i++)
                    {
                        if (obj.Id == x.Result[i].Id)
                        {
                            // false because this handler already shows the dialog and has just
                            // dismissed it.
                            ReloadPoints(i, false);
                            break;
                        }
                    }
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            // The dialog is shown after the async call starts.
            progress.Show();
        }

        /// <summary>
        /// The picker gives a job index directly, and the page is reloaded from there with the wait
        /// dialog.
        /// </summary>
        private void StakeoutPointFragment_OnLoadPointIndex(int obj)
        {
            ReloadPoints(obj);
        }

        /// <summary>
        /// Gives the picker the last position to search from and the shared wait dialog to show
        /// while it searches.
        /// </summary>
        private Tuple<PointPoco, ProgressDialogView> StakeoutPointFragment_OnGetNearestPointParameters()
        {
            return new Tuple<PointPoco, ProgressDialogView>(positionReportFragment.LastPoint, progress);
        }

        /// <summary>
        /// The nearest point's job index becomes the page start. No extra dialog is shown, since
        /// the picker was given the shared one for its search.
        /// </summary>
        private void StakeoutPointFragment_OnLoadNearestPoint(int obj)
        {
            currIndexInJob = obj;
            ReloadPoints(currIndexInJob, false);
        }

        /// <summary>
        /// Only a successful settings result changes the guide type. While a stakeout runs, the
        /// matching rows are swapped at once. When idle, the new type is applied at the next Start
        /// by SetStakeoutDirectionVisible.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.stakeout_settings && resultCode == Result.Ok)
                {
                    guideType = JsonConvert.DeserializeObject<StakeoutGuideType>(data.GetStringExtra(ConstValue.NavBackKey));

                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        if (guideType == StakeoutGuideType.PerPoint)
                        {
                            forwardBackwardRow.Visibility = ViewStates.Visible;
                            leftRightRow.Visibility = ViewStates.Visible;
                            toNorthRow.Visibility = ViewStates.Gone;
                            toEastRow.Visibility = ViewStates.Gone;
                        }
                        else if (guideType == StakeoutGuideType.North)
                        {
                            forwardBackwardRow.Visibility = ViewStates.Gone;
                            leftRightRow.Visibility = ViewStates.Gone;
                            toNorthRow.Visibility = ViewStates.Visible;
                            toEastRow.Visibility = ViewStates.Visible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// An index past the end of the list leaves the fields and currIndex unchanged. Otherwise
        /// the point becomes the current target and its values are written as invariant-culture
        /// text.
        /// </summary>
        private void LoadPoint(int index)
        {
            try
            {
                if (index >= pointList.Count) return;

                currIndex = index;
                pointName.Text = pointList[index].Name;
                pointCode.Text = pointList[index].Code;
                north.DistanceText = pointList[index].North.ToString(CultureInfo.InvariantCulture);
                east.DistanceText = pointList[index].East.ToString(CultureInfo.InvariantCulture);
                elevation.DistanceText = pointList[index].Elevation.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Loads up to 200 points starting at job index index, in the configured order, and shows
        /// the first. The continuation runs on the synchronization context current at the call, so
        /// it can touch the views. If the page comes back empty, LoadPoint(0) returns at once and
        /// the fields keep the previous target.
        /// </summary>
        private void ReloadPoints(int index, bool progressShow = true)
        {
            currIndexInJob = index;
            // The list is empty until the page arrives. EndStakeout and Define use pointList.Count
            // and indices, so they see an empty list during that time; currIndex starts again at 0,
            // so a point Define puts into it, also when the page comes back empty, goes first.
            pointList.Clear();
            currIndex = 0;
            definedInPage = 0;
            PlateauService.dataService.ListPointsOfJobAsync(jobPoco, AtomMiscMethods.IsDataOrderDesending(),
                                                            PlateauService.coordSysService.DefaultCrs,
                                                            FeatureFlag.All,
                                                            filterSource, index, 200,
                                                            SolutionType.All).ContinueWith(x =>
                                                            {
                                                                progress.Dismiss();
                                                                // A failed, cancelled or null listing leaves
                                                                // pointList empty. The dialog is still closed first.
                                                                if (x.IsCompleted && x.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && x.Result != null)
                                                                {
                                                                    pointList.AddRange(x.Result);
                                                                    LoadPoint(0);
                                                                }
                                                            },
            System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

            // Shown after the call starts. Callers that already manage a dialog pass false.
            if (progressShow)
                progress.Show();
        }

        /// <summary>
        /// Stores the job index and, when not blank, the tolerance, so InitConfig can restore the
        /// same page and tolerance on the next visit.
        /// </summary>
        public void SaveJob()
        {
            if (jobPoco != null)
            {
                jobPoco.LastPointStakeoutIndex = currIndexInJob;
                if (!string.IsNullOrWhiteSpace(tolerance.DistanceText))
                {
                    jobPoco.LastTolerenceStakeout = tolerance.DistanceText;
                }
                PlateauService.jobService.Save(jobPoco);
            }
        }

        /// <summary>
        /// Home during a stakeout closes the camera if it is open, otherwise quits the stakeout
        /// without advancing, and consumes the event. When idle, it saves the job position before
        /// normal navigation.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        if (cameraBubbleLevelingLayout.Visibility == ViewStates.Visible)
                        {
                            CameraFragment_OnCancel();
                        }
                        else
                        {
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
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Back behaves like Home. Volume down starts a stakeout when idle and ends it without
        /// saving when running. Volume up ends and saves when running, and otherwise is handled
        /// normally. In the camera workflow both volume keys are consumed and do nothing.
        /// </summary>
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                if (keyCode == Keycode.Back)
                {
                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        if (cameraBubbleLevelingLayout.Visibility == ViewStates.Visible)
                        {
                            CameraFragment_OnCancel();
                        }
                        else
                        {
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
                    if (useCamera)
                        return true;

                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        EndStakeoutHandler();
                        return true;
                    }
                    else
                    {
                        stakeoutStart_Click(null, null);
                        return true;
                    }
                }
                else if (keyCode == Keycode.VolumeUp)
                {
                    if (useCamera)
                        return true;

                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        EndStakeoutHandler(true);
                        return true;
                    }
                    return base.OnKeyUp(keyCode, e);
                }
                else
                {
                    return base.OnKeyUp(keyCode, e);
                }
            }
            catch (Exception ex)
            {
                Logger<StakeoutPointActivity>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Volume down is always consumed, and volume up during a stakeout, so the system volume
        /// does not change for keys that OnKeyUp acts on. Volume up when idle adjusts volume as
        /// usual.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.VolumeDown || (keyCode == Keycode.VolumeUp && stakeoutNavigation.Visibility == ViewStates.Visible))
            {
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
    }
}
