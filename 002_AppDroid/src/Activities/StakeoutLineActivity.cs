/*
 * Stakes out points along a straight line, a circular arc or a transition curve, picked by the
 * lineType in the JSON parameter of the starting intent. The user selects or defines a geometry,
 * then sets a station and an offset. Each edit to those fields recomputes the target north and
 * east through the cogo service. Start checks the inputs, switches the screen into navigation mode
 * and launches the stakeout service's asynchronous stakeout; its progress reports refresh the
 * direction, station and offset rows on the UI thread. Ending the stakeout, directly or through
 * the camera and bubble-leveling overlay, cancels the token, restores the input mode, can save the
 * measured point and steps the station forward. Leaving with Home or Back while not navigating
 * stores the last geometry, station and tolerance on the active job.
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
using Android.Content.Res;
using Android.Runtime;
using Android.Text;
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
using Brimeto.Ems.Base;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait only. The configuration changes listed here are handled by the activity itself, so
    /// Android does not recreate it (and lose a running stakeout's state) on keyboard, orientation,
    /// screen-size, locale or layout-direction changes.
    /// </summary>
    [Activity(Label = "StakeoutLineActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class StakeoutLineActivity : AtomBaseActivity
    {
        #region Fields

        /// <summary>
        /// Host frame for the position report fragment. SetStakeoutDirectionVisible shows it in
        /// input mode and hides it while the navigation view is shown, so the two never appear
        /// together.
        /// </summary>
        private FrameLayout positionLayout;
        /// <summary>
        /// Navigation view shared with the position report fragment. This class sets its
        /// TargetPoint, StartPoint, EndPoint, CurrentPoint and WithCamera, and reads CurrentPoint,
        /// LeftRightDistance and ForwardBackwardDistance back in the progress handler. Its
        /// Visibility is also the flag the key and Home handlers use to tell whether a stakeout is
        /// running.
        /// </summary>
        private StakeoutNavigation stakeoutNavigation;
        /// <summary>
        /// Scrollable block with the inputs and buttons. It is hidden while the camera overlay is
        /// up and shown again when the camera is confirmed or cancelled.
        /// </summary>
        private ScrollView operationLayout;

        /// <summary>
        /// Target definition inputs. SetStakeoutTargetVisible hides the name, arrow, elevation,
        /// coordinate and tolerance rows during a stakeout. The station and offset fields stay
        /// visible but are disabled by SetStakeoutEnable.
        /// </summary>
        private TableRow nameRow;
        private TextView name;
        private ImageButton selectFromList;
        private ImageButton selectFromMap;
        private ImageButton define;
        private StationEditText station;
        private ImageButton stationLeft;
        private ImageButton stationRight;
        private TextView offsetText;
        private DistanceEditText offset;
        private TableRow designElevationRow;
        private DistanceEditText designElevation;

        /// <summary>
        /// Computed target coordinates. The Change*TargetPointCoordinate methods fill north and
        /// east, ClearStakeoutPointInfo blanks them, and stakeoutStart_Click parses them back as
        /// the target easting and northing. A blank value blocks the start.
        /// </summary>
        private TableRow northRow;
        private DistanceTextView north;
        private TableRow eastRow;
        private DistanceTextView east;
        private TableRow toleranceRow;
        private DistanceEditText tolerance;

        /// <summary>
        /// Live rows written by the progress handler while a stakeout runs: the station at the
        /// current position, its offset from the geometry, and how far that station lies before or
        /// after the target station.
        /// </summary>
        private StationTextView toCurrentStation;
        private TextView toLineOffsetText;
        private DistanceTextView toLineOffset;
        private TextView toTargetOffsetText;
        private DistanceTextView toTargetOffset;
        private TableRow toCurrentStationRow;
        private TableRow toLineOffsetRow;
        private TableRow toTargetOffsetRow;

        /// <summary>
        /// Grid delta rows. Each label flips between north/south, east/west or up/down by the sign
        /// of the reported offset, and the value is shown without its sign. The sign is kept in
        /// isDirectionNorth, isDirectionEast and isDirectionUp.
        /// </summary>
        private TableRow toNorthRow;
        private TextView toNorthText; 
        private DistanceTextView toNorth;
        private TableRow toEastRow;
        private TextView toEastText;
        private DistanceTextView toEast;
        private TableRow toUpRow;
        private TextView toUpText;
        private DistanceTextView toUp;

        /// <summary>
        /// Left/right and forward/backward rows. They take the place of the north and east delta
        /// rows when the guide type is LeftRightAndForwardBackward.
        /// </summary>
        private TableRow leftRightRow;
        private TextView leftRightText;
        private DistanceTextView leftRight;
        private TableRow forwardBackwardRow;
        private TextView forwardBackwardText;
        private DistanceTextView forwardBackward;

        /// <summary>
        /// Start shows only in input mode. End, end-and-save and measure show only in navigation
        /// mode, as switched by SetStakeoutOperVissible.
        /// </summary>
        private Button start;
        private Button end;
        private Button endAndSave;
        private Button measure;

        private PositionReportFragment positionReportFragment;

        /// <summary>
        /// Camera and bubble-leveling overlay. cameraFragment is created only when useCamera is
        /// true, so every use of it sits behind that flag or behind a visible overlay.
        /// </summary>
        private FrameLayout cameraBubbleLevelingLayout;
        private FrameLayout cameraLayout;
        private CameraFragment cameraFragment;
        private BubbleLeveling bubbleLeveling;
        private JobPoco jobPoco;
        /// <summary>
        /// Reached flag from the latest progress report. It sets the colour of the direction
        /// values, and EndStakeoutHandler asks for confirmation before ending when it is false.
        /// </summary>
        private bool reached;
        /// <summary>
        /// Filled through the ref argument of AtomMiscMethods.GetCrs in InitConfig.
        /// </summary>
        private bool isGridCoor;
        /// <summary>
        /// Only the object that matches param.lineType is used. InitFields gives each one an empty
        /// instance, and LoadLine, LoadArc or LoadTransition replaces it with the stored geometry.
        /// </summary>
        private LinePoco linePoco;
        private ArcPoco arcPoco;
        private TransitionPoco transitionPoco;

        /// <summary>
        /// Progress sink passed to StakeoutAsync. It is subscribed once in InitConfig and
        /// unsubscribed in DestroyEvents. The handler marshals onto the UI thread itself.
        /// </summary>
        private Progress<IStakeoutProgressInfo> progressStakeout;
        /// <summary>
        /// A new source is created on every start. EndStakeout and DestroyObjects cancel it to stop
        /// the running stakeout.
        /// </summary>
        private CancellationTokenSource cancelTokenSrc;
        private ProgressDialogView progress;
        /// <summary>
        /// Coordinate system resolved from the active job. It is used when loading geometries and
        /// when saving a point, each time together with the coordinate service's default CRS.
        /// </summary>
        private Brimeto.Ems.Lsi.ICrs crs;
        /// <summary>
        /// How the navigation rows are shown. It is read from the stakeout service in InitConfig
        /// and replaced by the settings screen's result in OnActivityResult.
        /// </summary>
        private StakeoutGuideType guideType;
        /// <summary>
        /// Parameter deserialized from the intent in Initialize. Its lineType picks the geometry
        /// kind for titles, request codes, calculations and saving.
        /// </summary>
        private LineStakeoutParam param;
        private PositionInstrumentType instrumentType;
        private AntennaPoco antennaPoco;

        /// <summary>
        /// useCamera is true only on the trotter workflow with the camera option on. It sends the
        /// end buttons through the camera overlay and makes the volume keys do nothing on key up.
        /// </summary>
        private bool isTrotterWorkflow;
        private bool useCamera;

        #endregion

        #region Initialize and Destroy

        /// <summary>
        /// The instrument type, antenna and camera flags are computed before the base call.
        /// InitCameraAndBubbleLeveling and the end handlers read useCamera and antennaPoco.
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
            SetContentView(Resource.Layout.StakeoutLineLayout);
        }

        /// <summary>
        /// Reads the parameter, sets an action bar title matching the geometry kind (it stays empty
        /// for any other kind), and adds settings and map buttons. It then creates the position
        /// report and camera fragments before the base initialization. FindViews later assigns
        /// positionReportFragment.StakeoutNavigation, so the fragment must already exist by then.
        /// </summary>
        protected override void Initialize()
        {
            param = JsonConvert.DeserializeObject<LineStakeoutParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            if (ActionBar != null)
            {
                string title = string.Empty;
                if (param.lineType == LineType.Line)
                    title = Resources.GetString(Resource.String.title_activity_stakeout_line);
                else if(param.lineType == LineType.Arc)
                    title = Resources.GetString(Resource.String.title_activity_stakeout_arc);
                else if (param.lineType == LineType.Transition)
                    title = Resources.GetString(Resource.String.title_activity_stakeout_transition);

                AtomActionBarMethods.SetTitle(ActionBar, title, PlateauService.jobService.ActiveJob ?? null);
                // The two action bar buttons open the stakeout settings, whose result updates
                // guideType, and the map centred on the last position.
                actions = new List<CustomViewAction> {
                    new CustomViewAction(Resource.Drawable.ic_action_settings, ShowStakeoutSettings),
                    new CustomViewAction(Resource.Drawable.ic_map, ShowMap) };

                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.Actionbar_stakeout, actions);
            }

            this.InitPositionReport();
            this.InitCameraAndBubbleLeveling();
            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Re-reads the active job each time the screen comes back, so start, save and SaveJob
            // work on the job as it is currently stored after a visit to another screen.
            this.jobPoco = PlateauService.jobService.GetActiveJob();
        }

        /// <summary>
        /// Detaches every handler attached in InitPositionReport, InitCameraAndBubbleLeveling,
        /// InitConfig and InitViews. Each one is guarded by a null check because a view or object
        /// may not have been created. The antenna service subscription matters most: the service
        /// outlives this activity and would otherwise keep calling into it.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (cameraFragment != null)
            {
                cameraFragment.OnCancel -= CameraFragment_OnCancel;
                cameraFragment.OnOK -= CameraFragment_OnOK;
                cameraFragment.OnCalibrate -= CameraFragment_OnCalibrate;
            }

            if(positionReportFragment != null)
            {
                positionReportFragment.OnClose -= PositionReportFragment_OnClose;
            }

            if (progressStakeout != null)
            {
                this.progressStakeout.ProgressChanged -= this.progressStakeout_ProgressChanged;
            }

            if (selectFromList != null)
            {
                this.selectFromList.Click -= this.SelectFromList_Click;
            }

            if (selectFromMap != null)
            {
                this.selectFromMap.Click -= this.SelectFromMap_Click;
            }

            if (define != null)
            {
                this.define.Click -= this.define_Click;
            }

            if (stationLeft != null)
            {
                this.stationLeft.Click -= this.stakeoutLineStationLeft_Click;
            }

            if (stationRight != null)
            {
                this.stationRight.Click -= this.stakeoutLineStationRight_Click;
            }

            if (station != null)
            {
                this.station.AfterTextChanged -= this.Station_AfterTextChanged;
            }

            if (offset != null)
            {
                this.offset.AfterTextChanged -= this.Offset_AfterTextChanged;
            }

            if (start != null)
            {
                this.start.Click -= this.stakeoutStart_Click;
            }


            if (end != null)
            {
                this.end.Click -= this.stakeoutEnd_Click;
            }


            if (endAndSave != null)
            {
                this.endAndSave.Click -= this.stakeoutEndAndSave_Click;
            }

            if (measure != null)
            {
                this.measure.Click -= this.Measure_Click;
            }

            if (PlateauService.antennaService != null)
            {
                PlateauService.antennaService.OnAntennaSettingsChanged -= antennaService_OnAntennaSettingsChanged;
            }
        }

        /// <summary>
        /// Closes the processing dialog if present and cancels any running stakeout through its
        /// token, so no progress reports arrive after teardown.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (this.progress != null)
            {
                this.progress.Dismiss();
            }
          
            if (this.cancelTokenSrc != null)
            {
                this.cancelTokenSrc.Cancel();
            }

            
        }

        #endregion

        #region Specialized Methods

        /// <summary>
        /// Puts a fresh PositionReportFragment into its frame when the layout has that frame.
        /// IsAdded is false for a just-constructed fragment, so the replace transaction is
        /// committed. Closing the fragment closes this activity.
        /// </summary>
        private void InitPositionReport()
        {
            positionLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.layout_AtomPositionReport);
            if (positionLayout != null)
            {
                positionReportFragment = new PositionReportFragment();
                positionReportFragment.OnClose += PositionReportFragment_OnClose;
                if (!positionReportFragment.IsAdded)
                {
                    FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.layout_AtomPositionReport, positionReportFragment);
                    transaction.Commit();
                }
            }
        }

        private void PositionReportFragment_OnClose()
        {
            this.Close();
        }

        /// <summary>
        /// Hides the overlay at first. Only when useCamera is true does it set the bubble's antenna
        /// height and attach a new CameraFragment with its three events. The antenna-settings
        /// subscription is made whenever the camera frame exists, so the bubble's antenna height
        /// follows later antenna changes.
        /// </summary>
        private void InitCameraAndBubbleLeveling()
        {
            cameraBubbleLevelingLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.layout_CameraAndBubbleLeveling);
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;

            bubbleLeveling = BaseViewMethods.FindViewById<BubbleLeveling>(viewList, this, Resource.Id.bubbleleveling_CameraBubbleLeveling);

            cameraLayout = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.layout_Camera);
            if (cameraLayout != null)
            {
                if (useCamera)
                { 
                    bubbleLeveling.AntennaHeight = bubbleLeveling.GetAntennaHeightByAntennaPoco(antennaPoco);

                    cameraFragment = new CameraFragment();
                    cameraFragment.OnCancel += CameraFragment_OnCancel;
                    cameraFragment.OnOK += CameraFragment_OnOK;
                    cameraFragment.OnCalibrate += CameraFragment_OnCalibrate;
                    if (!cameraFragment.IsAdded)
                    {
                        FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                        transaction.Replace(Resource.Id.layout_Camera, cameraFragment);
                        transaction.Commit();
                    }
                }

                PlateauService.antennaService.OnAntennaSettingsChanged += antennaService_OnAntennaSettingsChanged;
            }
            
        }

        /// <summary>
        /// Forwards the camera fragment's calibrate request to the bubble leveling view, if that
        /// view exists.
        /// </summary>
        private void CameraFragment_OnCalibrate()
        {
            if(bubbleLeveling != null)
            {
                bubbleLeveling.Calibrate();
            }
        }

        /// <summary>
        /// Confirming in the camera view closes the overlay, stops the camera and leaves camera
        /// navigation. It then ends the stakeout, passing the save choice the fragment reports;
        /// that choice came from SaveStakeoutPoint set by the end button that opened the overlay.
        /// </summary>
        private void CameraFragment_OnOK(bool save, bool arg)
        {
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
            operationLayout.Visibility = ViewStates.Visible;
            cameraFragment.StopCamera();
            stakeoutNavigation.WithCamera = false;
            this.EndStakeoutHandler(save);
        }

        /// <summary>
        /// Closes the overlay and stops the camera without ending the stakeout, so navigation goes
        /// on in the normal view.
        /// </summary>
        private void CameraFragment_OnCancel()
        {
            cameraBubbleLevelingLayout.Visibility = ViewStates.Gone;
            operationLayout.Visibility = ViewStates.Visible;
            cameraFragment.StopCamera();
            stakeoutNavigation.WithCamera = false;
        }

        /// <summary>
        /// Can be raised from outside the UI thread. It returns early once the activity is disposed
        /// and does the view update through RunOnUiThread. When no antenna was loaded it creates an
        /// AntennaPoco to hold the new settings, then recomputes the bubble's antenna height.
        /// Errors are logged at both levels rather than thrown.
        /// </summary>
        void antennaService_OnAntennaSettingsChanged(Antenna antenna)
        {
            try
            {
                if (isDisposed)
                    return;
     
                this.RunOnUiThread(() =>
                {
                    try
                    {
                        if (antennaPoco == null) antennaPoco = new AntennaPoco();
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

        /// <summary>
        /// Binds every view, hands the navigation view to the position report fragment, builds the
        /// offset label from two strings, sets a 0.03 default tolerance and swaps the north and
        /// east rows in their table through SwapNorthEast. It ends by putting the screen in input
        /// mode: delta, station, offset and navigation rows hidden, only Start visible.
        /// </summary>
        protected override void FindViews()
        {
            stakeoutNavigation = BaseViewMethods.FindViewById<StakeoutNavigation>(viewList, this, Resource.Id.layout_StakeoutNavigation);
            positionReportFragment.StakeoutNavigation = stakeoutNavigation;
            operationLayout = BaseViewMethods.FindViewById<ScrollView>(viewList, this, Resource.Id.layout_StakeoutLineInput);
            nameRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutLineRowName);
            name = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutLineName);
            station = BaseViewMethods.FindViewById<StationEditText>(viewList, this, Resource.Id.stakeoutLineStation);
            stationLeft = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeoutLineStationLeft);
            stationRight = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeoutLineStationRight);
            offset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.stakeoutOffset);
            offsetText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutDistanceText);
            offsetText.Text = GetString(Resource.String.text_alignment_station_offset) + "(" + GetString(Resource.String.text_offset) + ")";
            designElevationRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutDesignElevationRow);
            designElevation = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.stakeoutDesignElevation);
            selectFromList = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeoutLineOperSelectList);
            selectFromMap = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeoutLineOperSelectMap);
            define = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeoutLineOperDefine);
            northRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutRowNorth);
            north = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutLineNorth);
            eastRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutRowEast);
            east = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutLineEast);
            toleranceRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutLineTolerenceRow);
            tolerance = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.stakeoutTolerence);
            tolerance.DistanceText = "0.03";
            // The grandparent of the value view is the table that holds both rows, and the two
            // parents are the rows swapped.
            AtomViewMethods.SwapNorthEast((ViewGroup)north.Parent.Parent, north.Parent, east.Parent);

            toCurrentStationRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutCurrentStationRow);
            toLineOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutToLineOffsetRow);
            toCurrentStation = BaseViewMethods.FindViewById<StationTextView>(viewList, this, Resource.Id.stakeoutCurrentStation);
            toLineOffsetText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutToLineOffsetText);
            toLineOffset = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutToLineOffset);

            toTargetOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutTargetOffsetRow);
            toTargetOffsetText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutTargetOffsetText);
            toTargetOffset = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutTargetOffset);
            toNorthRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutToRowNorth);
            toNorthText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutToNorthText);
            toNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutToNorth);
            toEastRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutToRowEast);
            toEastText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutToEastText);
            toEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutToEast);
            toUpRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutRowUp);
            toUpText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutToUpText);
            toUp = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutToUp);
            AtomViewMethods.SwapNorthEast((ViewGroup)toNorth.Parent.Parent, toNorth.Parent, toEast.Parent);

            leftRightRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutLeftRightRow);
            leftRightText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutLeftRightText);
            leftRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutLeftRight);
            forwardBackwardRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.stakeoutForwardBackwardRow);
            forwardBackwardText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutForwardBackwardText);
            forwardBackward = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutForwardBackward);

            start = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.stakeoutLineStart);
            end = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.stakeoutLineEnd);
            endAndSave = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.stakeoutLineEndSave);
            measure = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.stakeoutLineMeasure);

            toNorthRow.Visibility = ViewStates.Gone;
            toEastRow.Visibility = ViewStates.Gone;
            toUpRow.Visibility = ViewStates.Gone;
            leftRightRow.Visibility = ViewStates.Gone;
            forwardBackwardRow.Visibility = ViewStates.Gone;
            stakeoutNavigation.Visibility = ViewStates.Gone;
            toCurrentStationRow.Visibility = ViewStates.Gone;
            toLineOffsetRow.Visibility = ViewStates.Gone;
            toTargetOffsetRow.Visibility = ViewStates.Gone;
            start.Visibility = ViewStates.Visible;
            end.Visibility = ViewStates.Gone;
            endAndSave.Visibility = ViewStates.Gone;
            measure.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The empty geometry objects keep the calculation, start and save code from meeting a null
        /// before a geometry is loaded.
        /// </summary>
        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.text_processing, true);
            linePoco = new LinePoco();
            linePoco.Points = new List<PointPoco>();
            arcPoco = new ArcPoco();
            transitionPoco = new TransitionPoco();
        }

        /// <summary>
        /// Colours every direction value alike. The progress handler passes green when the target
        /// is reached and black otherwise.
        /// </summary>
        private void SetStakeoutDirectionColor(Color color)
        {
            toNorth.SetTextColor(color);
            toEast.SetTextColor(color);
            toUp.SetTextColor(color);
            leftRight.SetTextColor(color);
            forwardBackward.SetTextColor(color);
        }

        /// <summary>
        /// Loads the guide type, subscribes the progress handler and reads the active job. With a
        /// job, the CRS is resolved (also filling isGridCoor) and the target display is reset.
        /// Without one, an alert tells the user the coordinate system is missing. Any exception
        /// closes the progress dialog if it is showing and is logged.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                this.guideType = PlateauService.stakeoutService.GetGuideType();
                this.progressStakeout = new Progress<IStakeoutProgressInfo>();
                this.progressStakeout.ProgressChanged += this.progressStakeout_ProgressChanged;
                this.jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                   this.crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor, true, stakeoutNavigation);
                   this.UpdateStakeoutView();
                }
                else
                {
                    BasePopupMethods.AlertOK(this, Resource.String.text_coordsys_not_exist);
                }
            }
            catch (Exception ex)
            {
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Restores the geometry last staked for this kind, where an Id of -1 means none was saved.
        /// The Load* call first sets the station to the geometry's start station, and the saved
        /// station is assigned after it so that it wins. A non-blank stored tolerance replaces the
        /// 0.03 default.
        /// </summary>
        private void LoadLastSaved()
        {
            if (param.lineType == LineType.Line)
            {
                if (jobPoco.LastStakeoutLine.Id != -1)
                {
                    LoadLine(jobPoco.LastStakeoutLine.Id);
                    station.Station = jobPoco.LastStakeoutLine.Station;
                }
            }
            else if (param.lineType == LineType.Arc)
            {
                if (jobPoco.LastStakeoutArc.Id != -1)
                {
                    LoadArc(jobPoco.LastStakeoutArc.Id);
                    station.Station = jobPoco.LastStakeoutArc.Station;
                }
            }
            else if (param.lineType == LineType.Transition)
            {
                if (jobPoco.LastStakeoutTransition.Id != -1)
                {
                    LoadTransition(jobPoco.LastStakeoutTransition.Id);
                    station.Station = jobPoco.LastStakeoutTransition.Station;
                }
            }

            if (!string.IsNullOrWhiteSpace(jobPoco.LastTolerenceStakeout))
            {
                tolerance.DistanceText = jobPoco.LastTolerenceStakeout;
            }
        }

        /// <summary>
        /// Runs for every progress report. Once the activity is disposed the report is dropped;
        /// otherwise all view work runs on the UI thread.
        /// </summary>
        private void progressStakeout_ProgressChanged(object sender, IStakeoutProgressInfo e)
        {
            if (isDisposed)
                return;

            this.RunOnUiThread(() =>
            {
                try
                {
                    // Delta rows: for example GridYOffset -0.25 shows the south label with 0.25
                    // and sets isDirectionNorth to false, which DoSavePoint later turns back into
                    // -0.25.
                    reached = e.Reached;
                    if (e.GridYOffset >= 0)
                    {
                        toNorthText.Text = this.Resources.GetString(Resource.String.text_north);
                        isDirectionNorth = true;
                    }
                    else
                    {
                        toNorthText.Text = this.Resources.GetString(Resource.String.text_south);
                        isDirectionNorth = false;
                    }
                    toNorth.DistanceText = Math.Abs(e.GridYOffset).ToString(CultureInfo.InvariantCulture);
                    if (e.GridXOffset >= 0)
                    {
                        toEastText.Text = this.Resources.GetString(Resource.String.text_east);
                        isDirectionEast = true;
                    }
                    else
                    {
                        toEastText.Text = this.Resources.GetString(Resource.String.text_west);
                        isDirectionEast = false;
                    }
                    toEast.DistanceText = Math.Abs(e.GridXOffset).ToString(CultureInfo.InvariantCulture);
                    if (e.VertOffset >= 0)
                    {
                        toUpText.Text = this.Resources.GetString(Resource.String.text_up);
                        isDirectionUp = true;
                    }
                    else
                    {
                        toUpText.Text = this.Resources.GetString(Resource.String.text_down);
                        isDirectionUp = false;
                    }
                    toUp.DistanceText = Math.Abs(e.VertOffset).ToString(CultureInfo.InvariantCulture);

                    // The station, offset and left/right rows are updated only once the navigation
                    // view has a current position. The north, east and up rows above are updated
                    // on every report.
                    if (stakeoutNavigation.CurrentPoint != null)
                    {
                        // Each geometry kind supplies the station at the current position and its
                        // signed offset from the geometry, through the stakeout service.
                        double currentStation = 0;
                        if (param.lineType == LineType.Line)
                        {
                            currentStation = PlateauService.stakeoutService.GetLineRealtimeStation(linePoco, stakeoutNavigation.CurrentPoint);
                            toCurrentStation.DistanceText = currentStation.ToString(CultureInfo.InvariantCulture);
              
                            double offset = PlateauService.stakeoutService.GetShortestDistanceToLine(linePoco, stakeoutNavigation.CurrentPoint);
                            // For a straight line, a negative shortest distance is shown as a
                            // left offset and zero or positive as a right offset.
                            if (offset < 0)
                            {
                                toLineOffsetText.SetText(Resource.String.text_left_offset);
                            }
                            else
                            {
                                toLineOffsetText.SetText(Resource.String.text_right_offset);
                            }
                            toLineOffset.DistanceText = Math.Abs(offset).ToString(CultureInfo.InvariantCulture);
                        }
                        else if (param.lineType == LineType.Arc)
                        {
                            currentStation = PlateauService.stakeoutService.GetArcRealtimeStation(arcPoco, stakeoutNavigation.CurrentPoint);
                            toCurrentStation.DistanceText = currentStation.ToString(CultureInfo.InvariantCulture);
                      
                            double offset = PlateauService.stakeoutService.GetShortestDistanceToArc(arcPoco, stakeoutNavigation.CurrentPoint);
                            // Arc side labels: on a clockwise arc a negative offset is the outer
                            // side and zero or positive the inner side. On any other direction it
                            // is the reverse.
                            if(arcPoco.Direction == LineDirection.Clockwise)
                            {
                                if (offset < 0)
                                {
                                    toLineOffsetText.SetText(Resource.String.text_outer_offset);
                                }
                                else
                                {
                                    toLineOffsetText.SetText(Resource.String.text_inner_offset);
                                }
                            }
                            else
                            {
                                if (offset < 0)
                                {
                                    toLineOffsetText.SetText(Resource.String.text_inner_offset);
                                }
                                else
                                {
                                    toLineOffsetText.SetText(Resource.String.text_outer_offset);
                                }
                            }

                            toLineOffset.DistanceText = Math.Abs(offset).ToString(CultureInfo.InvariantCulture);
                        }
                        else if(param.lineType == LineType.Transition)
                        {
                            double station, offset, tangentAzimuth;
                            Coordinate targetPoint;

                            // One call returns the transition's station, offset, nearest point and
                            // tangent azimuth; only the station and offset are shown here.
                            PlateauService.stakeoutService.GetTransitionRealtimeStationAndOffset(transitionPoco, stakeoutNavigation.CurrentPoint, out station, out offset, out targetPoint, out tangentAzimuth);
                            currentStation = station;
                            toCurrentStation.DistanceText = currentStation.ToString(CultureInfo.InvariantCulture);
                            // The offset is positive to the right, the inner side of a transition
                            // turning right (+1) and the outer side of one turning left (-1).
                            if (offset * (int)transitionPoco.Direction < 0)
                            {
                                toLineOffsetText.SetText(Resource.String.text_gradual_outer_offset);
                            }
                            else
                            {
                                toLineOffsetText.SetText(Resource.String.text_gradual_inner_offset);
                            }
                            toLineOffset.DistanceText = Math.Abs(offset).ToString(CultureInfo.InvariantCulture);
                        }

                        // Signed distance along the geometry from the target station. With the
                        // target at 100, a current station of 105 gives 5 shown as advance, and 95
                        // gives -5 shown as 5 back.
                        double target = currentStation - this.station.Station;
                        if (target < 0)
                        {
                            toTargetOffsetText.SetText(Resource.String.text_station_back_offset);
                        }
                        else
                        {
                            toTargetOffsetText.SetText(Resource.String.text_station_advance_offset);
                        }
                        toTargetOffset.DistanceText = Math.Abs(target).ToString(CultureInfo.InvariantCulture);

                        // The navigation view's signs are read as follows: zero or positive means
                        // right or forward, negative means left or backward. The value is shown
                        // without its sign.
                        if (stakeoutNavigation.LeftRightDistance >= 0)
                        {
                            leftRightText.Text = this.Resources.GetString(Resource.String.text_right_to_target);
                            leftRight.DistanceText = stakeoutNavigation.LeftRightDistance.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            leftRightText.Text = this.Resources.GetString(Resource.String.text_left_to_target);
                            leftRight.DistanceText = (-stakeoutNavigation.LeftRightDistance).ToString(CultureInfo.InvariantCulture);
                        }
                        if(stakeoutNavigation.ForwardBackwardDistance >= 0)
                        {
                            forwardBackwardText.Text = this.Resources.GetString(Resource.String.text_forward_to_target);
                            forwardBackward.DistanceText = stakeoutNavigation.ForwardBackwardDistance.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            forwardBackwardText.Text = this.Resources.GetString(Resource.String.text_backward_to_target);
                            forwardBackward.DistanceText = (-stakeoutNavigation.ForwardBackwardDistance).ToString(CultureInfo.InvariantCulture);
                        }
                    }

                    // Colour follows the reached flag, which is read whether or not a current
                    // point exists.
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
                    this.Logger().Error(ex.ToString());
                }
            });
        }

        /// <summary>
        /// Shows or hides the target-definition rows as a group. The station and offset fields
        /// themselves are not in the list; they stay visible and are locked separately by
        /// SetStakeoutEnable.
        /// </summary>
        private void SetStakeoutTargetVisible(bool visible)
        {
            nameRow.Visibility = visible.GetVisblility();
            stationLeft.Visibility = visible.GetVisblility();
            stationRight.Visibility = visible.GetVisblility();
            designElevationRow.Visibility = visible.GetVisblility();
            northRow.Visibility = visible.GetVisblility();
            eastRow.Visibility = visible.GetVisblility();
            toleranceRow.Visibility = visible.GetVisblility();
        }

        /// <summary>
        /// Start and the three stakeout buttons always have opposite visibility: passing true gives
        /// input mode, false gives navigation mode.
        /// </summary>
        private void SetStakeoutOperVissible(bool visible)
        {
            start.Visibility = visible.GetVisblility();
            end.Visibility = (!visible).GetVisblility();
            endAndSave.Visibility = (!visible).GetVisblility();
            measure.Visibility = (!visible).GetVisblility();
        }

        /// <summary>
        /// When showing, guideType decides whether the north/east delta pair or the
        /// left-right/forward-backward pair is visible; for any other guide type those four rows
        /// keep their current state. Hiding hides all four. The station, offset, up and navigation
        /// rows follow the flag, and the position report frame takes the opposite state.
        /// </summary>
        private void SetStakeoutDirectionVisible(bool visible)
        {
            if (visible)
            {
                if (guideType == StakeoutGuideType.DirectionIncrement)
                {
                    toNorthRow.Visibility = visible.GetVisblility();
                    toEastRow.Visibility = visible.GetVisblility();
                    forwardBackwardRow.Visibility = (!visible).GetVisblility();
                    leftRightRow.Visibility = (!visible).GetVisblility();
                }
                else if (guideType == StakeoutGuideType.LeftRightAndForwardBackward)
                {
                    toNorthRow.Visibility = (!visible).GetVisblility();
                    toEastRow.Visibility = (!visible).GetVisblility();
                    forwardBackwardRow.Visibility = visible.GetVisblility();
                    leftRightRow.Visibility = visible.GetVisblility();
                }
            }
            else {
                toNorthRow.Visibility = visible.GetVisblility();
                toEastRow.Visibility = visible.GetVisblility();
                forwardBackwardRow.Visibility = visible.GetVisblility();
                leftRightRow.Visibility = visible.GetVisblility();
            }          
            toCurrentStationRow.Visibility = visible.GetVisblility();
            toLineOffsetRow.Visibility = visible.GetVisblility();
            toTargetOffsetRow.Visibility = visible.GetVisblility();
            toUpRow.Visibility = visible.GetVisblility();
            stakeoutNavigation.Visibility = visible.GetVisblility();
            positionLayout.Visibility = (!visible).GetVisblility();
        }

        /// <summary>
        /// Locks or unlocks the station and offset fields and switches their background and text
        /// colour to match, so the target cannot change during a stakeout.
        /// </summary>
        private void SetStakeoutEnable(bool enable)
        {
            station.Enabled = enable;
            offset.Enabled = enable;

            AtomViewMethods.SwitchViewPaddingAndBackground(station, enable, Resource.Drawable.editbox_background_normal, Resource.Color.customTextColor);
            AtomViewMethods.SwitchViewPaddingAndBackground(offset, enable, Resource.Drawable.editbox_background_normal, Resource.Color.customTextColor);
        }

        /// <summary>
        /// Attaches all view handlers, then restores the last saved geometry when a job is loaded.
        /// The restore runs after the text-changed handlers are attached, so any field text it
        /// changes recomputes the target coordinates.
        /// </summary>
        protected override void InitViews()
        {
            this.selectFromList.Click += this.SelectFromList_Click;
            this.selectFromMap.Click += this.SelectFromMap_Click;
            this.define.Click += this.define_Click;

            this.stationLeft.Click += this.stakeoutLineStationLeft_Click;
            this.stationRight.Click += this.stakeoutLineStationRight_Click;
            this.station.AfterTextChanged += this.Station_AfterTextChanged;
            this.offset.AfterTextChanged += this.Offset_AfterTextChanged;

            this.start.Click += this.stakeoutStart_Click;
            this.end.Click += this.stakeoutEnd_Click;
            this.endAndSave.Click += this.stakeoutEndAndSave_Click;
            this.measure.Click += this.Measure_Click;

            if (jobPoco != null)
                this.LoadLastSaved();
        }

        /// <summary>
        /// Opens the list screen for the current geometry kind in selection mode. The chosen item's
        /// id returns through OnActivityResult under the matching request code.
        /// </summary>
        private void SelectFromList_Click(object sender, EventArgs e)
        {
            if (param.lineType == LineType.Line)
            {
                AtomNavMethods.StartDataLinesActivity(this, new ViewLinesParam() { typeActivity = this.GetType(), viewLinesType = ViewLinesType.ViewAndSelect, jobPoco = jobPoco }, AtomRequestCode.stakeout_line_select_from_list);
            }
            else if(param.lineType == LineType.Arc)
            {
                AtomNavMethods.StartDataArcsActivity(this, new ViewArcsParam() { typeActivity = this.GetType(), viewArcsType = ViewArcsType.ViewAndSelect, jobPoco = jobPoco }, AtomRequestCode.stakeout_arc_select_from_list);
            }
            else if(param.lineType == LineType.Transition)
            {
                AtomNavMethods.StartDataTransitionsActivity(this, new ViewTransitionsParam() { typeActivity = this.GetType(), viewTransitionsType = ViewTransitionsType.ViewAndSelect, jobPoco = jobPoco }, AtomRequestCode.stakeout_transition_select_from_list);
            }
        }

        /// <summary>
        /// Opens the map to pick a geometry. The request code follows the geometry kind and stays 0
        /// for any other kind, which OnActivityResult does not handle.
        /// </summary>
        private void SelectFromMap_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(MapActivity));
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new MapParam() { typeActivity = this.GetType(), operationType = MapOperationType.SelectGeometry }));
            int requestCode = 0;
            if (param.lineType == LineType.Line)
            {
                requestCode = AtomRequestCode.stakeout_line_select_from_map;
            }
            else if(param.lineType == LineType.Arc)
            {
                requestCode = AtomRequestCode.stakeout_arc_select_from_map;
            }
            else if(param.lineType == LineType.Transition)
            {
                requestCode = AtomRequestCode.stakeout_transition_select_from_map;
            }
            this.StartActivityForResult(intent, requestCode);
        }

        /// <summary>
        /// The arrows step the station by the interval that the Load* methods copy from the
        /// geometry.
        /// </summary>
        private void stakeoutLineStationRight_Click(object sender, EventArgs e)
        {
            this.station.Add();
        }

        private void stakeoutLineStationLeft_Click(object sender, EventArgs e)
        {
            this.station.Sub();
        }

        /// <summary>
        /// Station and offset edits both lead to a recalculation of the target coordinates for the
        /// current geometry kind.
        /// </summary>
        private void Station_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
           this.ChangeTargePointCoordinate();
        }

        private void Offset_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            this.ChangeTargePointCoordinate();
        }

        /// <summary>
        /// Dispatches on the geometry kind; any other kind leaves the target coordinates unchanged.
        /// </summary>
        private void ChangeTargePointCoordinate()
        {
            if (param.lineType == LineType.Line)
            {
                ChangeLineTargetPointCoordinate();
            }
            else if(param.lineType == LineType.Arc)
            {
                ChangeArcTargetPointCoordinate();                
            }
            else if(param.lineType == LineType.Transition)
            {
                ChangeTransitionTargetPointCoordinate();
            }
        }

        /// <summary>
        /// Shows the computed line target. A null result (no geometry or a blank station) leaves
        /// the previous coordinates displayed, and exceptions are logged.
        /// </summary>
        private void ChangeLineTargetPointCoordinate()
        {
            try
            {
                PointPoco targetPoint = CalcLineTargetPoint();
                if (targetPoint == null)
                    return;             

                north.DistanceText = targetPoint.North.ToString(CultureInfo.InvariantCulture);
                east.DistanceText = targetPoint.East.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same as the line version, using the arc calculation.
        /// </summary>
        private void ChangeArcTargetPointCoordinate()
        {
            try
            {
                PointPoco targetPoint = CalcArcTargetPoint();
                if (targetPoint == null)
                    return;

                north.DistanceText = targetPoint.North.ToString(CultureInfo.InvariantCulture);
                east.DistanceText = targetPoint.East.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same as the line version. Here a null result can also come from a station the transition
        /// calculation cannot place, in which case the coordinates have already been cleared.
        /// </summary>
        private void ChangeTransitionTargetPointCoordinate()
        {
            try
            {
                PointPoco targetPoint = CalcTransitionTargetPoint();
                if (targetPoint == null)
                    return;

                north.DistanceText = targetPoint.North.ToString(CultureInfo.InvariantCulture);
                east.DistanceText = targetPoint.East.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Turns the station into a distance from the line's start station; for example, start 100
        /// and station 125 give 25. A NaN distance, as when the station field cannot be read,
        /// raises an alert and returns null. A non-blank offset moves the point with
        /// CalcLineCustomizedOffset along the line's azimuth; the array goes in and comes back as
        /// east then north.
        /// </summary>
        private PointPoco CalcLineTargetPoint()
        {
            if (linePoco == null)
                return null;
            PointPoco targetPos = new PointPoco();
         

            double diff = station.Station - linePoco.StartStation;
            if (Double.IsNaN(diff))
            {
                BasePopupMethods.AlertOK(this, Resource.String.text_stationvalue_not_between_calcarea);
                return null;
            }
            GeometryPointPoco targetPoint = PlateauService.cogoService.CalcLineCoordinateByStation(linePoco, diff);

            targetPos.East = targetPoint.East;
            targetPos.North = targetPoint.North;
            if (!BaseValidateMethods.IsNullWhiteSpaceOrNaN(offset.DistanceText))
            {
                double offsetValue = ValueParseMethods.DoubleParse(offset.DistanceText);
                double[] result =  PlateauService.cogoService.CalcLineCustomizedOffset(new double[] { targetPoint.East, targetPoint.North }, linePoco.Azimuth, offsetValue);

                targetPos.East = result[0];
                targetPos.North = result[1];
            }

            return targetPos;
        }

        /// <summary>
        /// Finds the point on the arc at the distance from its start station. A non-blank offset is
        /// applied along a direction at right angles to the radius: the centre-to-point azimuth
        /// plus 90 degrees on a clockwise arc, minus 90 otherwise. For example, a radial azimuth of
        /// 30 gives 120 when clockwise and -60 otherwise, before the Degree conversion.
        /// </summary>
        private PointPoco CalcArcTargetPoint()
        {
            if (arcPoco == null)
                return null;

            PointPoco targetPos = new PointPoco();
            double diff = station.Station - arcPoco.StartStation;
            if (Double.IsNaN(diff))
            {
                BasePopupMethods.AlertOK(this, Resource.String.text_stationvalue_not_between_calcarea);
                return null;
            }

            GeometryPointPoco targetPoint = PlateauService.cogoService.CalcArcCoordinateByStation(arcPoco, diff);

            targetPos.East = targetPoint.East;
            targetPos.North = targetPoint.North;
            if (!BaseValidateMethods.IsNullWhiteSpaceOrNaN(offset.DistanceText))
            {
                double azimuth = PlateauService.cogoService.CalcAzimuthByTwoPoints(arcPoco.Center, targetPoint);
                Degree offsetAzimuth;
                if (arcPoco.Direction == LineDirection.Clockwise)
                {
                    offsetAzimuth = (Degree)(azimuth + 90);
                }
                else
                {
                    offsetAzimuth = (Degree)(azimuth - 90);
                }
                double offsetValue = ValueParseMethods.DoubleParse(offset.DistanceText);
                double[] result = PlateauService.cogoService.CalcLineCustomizedOffset(new double[] { targetPoint.East, targetPoint.North }, offsetAzimuth, offsetValue);
                targetPos.East = result[0];
                targetPos.North = result[1];
            }

            return targetPos;
        }

        /// <summary>
        /// Finds the point on the transition at the distance from its start station. When the cogo
        /// service returns no point, the displayed coordinates are cleared so Start rejects the
        /// target. A non-blank offset is applied along the transition's tangent azimuth at the same
        /// distance.
        /// </summary>
        private PointPoco CalcTransitionTargetPoint()
        {
            if (transitionPoco == null)
                return null;

            PointPoco targetPos = new PointPoco();
            double diff = station.Station - transitionPoco.StartStation;
            if (Double.IsNaN(diff))
            {
                BasePopupMethods.AlertOK(this, Resource.String.text_stationvalue_not_between_calcarea);
                return null;
            }

            GeometryPointPoco targetPoint = PlateauService.cogoService.CalcTransitionCoordinateByStation(transitionPoco, diff);
            if (targetPoint == null)
            {
                ClearStakeoutPointInfo();
                return null;
            }
            
            targetPos.East = targetPoint.East;
            targetPos.North = targetPoint.North;
            if (!BaseValidateMethods.IsNullWhiteSpaceOrNaN(offset.DistanceText))
            {
                double offsetValue = ValueParseMethods.DoubleParse(offset.DistanceText);
                Degree offsetAzimuth = (Degree)PlateauService.cogoService.CalcTransitionTangentAzimuth(transitionPoco, diff);
                double[] result = PlateauService.cogoService.CalcLineCustomizedOffset(new double[] { targetPoint.East, targetPoint.North }, offsetAzimuth, offsetValue);
                targetPos.East = result[0];
                targetPos.North = result[1];
            }

            return targetPos;
        }

        /// <summary>
        /// Opens the geometry definition screen with the current kind. The new geometry's id comes
        /// back through OnActivityResult under the matching define request code.
        /// </summary>
        private void define_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(DefineLineActivity));
            intent.SetFlags(ActivityFlags.ClearTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new DefineLinesParam() { typeActivity = this.GetType(), lineType = param.lineType }));
            int requestCode = 0;
            if (param.lineType == LineType.Line)
            {
                requestCode = AtomRequestCode.stakeout_line_define;
            }
            else if(param.lineType == LineType.Arc)
            {
                requestCode = AtomRequestCode.stakeout_arc_define;
            }
            else if(param.lineType == LineType.Transition)
            {
                requestCode = AtomRequestCode.stakeout_transition_define;
            }
            this.StartActivityForResult(intent, requestCode);
        }

        /// <summary>
        /// Blanks the target coordinates; Start then stops with the target-point-missing alert
        /// until they are recomputed.
        /// </summary>
        private void ClearStakeoutPointInfo()
        {
            north.DistanceText = string.Empty;
            east.DistanceText = string.Empty;
        }

        /// <summary>
        /// Signs of the latest north, east and up offsets, set by the progress handler and read by
        /// DoSavePoint to rebuild the signed offsets from the unsigned text.
        /// </summary>
        private bool isDirectionNorth = true;
        private bool isDirectionEast = true;
        private bool isDirectionUp = true;
        /// <summary>
        /// Each check shows an alert or returns before any state changes: trial station limit,
        /// position reporting, readable station, offset, coordinate system with target coordinates
        /// and design elevation, then tolerance. Only after all of them pass does the screen switch
        /// to navigation mode and the stakeout start.
        /// </summary>
        private void stakeoutStart_Click(object sender, EventArgs e)
        {
            try
            {
                this.HideKeyboard(this.CurrentFocus);
                if (param.lineType == LineType.Line)
                {
                    // The trial check receives the station distance in intervals; for example,
                    // start 0, station 250 and interval 20 give 12.5.
                    if (AtomTrialMethods.IsStakeoutStationExceed(this, jobPoco, Math.Abs(station.Station - linePoco.StartStation) / linePoco.Interval))
                        return;
                }
                else if(param.lineType == LineType.Arc)
                {
                    if (AtomTrialMethods.IsStakeoutStationExceed(this, jobPoco, Math.Abs(station.Station - arcPoco.StartStation) / arcPoco.Interval))
                        return;
                }
                else if(param.lineType == LineType.Transition)
                {
                    if (AtomTrialMethods.IsStakeoutStationExceed(this, jobPoco, Math.Abs(station.Station - transitionPoco.StartStation) / transitionPoco.Interval))
                        return;
                }

                if (!positionReportFragment.IsPosReporting)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.text_gnss_not_connected);
                    return;
                }
                double easting = 0;
                double northing = 0;
                double elevation = 0;


                if (Double.IsNaN(station.Station))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.text_station_not_exist);
                    return;
                }

                if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(this, offset.DistanceText, Resource.String.text_alignment_station_offset))
                {
                    return;
                }

                if (AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys))
                {
                    if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(north.DistanceText) || BaseValidateMethods.IsNullWhiteSpaceOrNaN(east.DistanceText) || BaseValidateMethods.IsNullWhiteSpaceOrNaN(designElevation.DistanceText))
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.text_targetpoint_not_exist);
                        return;
                    }

                    easting = ValueParseMethods.DoubleParse(east.DistanceText);
                    northing = ValueParseMethods.DoubleParse(north.DistanceText);
                    elevation = ValueParseMethods.DoubleParse(designElevation.DistanceText);
                }
                else
                {
                    BasePopupMethods.AlertOK(this, Resource.String.text_lack_of_coordsys);
                    return;
                }

                if (BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(this, tolerance.DistanceText, Resource.String.text_tolerence))
                {
                    return;
                }

                this.SetStakeoutTargetVisible(false);
                this.SetStakeoutOperVissible(false);
                this.SetStakeoutDirectionVisible(true);
                this.SetStakeoutEnable(false);
                // The target includes the design elevation, which the navigation view uses for the
                // up/down offset. For a straight line the start and end positions are also given
                // to the navigation view; arcs and transitions do not set them here.
                stakeoutNavigation.TargetPoint = new PointPoco()
                {
                    East = easting,
                    North = northing,
                    Elevation = elevation
                };

                if (param.lineType == LineType.Line)
                {
                    stakeoutNavigation.StartPoint = linePoco.StartPosition;
                    stakeoutNavigation.EndPoint = linePoco.EndPosition;
                }
            
                // StakeoutAsync is not awaited. Results come only through progressStakeout, and
                // the new token lets EndStakeout or DestroyObjects stop it. The tolerance is
                // parsed from text already checked as non-blank.
                cancelTokenSrc = new CancellationTokenSource();
                PlateauService.stakeoutService.StakeoutAsync(new double[]{easting, northing, elevation}, this.jobPoco.SinglePointOffset, ValueParseMethods.DoubleParse(tolerance.DistanceText), cancelTokenSrc.Token, this.progressStakeout);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// With the camera, the stakeout is not ended here: the overlay opens with
        /// SaveStakeoutPoint false, and CameraFragment_OnOK ends it later. Without the camera it
        /// ends at once without saving.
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
                this.EndStakeoutHandler();
            }
        }

        /// <summary>
        /// Same as the end button, but the camera is told to save, or the stakeout ends at once
        /// with saving.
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
                this.EndStakeoutHandler(true);
            }
        }

        /// <summary>
        /// Ends at once when the target was reached. Otherwise the user must confirm ending at the
        /// incorrect position, and the confirm callback ends the stakeout with the same save
        /// choice.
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
                    BasePopupMethods.AlertConfirm(this, Resource.String.text_positions_incorrect, Resource.String.text_state_continue, () =>
                    {  EndStakeout(save); return true; });
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Restores input mode, cancels the running stakeout and clears the navigation view's
        /// target and current points. A quit returns at that point, with no save and no station
        /// step. Otherwise the last reported position is saved on request, and the station steps
        /// forward by one interval so the next stakeout starts at the next station.
        /// </summary>
        private void EndStakeout(bool save = false, bool isQuit = false)
        {
            this.SetStakeoutTargetVisible(true);
            this.SetStakeoutOperVissible(true);
            this.SetStakeoutDirectionVisible(false);
            this.SetStakeoutEnable(true);
           
            cancelTokenSrc.Cancel();
            stakeoutNavigation.TargetPoint = null;
            stakeoutNavigation.CurrentPoint = null;
            if (isQuit)
                return;

            if (save)
            {
                StakeoutSavePoint(positionReportFragment.LastPoint);
            }
            station.Add();
        }

       
        /// <summary>
        /// Suggests a name made of the geometry name, the station, the time as HHmmss and
        /// "_stakeout", for example L1_120_143005_stakeout. It then opens a dialog to edit the name
        /// and code. On confirm the trimmed values are saved through DoSavePoint, and the dialog
        /// views are disposed in every case.
        /// </summary>
        private void StakeoutSavePoint(PointPoco position)
        {
            try
            {
                string pointName = string.Empty;
                if (param.lineType == LineType.Line)
                {
                    pointName = linePoco.Name;
                }
                else if(param.lineType == LineType.Arc)
                {
                    pointName = arcPoco.Name;
                }
                else if(param.lineType == LineType.Transition)
                {
                    pointName = transitionPoco.Name;
                }
                position.Name = pointName + "_" + station.Station + "_" + DateTime.Now.ToString("HHmmss", CultureInfo.InvariantCulture) + "_stakeout";
                TableLayout tableLayout = (TableLayout)this.LayoutInflater.Inflate(Resource.Layout.Unattended_save_point, null);
                EditText savePtName = tableLayout.FindViewById<EditText>(Resource.Id.dialog_input_name);
                EditText savePtCode = tableLayout.FindViewById<EditText>(Resource.Id.dialog_input_code);
                savePtName.Text = position.Name;
                savePtCode.Text = position.Code;
                BasePopupMethods.AlertCustomView(this, Resource.String.menu_label_savepoint, tableLayout, () =>
                    {
                        try
                        {
                            this.HideKeyboard(tableLayout.WindowToken);
                            position.Name = savePtName.Text.Trim();
                            position.Code = savePtCode.Text.Trim();
                            this.DoSavePoint(position);

                            return true;
                        }
                        catch (Exception ex)
                        {
                            this.Logger().Error(ex.ToString());
                            return true;
                        }
                        finally
                        {
                            BaseDisposeMethods.DisposeView(savePtName);
                            BaseDisposeMethods.DisposeView(savePtCode);
                            BaseDisposeMethods.DisposeView(tableLayout);
                        }
                    }, null, 0, null,true,0,0,true, true,true, true);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Completes and stores the staked point. It re-reads the antenna for its height and
        /// rebuilds the signed north, east and up offsets from the shown values and their direction
        /// flags. It then marks the point as a stakeout, picks its data set and sets the creation
        /// type by whether the instrument is ready. Exceeding the trial point limit or failing to
        /// set up GPS link names stops the save silently; a failed save shows the service's error.
        /// </summary>
        private void DoSavePoint(PointPoco position)
        {
            try
            {
                if (AtomTrialMethods.IsPointNumberExceed(this, jobPoco))
                    return;

                AntennaPoco antennaPoco = PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie);
                position.AntennaHeight = antennaPoco.antenna.AntennaHeight;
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
                position.SourceType = FeatureSourceType.StakeOut;
                position.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(position.SourceType, jobPoco.DataSetList);
                position.PointCreationType = PlateauService.instrumentService.IsReady ? PointCreationType.MeasuredStakedPoint : PointCreationType.StakedPoint;

                position.NumberOfPositionsUsed = 1;

                if (!AtomPositionMethods.ConfigGpsPositionLinkNames(this, position, antennaPoco))
                    return;
                // The point is saved in the job CRS with the default CRS and the coordinate-system
                // flag, and the antenna height offset is passed negated.
                NamePoco returnService = PlateauService.dataService.SavePoint(position, crs, PlateauService.coordSysService.DefaultCrs, AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys), -PlateauService.antennaService.GetAntennaHeightOffset(antennaPoco), true);
                if (!returnService.Status.IsSuccess())
                {
                    BaseValidateMethods.ShowSaveFailResult(this, returnService, Resource.String.text_save_point_fail);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the GNSS survey screen to measure a single point in selection mode.
        /// </summary>
        private void Measure_Click(object sender, EventArgs e)
        {
            AtomNavMethods.StartSurveyGnssActivity(this, new SurveyGnssParam() { surveyType = SurveyGnssType.Point, purpose = SurveyPurpose.Select, typeActivity = this.GetType() });
        }

        /// <summary>
        /// Resets the target display: coordinates cleared, and offset and design elevation set to
        /// 0.000.
        /// </summary>
        private void UpdateStakeoutView()
        {
            this.ClearStakeoutPointInfo();
            this.offset.DistanceText = "0.000";
            this.designElevation.DistanceText = "0.000";
        }

        /// <summary>
        /// Loads the line in the job CRS and shows its name. The station jumps to the start station
        /// and the arrow step becomes the line's interval. Arc and transition loading below follow
        /// the same steps.
        /// </summary>
        private void LoadLine(int id)
        {
            linePoco = PlateauService.dataService.GetLine(id, this.crs, PlateauService.coordSysService.DefaultCrs);
            if (linePoco != null)
            {
                name.Text = linePoco.Name;
                station.Station = linePoco.StartStation;
                station.Inteval = linePoco.Interval;
            }
        }
        private void LoadArc(int id)
        {
            arcPoco = PlateauService.dataService.GetArc(id, this.crs, PlateauService.coordSysService.DefaultCrs);
            if (arcPoco != null)
            {
                name.Text = arcPoco.Name;
                station.Station = arcPoco.StartStation;
                station.Inteval = arcPoco.Interval;
            }
        }

        private void LoadTransition(int id)
        {
            transitionPoco = PlateauService.dataService.GetTransition(id, this.crs, PlateauService.coordSysService.DefaultCrs);
            if (transitionPoco != null)
            {
                name.Text = transitionPoco.Name;
                station.Station = transitionPoco.StartStation;
                station.Inteval = transitionPoco.Interval;
            }
        }

        /// <summary>
        /// Opens the stakeout settings for result. One request code serves every geometry kind, and
        /// the returned guide type is handled in OnActivityResult.
        /// </summary>
        public void ShowStakeoutSettings(object sender, EventArgs e)
        {
            try
            {
                ActivityNavParam navParam = new ActivityNavParam();
                navParam.typeActivity = this.GetType();
                Intent intent = new Intent(this, typeof(StakeoutSettingsActivity));
                intent.SetFlags(ActivityFlags.ClearTop);
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(navParam));
                this.StartActivityForResult(intent, AtomRequestCode.stakeout_line_settings);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the map centred on the last reported position as a new task, without waiting for a
        /// result.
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
                this.StartActivity(intent);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        #endregion

        #region Override Handles
        /// <summary>
        /// Only Ok results are used. Define, list and map results carry a NamePoco whose Id loads
        /// the geometry of the matching kind. A settings result replaces guideType and reorders the
        /// visible rows only while navigating; in input mode the next start applies it through
        /// SetStakeoutDirectionVisible.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.stakeout_line_define || requestCode == AtomRequestCode.stakeout_line_select_from_list || requestCode == AtomRequestCode.stakeout_line_select_from_map)
                {
                    if (resultCode == Result.Ok)
                    {
                        NamePoco namePoco = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        LoadLine(namePoco.Id);
                    }
                }
                else if (requestCode == AtomRequestCode.stakeout_arc_define || requestCode == AtomRequestCode.stakeout_arc_select_from_list || requestCode == AtomRequestCode.stakeout_arc_select_from_map)
                {
                    if (resultCode == Result.Ok)
                    {
                        NamePoco namePoco = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        LoadArc(namePoco.Id);
                    }
                }
                else if (requestCode == AtomRequestCode.stakeout_transition_define || requestCode == AtomRequestCode.stakeout_transition_select_from_list || requestCode == AtomRequestCode.stakeout_transition_select_from_map)
                {
                    if (resultCode == Result.Ok)
                    {
                        NamePoco namePoco = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        LoadTransition(namePoco.Id);
                    }
                }
                else if(requestCode == AtomRequestCode.stakeout_line_settings)
                {
                    if(resultCode == Result.Ok)
                    {
                        guideType = JsonConvert.DeserializeObject<StakeoutGuideType>(data.GetStringExtra(ConstValue.NavBackKey));
             
                        if (stakeoutNavigation.Visibility == ViewStates.Visible)
                        {
                            if (guideType == StakeoutGuideType.LeftRightAndForwardBackward)
                            {
                                forwardBackwardRow.Visibility = ViewStates.Visible;
                                leftRightRow.Visibility = ViewStates.Visible;
                                toNorthRow.Visibility = ViewStates.Gone;
                                toEastRow.Visibility = ViewStates.Gone;
                            }
                            else if (guideType == StakeoutGuideType.DirectionIncrement)
                            {
                                forwardBackwardRow.Visibility = ViewStates.Gone;
                                leftRightRow.Visibility = ViewStates.Gone;
                                toNorthRow.Visibility = ViewStates.Visible;
                                toEastRow.Visibility = ViewStates.Visible;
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
        /// Stores a non-blank tolerance, then the current geometry's id and station for this kind
        /// only when that geometry has a non-blank name, and saves the job. LoadLastSaved reads
        /// these values on the next visit.
        /// </summary>
        public void SaveJob()
        {
            try
            {
                if (jobPoco != null)
                {
                    if (!string.IsNullOrWhiteSpace(this.tolerance.DistanceText))
                    {
                        jobPoco.LastTolerenceStakeout = this.tolerance.DistanceText;
                    }
                    if (param.lineType == LineType.Line && !string.IsNullOrWhiteSpace(this.linePoco.Name))
                    {
                        jobPoco.LastStakeoutLine.Id = this.linePoco.Id;
                        jobPoco.LastStakeoutLine.Station = this.station.Station;
                    }
                    else if(param.lineType == LineType.Arc && !string.IsNullOrWhiteSpace(this.arcPoco.Name))
                    {
                        jobPoco.LastStakeoutArc.Id = this.arcPoco.Id;
                        jobPoco.LastStakeoutArc.Station = this.station.Station;
                    }
                    else if(param.lineType == LineType.Transition && !string.IsNullOrWhiteSpace(this.transitionPoco.Name))
                    {
                        jobPoco.LastStakeoutTransition.Id = this.transitionPoco.Id;
                        jobPoco.LastStakeoutTransition.Station = this.station.Station;
                    }
                    PlateauService.jobService.Save(jobPoco);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// While navigating, Home first closes the camera overlay if shown, or else quits the
        /// stakeout without saving or stepping, and consumes the event. Only outside navigation
        /// does it save the job and fall through to the default handling.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        if ( cameraBubbleLevelingLayout.Visibility == ViewStates.Visible)
                        {
                            this.CameraFragment_OnCancel();
                        }
                        else
                        {
                            this.EndStakeout(false, true);
                        }

                        return true;
                    }
                    this.SaveJob();
                    return base.OnOptionsItemSelected(item);
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Back behaves like Home. Volume down ends a running stakeout without saving, or tries to
        /// start one from input mode. Volume up ends a running stakeout with saving. With the
        /// camera workflow both volume keys are consumed and do nothing.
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
                            this.CameraFragment_OnCancel();
                        }
                        else
                        {
                            this.EndStakeout(false, true);
                        }

                        return true;
                    }
                    this.SaveJob();

                    return base.OnKeyUp(keyCode, e);
                }
                else if (keyCode == Keycode.VolumeDown)
                {
                    if (useCamera)
                        return true;

                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        this.EndStakeoutHandler(false);
                        return true;
                    }

                    this.stakeoutStart_Click(null, null);
                    return true;
                }
                else if (keyCode == Keycode.VolumeUp)
                {
                    if (useCamera)
                        return true;

                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        this.EndStakeoutHandler(true);
                        return true;
                    }
                    return base.OnKeyUp(keyCode, e);
                }
                return base.OnKeyUp(keyCode, e);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Consumes volume-down always, and volume-up while navigating, on key down, so the system
        /// does not change the volume for presses that OnKeyUp uses as commands.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.VolumeDown || (keyCode == Keycode.VolumeUp && stakeoutNavigation.Visibility == ViewStates.Visible))
            {
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
        #endregion
    }
}
