/*
 * Drives total-station stakeout along a horizontal alignment or, when param.isRoad is set, along a
 * road, on one screen that has an input mode and a guidance mode. In input mode each change of
 * station, offset or stakeout type recomputes the design target into the north, east and elevation
 * fields and into the targetPoint field. Starting takes a measurement through PlateauService, and
 * StartStakeout turns the observed point into left/right, forward/back, down/up and angle guidance
 * against targetPoint. Ending returns to input mode, may save the observed point with its
 * residuals, and for alignments steps the station.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Poco;
using App.Services.Roads;
using App.Services.Utils;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Droid.Activities
{
    [Activity(Label = "StakeoutAlignmentOpticalActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.LayoutDirection)]
    public partial class StakeoutAlignmentOpticalActivity : AtomBaseActivity
    {
        /// <summary>
        /// Guidance view whose Visibility also serves as the mode flag: it is Visible only between
        /// StartStakeout and EndStakeout, and the back, home and volume key handlers branch on it.
        /// </summary>
        private StakeoutNavigationOptical stakeoutNavigation = null;
        private TableRow nameRow = null;
        private TextView name = null;
        private ImageButton select = null;
        private ImageButton define = null;
        /// <summary>
        /// Station entry whose Min, Max, Station and Inteval are taken from the loaded road or
        /// alignment; its text changes fire Station_AfterTextChanged, which recomputes the target.
        /// </summary>
        private StationEditText station = null;
        private ImageButton stationLeft = null;
        private ImageButton stationRight = null;
        private TableRow offsetRow = null;
        private TextView offsetText = null;
        /// <summary>
        /// Alignment-only offset, labelled left positive and right negative;
        /// CalcAlignmentTargetPoint negates it before passing it to the road service.
        /// </summary>
        private DistanceEditText offset = null;
        private TableRow stakeoutTypeRow = null;
        private Spinner stakeoutType = null;
        /// <summary>
        /// Built on StakeoutTypeItems in FindViews, so items added to that list through
        /// CollectionViewAdd reach the spinner.
        /// </summary>
        ArrayAdapter<string> stakeoutTypeAdapter = null;
        /// <summary>
        /// Filled in InitFields in the fixed order Revit, left side, right side, none, so spinner
        /// positions 0 to 3 index straight into this list.
        /// </summary>
        List<string> stakeoutTypeItems = new List<string>();
        private TableRow crossSectionOffsetRow = null;
        /// <summary>
        /// Road-only free offset, used only with the none stakeout type; blank, NaN or zero makes
        /// the target the centreline point.
        /// </summary>
        private DistanceEditText crossSectionOffset = null;
        private TableRow designElevationRow = null;
        private DistanceEditText designElevation = null;
        private TableRow northRow = null;
        private DistanceTextView north = null;
        private TableRow eastRow = null;
        private DistanceTextView east = null;
        private TableRow toleranceRow = null;
        /// <summary>
        /// Horizontal acceptance distance. It starts at 0.03 and may be replaced by the job's last
        /// saved value; a distance strictly below it turns the guidance green and lets a stakeout
        /// end without confirmation.
        /// </summary>
        private DistanceEditText tolerance = null;
        private TableRow toCurrentStationRow = null;
        private TableRow toAlignmentOffsetRow = null;
        private StationTextView toAlignmentStation = null;
        private TextView toAlignmentOffsetText = null;
        private DistanceTextView toAlignmentOffset = null;
        private TableRow toTargetOffsetRow = null;
        private TextView toTargetOffsetText = null;
        private DistanceTextView toTargetOffset = null;
        private TableRow haExpectedRow = null;
        private AngleTextView haExpected = null;
        private TableRow haOffsetRow = null;
        private AngleTextView haOffset = null;
        private TableRow leftRightRow = null;
        private TextView leftRightText = null;
        private DistanceTextView leftRight = null;
        private TableRow forwardBackwardRow = null;
        private TextView forwardBackwardText = null;
        private DistanceTextView forwardBackward = null;
        private TableRow downUpRow = null;
        private TextView downUpText = null;
        private DistanceTextView downUp = null;
        private Button start = null;
        private Button end = null;
        private Button endAndSave = null;
        private JobPoco jobPoco = null;
        /// <summary>
        /// Station setup of the active job; supplies the occupied station, backsight data,
        /// instrument height and scale factor used for guidance and saving.
        /// </summary>
        private OpticalStation stationSetup = null;
        /// <summary>
        /// Point from the last completed measurement; set in StartStakeout and read when ending,
        /// saving and opening the map.
        /// </summary>
        private PointPoco observedPoint = null;
        /// <summary>
        /// Design target for the current station. The Calc methods replace it with north and east
        /// only, and StartStakeout fills in its elevation from the design elevation field.
        /// </summary>
        private PointPoco targetPoint = null;
        /// <summary>
        /// Filled by reference from AtomMiscMethods.GetCrs in InitConfig.
        /// </summary>
        private bool isGridCoor = false;
        /// <summary>
        /// Empty instances from InitFields until LoadAlignment or LoadRoad replaces them with the
        /// opened data.
        /// </summary>
        private AlignmentHorizontal alignmentPoco = null;
        private RoadPoco roadPoco = null;
        /// <summary>
        /// Face handed to MeasureWithFace; ChangeFace flips it between left and right.
        /// </summary>
        private FaceType faceType;
        /// <summary>
        /// Passed by reference to MeasureWithFace, so whatever that call stores here is kept from
        /// one measurement to the next.
        /// </summary>
        private PointPoco f1Point = null;
        /// <summary>
        /// Navigation parameter deserialized from the intent in Initialize; isRoad switches road or
        /// alignment behaviour across the whole screen.
        /// </summary>
        private AlignmentStakeoutParam param = null;
        private string selectedStakeoutTypeItem = null;
        /// <summary>
        /// Exposes the spinner list. The adapter keeps the list instance it was built with in
        /// FindViews, so the list should be changed in place rather than replaced.
        /// </summary>
        public List<string> StakeoutTypeItems
        {
            get
            {
                return stakeoutTypeItems;
            }

            set
            {
                stakeoutTypeItems = value;
            }
        }
        /// <summary>
        /// The setter changes the stakeout type only when the spinner accepts the new index. Every
        /// type except Revit needs the road to have both left and right cross sections; without
        /// them the spinner is put back on the current item, an alert is shown and nothing else
        /// changes. On success the cross-section offset row is shown only for the none item, and
        /// the road target is recomputed for the new type.
        /// </summary>
        public string SelectedStakeoutTypeItem
        {
            get
            {
                return selectedStakeoutTypeItem;
            }

            set
            {
                if (!value.Equals(Resources.GetString(Resource.String.Atom_Revit)))
                { 
                    if (roadPoco.alignmentCrossSectionLefts == null || roadPoco.alignmentCrossSectionLefts.Count == 0 || roadPoco.alignmentCrossSectionRights == null || roadPoco.alignmentCrossSectionRights.Count == 0)
                    {
                        // The stored field has not been updated yet, so selecting it again undoes
                        // the user's spinner change.
                        BaseViewMethods.SetSpinnerSelection(stakeoutType, BaseCollectionMethods.GetConstIndex(StakeoutTypeItems, SelectedStakeoutTypeItem));
                        BasePopupMethods.AlertOK(this, Resource.String.Atom_No_Cross_Section);
                        return;
                    }
                }
                if (BaseViewMethods.SetSpinnerSelection(stakeoutType, BaseCollectionMethods.GetConstIndex(StakeoutTypeItems, value)))
                {
                    selectedStakeoutTypeItem = value;
                    if (selectedStakeoutTypeItem.Equals(Resources.GetString(Resource.String.Atom_None)))
                    {
                        crossSectionOffsetRow.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        crossSectionOffsetRow.Visibility = ViewStates.Gone;
                    }

                    // The target depends on the type (centreline, a side width or the free
                    // offset), so north, east and design elevation are refreshed right away.
                    ChangeRoadTargetPointCoordinate();
                }
            }
        }
        /// <summary>
        /// Read in InitConfig and read again when the settings screen returns OK; supplies the
        /// stakeout perspective and the face order.
        /// </summary>
        private OpticalSurveySettings opticalSurveySettings = null;
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.StakeoutAlignmentOptical);
        }
        /// <summary>
        /// Progress dialog shown while a measurement runs; its callback asks the total station to
        /// cancel, and DestroyObjects dismisses it.
        /// </summary>
        ProgressDialogView progressMeasuring = null;
        /// <summary>
        /// Coordinate reference system from AtomMiscMethods.GetCrs, passed to SavePoint when a
        /// stakeout point is saved.
        /// </summary>
        ICrs crs = null;
        protected override void Initialize()
        {
            // The parameter is read first because the action bar below, and later the views and
            // handlers, all branch on param.isRoad.
            param = JsonConvert.DeserializeObject<AlignmentStakeoutParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            #region configActionbar
            if (ActionBar != null)
            {
                string title = string.Empty;
                if (param.isRoad)
                {
                    title = Resources.GetString(Resource.String.Atom_Road_Stakeout);
                    // Road mode gets a third action for cross-section survey and the stakeout
                    // action bar layout; both modes get settings and map.
                    actions = new List<CustomViewAction>
                    {
                        new CustomViewAction(Resource.Mipmap.action_settings_white, ShowStakeoutSettings),
                        new CustomViewAction(Resource.Mipmap.in_area_point, ShowMap),
                        new CustomViewAction(Resource.Mipmap.road_view_relation, ShowCrossSectionSurvey),
                    };
                    actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.ActionbarStakeout, actions);
                }
                else
                {
                    title = Resources.GetString(Resource.String.Atom_Alignment_Stakeout);
                    actions = new List<CustomViewAction>
                    {
                        new CustomViewAction(Resource.Mipmap.action_settings_white, ShowStakeoutSettings),
                        new CustomViewAction(Resource.Mipmap.in_area_point, ShowMap),
                    };
                    actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.ActionbarNormal, actions);
                }

                AtomActionBarMethods.SetTitle(ActionBar, title, PlateauService.jobService.ActiveJob);
            }
            #endregion

            base.Initialize();
        }

        /// <summary>
        /// Reloads jobPoco each time the screen returns, so saving and the trial checks use the
        /// current active job.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            jobPoco = PlateauService.jobService.GetActiveJob();
        }
        /// <summary>
        /// Removes each handler that InitViews attached; every view is null-checked so one that was
        /// never found is skipped.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (select != null)
            {
                select.Click -= Select_Click;
            }
            if (define != null)
            {
                define.Click -= define_Click;
            }
            if (stationLeft != null)
            {
                stationLeft.Click -= stakeoutLineStationLeft_Click;
            }
            if (stationRight != null)
            {
                stationRight.Click -= stakeoutLineStationRight_Click;
            }
            if (station != null)
            {
                station.AfterTextChanged -= Station_AfterTextChanged;
            }
            if (offset != null)
            {
                offset.AfterTextChanged -= Offset_AfterTextChanged;
            }
            if (crossSectionOffset != null)
            {
                crossSectionOffset.AfterTextChanged -= CrossSectionOffset_AfterTextChanged;
            }
            if (stakeoutType != null)
            {
                stakeoutType.ItemSelected -= StakeoutType_ItemSelected;
            }
            if (start != null)
            {
                start.Click -= stakeoutStart_Click;
            }
            if (end != null)
            {
                end.Click -= stakeoutEnd_Click;
            }
            if (endAndSave != null)
            {
                endAndSave.Click -= stakeoutEndAndSave_Click;
            }
        }

        /// <summary>
        /// Releases the spinner adapter and dismisses the progress dialog if it was created.
        /// </summary>
        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(stakeoutTypeAdapter);
            if (progressMeasuring != null)
            {
                progressMeasuring.Dismiss();
            }
        }
        /// <summary>
        /// Binds every view and sets the starting layout: input rows and the start button shown,
        /// all guidance rows, both end buttons and the navigation view hidden.
        /// </summary>
        protected override void FindViews()
        {
            #region FindViews
            stakeoutNavigation= BaseViewMethods.FindViewById<StakeoutNavigationOptical>(viewList, this, Resource.Id.StakeoutNavigation_StakeoutNavigationOptical);
            nameRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.Name_Row_StakeoutAlignmentOptical);
            name = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.Name_StakeoutAlignmentOptical);
            station = BaseViewMethods.FindViewById<StationEditText>(viewList, this, Resource.Id.Station_StakeoutAlignmentOptical);
            stationLeft = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.StationLeft_StakeoutAlignmentOptical);
            stationRight = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.StationRight_StakeoutAlignmentOptical);
            offsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.Offset_Row_StakeoutAlignmentOptical);
            offset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.Offset_StakeoutAlignmentOptical);
            offsetText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.Offset_Text_StakeoutAlignmentOptical);
            // The label carries the left positive, right negative note, which is the sign
            // convention CalcAlignmentTargetPoint reverses.
            offsetText.Text = GetString(Resource.String.Atom_Offset) + "(" + GetString(Resource.String.Atom_Left_Positive_Right_Negative) + ")";
            stakeoutTypeRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.StakeoutType_Row_StakeoutAlignmentOptical);
            stakeoutType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.StakeoutType_StakeoutAlignmentOptical);
            // The adapter wraps StakeoutTypeItems itself, so InitFields fills the spinner by
            // adding to this same list.
            stakeoutTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerText, StakeoutTypeItems);
            stakeoutTypeAdapter.SetDropDownViewResource(Resource.Layout.SpinnerStyle);
            stakeoutType.Adapter = stakeoutTypeAdapter;
            crossSectionOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.CrossSectionOffset_Row_StakeoutAlignmentOptical);
            crossSectionOffset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.CrossSectionOffset_StakeoutAlignmentOptical);
            designElevationRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.DesignElevation_Row_StakeoutAlignmentOptical);
            designElevation = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.DesignElevation_StakeoutAlignmentOptical);
            select = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.Select_StakeoutAlignmentOptical);
            define = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.Define_StakeoutAlignmentOptical);
            northRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.North_Row_StakeoutAlignmentOptical);
            north = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.North_StakeoutAlignmentOptical);
            eastRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.East_Row_StakeoutAlignmentOptical);
            east = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.East_StakeoutAlignmentOptical);
            toleranceRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.Tolerance_Row_StakeoutAlignmentOptical);
            tolerance = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.Tolerance_StakeoutAlignmentOptical);
            // Default tolerance; LoadLastSaved overwrites it when the job has a saved value.
            tolerance.DistanceText = "0.03";
            // The north and east rows are handed with their shared parent to
            // AtomViewMethods.SwapNorthEast, which decides their order.
            AtomViewMethods.SwapNorthEast((ViewGroup)north.Parent.Parent, (View)north.Parent, (View)east.Parent);
            toCurrentStationRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.ToCurrentStation_Row_StakeoutAlignmentOptical);
            toAlignmentStation = BaseViewMethods.FindViewById<StationTextView>(viewList, this, Resource.Id.ToCurrentStation_StakeoutAlignmentOptical);
            toAlignmentOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.ToAlignmentOffset_Row_StakeoutAlignmentOptical);
            toAlignmentOffsetText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.ToAlignmentOffset_Text_StakeoutAlignmentOptical);
            toAlignmentOffset = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.ToAlignmentOffset_StakeoutAlignmentOptical);
            toTargetOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.ToTargetOffset_Row_StakeoutAlignmentOptical);
            toTargetOffsetText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.ToTargetOffset_Text_StakeoutAlignmentOptical);
            toTargetOffset = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.ToTargetOffset_StakeoutAlignmentOptical);
            haExpectedRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.HaExpected_Row_StakeoutAlignmentOptical);
            haExpected = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.HaExpected_StakeoutAlignmentOptical);
            haOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.HaOffset_Row_StakeoutAlignmentOptical);
            haOffset = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.HaOffset_StakeoutAlignmentOptical);
            leftRightRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.LeftRight_Row_StakeoutAlignmentOptical);
            leftRightText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.LeftRight_Text_StakeoutAlignmentOptical);
            leftRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.LeftRight_StakeoutAlignmentOptical);
            forwardBackwardRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.ForwardBackward_Row_StakeoutAlignmentOptical);
            forwardBackwardText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.ForwardBackward_Text_StakeoutAlignmentOptical);
            forwardBackward = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.ForwardBackward_StakeoutAlignmentOptical);
            downUpRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.DownUp_Row_StakeoutAlignmentOptical);
            downUpText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.DownUp_Text_StakeoutAlignmentOptical);
            downUp = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.DownUp_StakeoutAlignmentOptical);
            start = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.Start_StakeoutAlignmentOptical);
            end = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.End_StakeoutAlignmentOptical);
            endAndSave = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.EndAndSave_StakeoutAlignmentOptical);
            #endregion
            haExpectedRow.Visibility = ViewStates.Gone;
            haOffsetRow.Visibility = ViewStates.Gone;
            leftRightRow.Visibility = ViewStates.Gone;
            forwardBackwardRow.Visibility = ViewStates.Gone;
            downUpRow.Visibility = ViewStates.Gone;
            stakeoutNavigation.Visibility = ViewStates.Gone;
            toCurrentStationRow.Visibility = ViewStates.Gone;
            toAlignmentOffsetRow.Visibility = ViewStates.Gone;
            toTargetOffsetRow.Visibility = ViewStates.Gone;
            start.Visibility = ViewStates.Visible;
            end.Visibility = ViewStates.Gone;
            endAndSave.Visibility = ViewStates.Gone;
            // Roads place the target across the road by stakeout type and cross-section offset
            // instead of the signed alignment offset.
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
        /// <summary>
        /// Builds the progress dialog and fills the stakeout type spinner, then creates empty road
        /// and alignment objects.
        /// </summary>
        protected override void InitFields()
        {
            // The cancel continuation runs on the UI synchronization context so the toast is
            // raised on the UI thread, and only after a cancel that completed and reported
            // success.
            progressMeasuring = new ProgressDialogView(this, Resource.String.Atom_Updating_Target, true, false, (o, e) =>
            {
                PlateauService.totalStationService.CancelMeasureAsync().ContinueWith(x =>
                {
                    if (x.IsCompleted && x.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && x.Result.IsSuccess())
                    {
                        this.ToastShow(Resource.String.Atom_Measure_Cancelled);
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            });

            #region initSpinner
            // Clearing first keeps a repeated call from duplicating the four items; the add order
            // fixes positions 0 to 3.
            BaseCollectionMethods.CollectionViewClear(StakeoutTypeItems, stakeoutTypeAdapter);
            BaseCollectionMethods.CollectionViewAdd(StakeoutTypeItems, stakeoutTypeAdapter, Resources.GetString(Resource.String.Atom_Revit));
            BaseCollectionMethods.CollectionViewAdd(StakeoutTypeItems, stakeoutTypeAdapter, Resources.GetString(Resource.String.Atom_Left_Side));
            BaseCollectionMethods.CollectionViewAdd(StakeoutTypeItems, stakeoutTypeAdapter, Resources.GetString(Resource.String.Atom_Right_Side));
            BaseCollectionMethods.CollectionViewAdd(StakeoutTypeItems, stakeoutTypeAdapter, Resources.GetString(Resource.String.Atom_None));
            // The first selection is Revit, which skips the cross-section check in the setter;
            // roadPoco is assigned only below, and any other item would read its cross sections
            // while it is still null.
            SelectedStakeoutTypeItem = Resources.GetString(Resource.String.Atom_Revit);
            #endregion
            // Placeholders so the Calc methods and the trial checks have objects to read before a
            // real road or alignment is loaded.
            alignmentPoco = new AlignmentHorizontal();
            roadPoco = new RoadPoco();
        }

        /// <summary>
        /// Colours the three guidance distances together; StartStakeout chooses green inside
        /// tolerance and black otherwise.
        /// </summary>
        private void SetStakeoutDirectionColor(Android.Graphics.Color color)
        {
            leftRight.SetTextColor(color);
            forwardBackward.SetTextColor(color);
            downUp.SetTextColor(color);
        }
        /// <summary>
        /// Loads survey settings, then the active job's station setup and coordinate system, and
        /// resets the point fields. Without an active job it only alerts, leaving stationSetup and
        /// crs null. Any exception is logged, not shown.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();
                // IsStationPerspective is true only when the settings choose the station
                // perspective.
                stakeoutNavigation.IsStationPerspective = opticalSurveySettings.StakeoutPerspective == OpticalStakeoutPerspective.Station;
                jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                    stationSetup = PlateauService.jobService.GetStationSetup(jobPoco);
                    crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor, true, null, stakeoutNavigation);
                    // Runs only with a job, so the zero defaults are written after the coordinate
                    // system is known.
                    UpdateStakeoutView();
                }
                else
                {
                    BasePopupMethods.AlertOK(this, Resource.String.Atom_You_Have_Not_Activate_A_Job);
                }

            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }
        /// <summary>
        /// Restores the last road or alignment, its station and the tolerance that SaveJob stored
        /// on the job. The station is set after LoadRoad or LoadAlignment because those reset it to
        /// the start station.
        /// </summary>
        private void LoadLastSaved()
        {
            if (jobPoco == null)
            {
                return;
            }
            if (param.isRoad)
            {
                if (jobPoco.LastStakeoutRoad.NamePoco != null)
                {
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
            // A blank stored tolerance keeps the 0.03 default from FindViews.
            if (!string.IsNullOrWhiteSpace(jobPoco.LastTolerenceStakeout))
            {
                tolerance.DistanceText = jobPoco.LastTolerenceStakeout;
            }
        }
        /// <summary>
        /// Shows or hides the target rows; the station, offset and type fields stay visible and are
        /// locked by SetStakeoutEnable instead.
        /// </summary>
        private void SetStakeoutTargetVisible(bool visible)
        {
            nameRow.Visibility = BaseViewMethods.GetVisblility(visible);
            stationLeft.Visibility = BaseViewMethods.GetVisblility(visible);
            stationRight.Visibility = BaseViewMethods.GetVisblility(visible);
            designElevationRow.Visibility = BaseViewMethods.GetVisblility(visible);
            northRow.Visibility = BaseViewMethods.GetVisblility(visible);
            eastRow.Visibility = BaseViewMethods.GetVisblility(visible);
            toleranceRow.Visibility = BaseViewMethods.GetVisblility(visible);
        }
        /// <summary>
        /// true restores the input-mode buttons and false the guidance ones. The start button never
        /// hides: in guidance its label becomes replay, so pressing it measures again, while end
        /// and end-and-save appear beside it.
        /// </summary>
        private void SetStakeoutOperVissible(bool visible)
        {
            if (visible)
            {
                start.Text = Resources.GetString(Resource.String.Atom_Lay_Out_Pt);
            }
            else
            {
                start.Text = Resources.GetString(Resource.String.Atom_Replay);
            }
            end.Visibility = BaseViewMethods.GetVisblility(!visible);
            endAndSave.Visibility = BaseViewMethods.GetVisblility(!visible);
        }
        /// <summary>
        /// Shows or hides every guidance row and the navigation view. In road mode the
        /// cross-section offset row follows visible, except that leaving guidance with the none
        /// type shows it again: none with false gives Visible, left side with false gives Gone, and
        /// any type with true gives Visible.
        /// </summary>
        private void SetStakeoutDirectionVisible(bool visible)
        {
            haExpectedRow.Visibility = BaseViewMethods.GetVisblility(visible);
            haOffsetRow.Visibility = BaseViewMethods.GetVisblility(visible);
            forwardBackwardRow.Visibility = BaseViewMethods.GetVisblility(visible);
            leftRightRow.Visibility = BaseViewMethods.GetVisblility(visible);
            downUpRow.Visibility = BaseViewMethods.GetVisblility(visible);
            toCurrentStationRow.Visibility = BaseViewMethods.GetVisblility(visible);
            toAlignmentOffsetRow.Visibility = BaseViewMethods.GetVisblility(visible);
            toTargetOffsetRow.Visibility = BaseViewMethods.GetVisblility(visible);
            stakeoutNavigation.Visibility = BaseViewMethods.GetVisblility(visible);
            if (param.isRoad)
            {
                if (SelectedStakeoutTypeItem == Resources.GetString(Resource.String.Atom_None) && !visible)
                {
                    crossSectionOffsetRow.Visibility = BaseViewMethods.GetVisblility(!visible);
                }
                else
                {
                    crossSectionOffsetRow.Visibility = BaseViewMethods.GetVisblility(visible);
                }
            }
        }
        /// <summary>
        /// Locks or unlocks every input that decides the target, swapping background and padding to
        /// match, so the target cannot be edited while guidance is shown.
        /// </summary>
        private void SetStakeoutEnable(bool enable)
        {
            station.Enabled = enable;
            offset.Enabled = enable;
            stakeoutType.Enabled = enable;
            crossSectionOffset.Enabled = enable;
            AtomViewMethods.SwitchViewPaddingAndBackground(station, enable, Resource.Mipmap.edittext_normal, Resource.Mipmap.atominput_holo_light, 0, 0, 10, 0);
            AtomViewMethods.SwitchViewPaddingAndBackground(offset, enable, Resource.Mipmap.edittext_normal, Resource.Mipmap.atominput_holo_light, 0, 0, 10, 0);
            AtomViewMethods.SwitchViewPaddingAndBackground(stakeoutType, enable, Resource.Mipmap.spinner_normal, Resource.Mipmap.atominput_holo_light, 0, 0, 10, 0);
            AtomViewMethods.SwitchViewPaddingAndBackground(crossSectionOffset, enable, Resource.Mipmap.edittext_normal, Resource.Mipmap.atominput_holo_light, 0, 0, 10, 0);
        }
        /// <summary>
        /// Attaches the handlers that DestroyEvents removes, then restores the last stakeout;
        /// LoadLastSaved runs last so any text change it causes reaches the handlers already
        /// attached.
        /// </summary>
        protected override void InitViews()
        {
            select.Click += Select_Click;
            define.Click += define_Click;

            stationLeft.Click += stakeoutLineStationLeft_Click;
            stationRight.Click += stakeoutLineStationRight_Click;
            station.AfterTextChanged += Station_AfterTextChanged;
            offset.AfterTextChanged += Offset_AfterTextChanged;
            crossSectionOffset.AfterTextChanged += CrossSectionOffset_AfterTextChanged;

            stakeoutType.ItemSelected += StakeoutType_ItemSelected;

            start.Click += stakeoutStart_Click;
            end.Click += stakeoutEnd_Click;
            endAndSave.Click += stakeoutEndAndSave_Click;

            LoadLastSaved();
        }

        /// <summary>
        /// Opens the road or alignment list in select mode; the choice comes back through
        /// OnActivityResult under the matching request code.
        /// </summary>
        private void Select_Click(object sender, System.EventArgs e)
        {
            if (param.isRoad)
            {
                AtomNavMethods.StartDataRoadsActivity(this, new ViewRoadsParam
                {
                    typeActivity = GetType(),
                    viewRoadsType = ViewRoadsType.ViewAndSelect
                }, AtomRequestCode.stakeout_road_optical_select);
            }
            else
            {
                AtomNavMethods.StartDataAlignmentsActivity(this, new ViewAlignmentsParam
                {
                    typeActivity = GetType(),
                    viewAlignmentsType = ViewAlignmentsType.ViewAndSelect,
                    jobPoco = jobPoco
                }, AtomRequestCode.stakeout_alignment_optical_select);
                   
            }
        }
        /// <summary>
        /// Right steps the station up and left steps it down through the edit text's own Add and
        /// Sub; the resulting text change recomputes the target.
        /// </summary>
        private void stakeoutLineStationRight_Click(object sender, System.EventArgs e)
        {
            station.Add();
        }
        private void stakeoutLineStationLeft_Click(object sender, System.EventArgs e)
        {
            station.Sub();
        }

        /// <summary>
        /// All three input handlers lead to ChangeTargePointCoordinate, so any edit refreshes
        /// north, east and design elevation at once.
        /// </summary>
        private void Station_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            ChangeTargePointCoordinate();
        }

        private void Offset_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            ChangeTargePointCoordinate();
        }

        private void CrossSectionOffset_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            ChangeTargePointCoordinate();
        }
        private void ChangeTargePointCoordinate()
        {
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
        /// Writes the road target into the form with invariant culture so the decimal separator is
        /// always a point; a null result leaves the previous values in place, and exceptions are
        /// logged.
        /// </summary>
        private void ChangeRoadTargetPointCoordinate()
        {
            try
            {
                PointPoco currentTargetPoint = CalcRoadTargetPoint();
                if (currentTargetPoint == null)
                {
                    return;
                }
                north.DistanceText = currentTargetPoint.North.ToString(CultureInfo.InvariantCulture);
                east.DistanceText = currentTargetPoint.East.ToString(CultureInfo.InvariantCulture);
                designElevation.DistanceText = currentTargetPoint.Elevation.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }
        /// <summary>
        /// Alignment counterpart of the road version; a null target leaves the fields as they were.
        /// </summary>
        private void ChangeAlignmentTargetPointCoordinate()
        {
            PointPoco currentTargetPoint = CalcAlignmentTargetPoint();
            if (currentTargetPoint == null)
            {
                return;
            }
            north.DistanceText = currentTargetPoint.North.ToString(CultureInfo.InvariantCulture);
            east.DistanceText = currentTargetPoint.East.ToString(CultureInfo.InvariantCulture);
            designElevation.DistanceText = currentTargetPoint.Elevation.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Computes the road design point at the station. CalcRoadStationCentralPillar returns
        /// centreline north, east, elevation and azimuth, and for the Revit type that point is the
        /// target. Left side uses minus the left road width, right side plus the right width, and
        /// none the typed offset; CalcRoadOffsetPillar then moves the point sideways. A 7.5 wide
        /// left side gives radius -7.5, a 7.5 wide right side +7.5. Sets targetPoint as a side
        /// effect.
        /// </summary>
        private PointPoco CalcRoadTargetPoint()
        {
            if (roadPoco == null)
            {
                return null;
            }
            double[] NEE = { double.NaN, double.NaN, double.NaN };
            double radius = 0.0;
            PointPoco curPoint = new PointPoco();
            double[] stationData = PlateauService.roadService.CalcRoadStationCentralPillar(roadPoco, station.Station);
            // A null station result returns before targetPoint is touched, so the previous target
            // stays.
            if (stationData == null)
            {
                return null;
            }
            curPoint.North = stationData[0];
            curPoint.East = stationData[1];
            curPoint.Elevation = stationData[2];
            curPoint.Azimuth = stationData[3];

            if (SelectedStakeoutTypeItem != Resources.GetString(Resource.String.Atom_Revit))
            {
                // A NaN centreline elevation is passed on to the offset calculation as isSurface
                // false.
                bool isSurface = !double.IsNaN(stationData[2]);
                if (SelectedStakeoutTypeItem.Equals(Resources.GetString(Resource.String.Atom_Left_Side)))
                {
                    radius = - PlateauService.roadService.GetRoadWidth(roadPoco, true);
                }
                else if (SelectedStakeoutTypeItem.Equals(Resources.GetString(Resource.String.Atom_Right_Side)))
                {
                    radius = PlateauService.roadService.GetRoadWidth(roadPoco, false);
                }
                else if (SelectedStakeoutTypeItem.Equals(Resources.GetString(Resource.String.Atom_None)))
                {
                    radius = ValueParseMethods.DoubleParse(crossSectionOffset.DistanceText);
                    // A blank, unparsable or zero offset stakes the centreline point itself, with
                    // no offset calculation.
                    if (double.IsNaN(radius) || Math.Abs(radius) < double.Epsilon)
                    {
                        targetPoint = new PointPoco { North = curPoint.North, East = curPoint.East };
                        return curPoint;
                    }
                }
                NEE = PlateauService.roadService.CalcRoadOffsetPillar(roadPoco, curPoint, radius, isSurface);
                curPoint.North = NEE[0];
                curPoint.East = NEE[1];
                curPoint.Elevation = NEE[2];
            }
            // Only north and east are copied; the elevation used for guidance comes later from the
            // design elevation field.
            targetPoint = new PointPoco { North = curPoint.North, East = curPoint.East };
            return curPoint;
        }/// <summary>
         /// 计算目标点路线
         /// </summary>
        private PointPoco CalcAlignmentTargetPoint()
        {
            if (alignmentPoco == null)
            {
                return null;
            }
            double[] NEE = { double.NaN, double.NaN, double.NaN };
            double radius = 0.0;
            PointPoco curPoint = new PointPoco();
            // stationData holds north, east, elevation and azimuth at the station; null leaves the
            // form and targetPoint untouched.
            double[] stationData = PlateauService.roadService.CalcAlignmentStationCentralPillar(alignmentPoco, station.Station);
            if (stationData == null)
            {
                return null;
            }
            curPoint.North = stationData[0];
            curPoint.East = stationData[1];
            curPoint.Elevation = stationData[2];
            curPoint.Azimuth = stationData[3];
            // A blank or NaN offset keeps the centreline point. The typed value is negated because
            // the field is left positive: typing 2.0 for two metres left passes -2.0, the sign the
            // road path uses for its left side. Only north and east move; the elevation stays the
            // centreline value.
            if (!offset.DistanceText.IsNullWhiteSpaceOrNaN())
            {
                radius = ValueParseMethods.DoubleParse(offset.DistanceText);
                NEE = PlateauService.roadService.CalcAlignmentOffsetPillar(curPoint, -radius);
                curPoint.North = NEE[0];
                curPoint.East = NEE[1];
            }
            targetPoint = new PointPoco { North = curPoint.North, East = curPoint.East };
            return curPoint;
        }
        /// <summary>
        /// Road mode opens the road editor. Alignment mode first asks how to define it, the first
        /// choice mapping to the Weight method and the second to Fixed. Both return through
        /// OnActivityResult under the define request code.
        /// </summary>
        private void define_Click(object sender, System.EventArgs e)
        {
            if (param.isRoad)
            {
                Android.Content.Intent intent = new Android.Content.Intent(this, typeof(RoadActivity));
                intent.SetFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.SingleTop);
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ActivityNavParam { typeActivity = GetType() }));
                StartActivityForResult(intent, AtomRequestCode.stakeout_road_optical_define);
            }
            else
            {
                BasePopupMethods.AlertSelect(this, new List<string>() { Resources.GetString(Resource.String.Atom_Dimension),
            Resources.GetString(Resource.String.Atom_Parameter)},
                new List<System.Action>() { ()=> {
                    Android.Content.Intent intent = new Android.Content.Intent(this, typeof(AlignmentHorizontalActivity));
                    intent.SetFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.SingleTop);
                    intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new AlignmentDefineParam {
                        method = App.Services.Roads.AlignmentHorizontalDefineMethod.Weight,
                        type = OperationType.New,
                        typeActivity = GetType()
                    }));
                    StartActivityForResult(intent, AtomRequestCode.stakeout_alignment_optical_define);} ,
                        ()=> {Android.Content.Intent intent = new Android.Content.Intent(this, typeof(AlignmentHorizontalActivity));
                    intent.SetFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.SingleTop);
                    intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new AlignmentDefineParam
                    {
                        method = App.Services.Roads.AlignmentHorizontalDefineMethod.Fixed,
                        type = OperationType.New,
                        typeActivity = GetType()
                    }));
                    StartActivityForResult(intent, AtomRequestCode.stakeout_alignment_optical_define);}
            });
            }
        }
        /// <summary>
        /// Blanks north and east, so the start checks refuse to stake until a target has been
        /// computed.
        /// </summary>
        private void ClearStakeoutPointInfo()
        {
            north.DistanceText = string.Empty;
            east.DistanceText = string.Empty;
        }
        /// <summary>
        /// Reacts only when the spinner's Tag is null or differs from the picked position, then
        /// routes the choice through the SelectedStakeoutTypeItem setter and its cross-section
        /// check. Errors are logged.
        /// </summary>
        private void StakeoutType_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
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
        /// 开始放样
        /// </summary>
        private void stakeoutStart_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.HideKeyboard();
                // The trial limit is checked first on the number of intervals from the start
                // station: start 0, station 250 and interval 20 give 12.5.
                if (param.isRoad)
                {
                    if (AtomTrialMethods.IsStakeoutStationExceed(this, jobPoco, Math.Abs(station.Station - roadPoco.StartStation) / roadPoco.Interval))
                        return;
                }
                else
                {
                    if (AtomTrialMethods.IsStakeoutStationExceed(this, jobPoco, Math.Abs(station.Station - alignmentPoco.StartStation) / alignmentPoco.Interval))
                        return;
                }
                // The remaining checks run in this order, each alerting and stopping at the first
                // failure: station, offset (alignments only), computed coordinates and elevation,
                // then tolerance.
                if (double.IsNaN(station.Station))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.Atom_Please_Input_Station);
                    return;
                }
                if (!param.isRoad && offset.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    BasePopupMethods.AlertOK(this, Resource.String.Atom_Please_Input_Offset);
                    return;
                }
                if (north.DistanceText.IsNullWhiteSpaceOrNaN() || east.DistanceText.IsNullWhiteSpaceOrNaN() || designElevation.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    BasePopupMethods.AlertOK(this, Resource.String.Atom_Please_Confirm_North_East_EleVation);
                    return;
                }
                if (tolerance.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    BasePopupMethods.AlertOK(this, Resource.String.Atom_Please_Input_Range_Error);
                    return;
                }
                Measure();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        /// <summary>
        /// Starts a distance measurement. The dialog is shown after the continuation is attached,
        /// and the continuation dismisses it on the UI context. A completed non-null result goes to
        /// MeasureSuccess; a fault, a cancellation or a null result shows the failure alert. The
        /// method is also passed to MeasureWithFace as a callback.
        /// </summary>
        private void Measure()
        {
            PlateauService.totalStationService.MeasureAsync(new OpticalMeasureParam { MeasurementType = MeasurementType.Distance }).ContinueWith(x=> 
            {
                progressMeasuring.Dismiss();
                if (x.IsCompleted && x.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                {
                    if (x.Result!=null)
                        MeasureSuccess(x.Result);
                    else
                        BasePopupMethods.AlertOK(this, Resource.String.Atom_Measurement_Failed);
                }
                else
                    BasePopupMethods.AlertOK(this, Resource.String.Atom_Measurement_Failed); 
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            progressMeasuring.Show();
        }

        /// <summary>
        /// Reads the current prism constant and target height, and passes the raw measurement to
        /// MeasureWithFace with the face order, the face state, and Measure, StartStakeout and
        /// ChangeFace as callbacks, plus f1Point by reference.
        /// </summary>
        private void MeasureSuccess(PointPoco position)
        {
            OpticalTarget opticalTarget = PlateauService.targetService.GetTarget();
            AtomPositionMethods.MeasureWithFace(this, position, MeasurementType.Distance, Measure, StartStakeout, opticalSurveySettings.FaceOrder,
                faceType, ChangeFace, ref f1Point, opticalTarget.PrismConstant, opticalTarget.TargetHight, stationSetup);
        }

        /// <summary>
        /// Shows the guidance for a measured point, as the point and line optical screens do: where
        /// it lies on the road or alignment (station and offset), how far that is from the target
        /// station, and left/right, forward/back and down/up to the target seen from the station.
        /// </summary>
        private void StartStakeout(PointPoco position)
        {
            // Switches to guidance mode: target rows hidden, replay and end buttons shown,
            // guidance rows shown, inputs locked.
            SetStakeoutTargetVisible(false);
            SetStakeoutOperVissible(false);
            SetStakeoutDirectionVisible(true);
            SetStakeoutEnable(false);

            observedPoint = position;
            // The design elevation is taken from the field, so a height typed by the crew counts.
            targetPoint.Elevation = ValueParseMethods.DoubleParse(designElevation.DistanceText);
            // The navigation view gets the observed, target and station points before
            // SetNavigation is called.
            stakeoutNavigation.CurrentPoint = observedPoint;
            stakeoutNavigation.TargetPoint = targetPoint;
            stakeoutNavigation.StationPoint = stationSetup.station;
            stakeoutNavigation.SetNavigation();

            // Where the observed point lies on the road or alignment; a negative offset is
            // labelled as to the left, a positive one as to the right.
            double currentStation, currentOffset;
            if (param.isRoad)
            {
                double[] stationOffset;
                PlateauService.roadService.GetStationAndOffsetByPoint(roadPoco, new double[] { observedPoint.North, observedPoint.East }, out stationOffset);
                currentStation = stationOffset[0];
                currentOffset = stationOffset[1];
            }
            else
            {
                PlateauService.stakeoutService.GetAlignmentRealtimeStationAndOffset(alignmentPoco, observedPoint,
                    PlateauService.roadService.CalcAlignmentStationCentralPillar, out currentStation, out currentOffset);
            }
            toAlignmentStation.Station = currentStation;
            toAlignmentOffsetText.SetText(currentOffset < 0 ? Resource.String.body_offset_to_left : Resource.String.body_offset_to_right);
            toAlignmentOffset.DistanceText = Math.Abs(currentOffset).ToString(CultureInfo.InvariantCulture);
            // Positive means the observed point is past the target station toward the end:
            // measured at 118.4 for target 120 gives -1.6, shown as 1.6 toward the start.
            var toTarget = currentStation - station.Station;
            toTargetOffsetText.SetText(toTarget < 0 ? Resource.String.body_offset_to_start : Resource.String.body_offset_to_end);
            toTargetOffset.DistanceText = Math.Abs(toTarget).ToString(CultureInfo.InvariantCulture);

            // Left/right is taken across the sight line from the station to the measured point,
            // forward/back along it.
            var sightLine = new LinePoco { StartPosition = stationSetup.station, EndPosition = observedPoint };
            // beyond is read back as east then north, the same order the observed point is passed
            // in.
            var beyond = PlateauService.cogoService.CalcLineCustomizedOffset(new double[] { observedPoint.East, observedPoint.North },
                (Brimeto.Ems.Units.Degree)PlateauService.cogoService.CalcAzimuthByTwoPoints(sightLine.StartPosition, sightLine.EndPosition), 100);
            var acrossLine = new LinePoco { StartPosition = observedPoint, EndPosition = new PointPoco { East = beyond[0], North = beyond[1] } };

            // A positive signed distance of the target from the sight line reads as stake to the
            // right, otherwise to the left; the navigation view gets only the magnitude.
            var lrOffset = PlateauService.stakeoutService.GetShortestDistanceToLine(sightLine, targetPoint);
            leftRightText.SetText(lrOffset > 0 ? Resource.String.body_stake_to_right : Resource.String.body_stake_to_left);
            leftRight.DistanceText = Math.Abs(lrOffset).ToString(CultureInfo.InvariantCulture);
            stakeoutNavigation.LeftRight = Math.Abs(lrOffset);

            // Signed distance of the target from acrossLine: positive reads as front, otherwise
            // back; again only the magnitude goes to the navigation view.
            var fbOffset = PlateauService.stakeoutService.GetShortestDistanceToLine(acrossLine, targetPoint);
            forwardBackwardText.SetText(fbOffset > 0 ? Resource.String.body_offset_to_front : Resource.String.body_offset_to_back);
            forwardBackward.DistanceText = Math.Abs(fbOffset).ToString(CultureInfo.InvariantCulture);
            stakeoutNavigation.ForwardBackward = Math.Abs(fbOffset);

            // Observed minus design: observed 12.35 and design 12.20 give 0.15, shown as down; an
            // observed point lower than design shows up.
            var udOffset = observedPoint.Elevation - targetPoint.Elevation;
            downUpText.SetText(udOffset > 0 ? Resource.String.body_offset_to_down : Resource.String.body_offset_to_up);
            downUp.DistanceText = Math.Abs(udOffset).ToString(CultureInfo.InvariantCulture);

            // Expected horizontal reading toward the target, from the station-to-target azimuth,
            // the backsight azimuth and the backsight's measured HA.
            var ha = PlateauService.opticalAlgorithService.CalcForesightHAByBacksight(PlateauService.cogoService.CalcAzimuthByTwoPoints(stationSetup.station, targetPoint),
                stationSetup.BacksightAzimuth, stationSetup.Backsight.BacksightPointMeasured.HA);
            haExpected.AngleText = ha.ToString(CultureInfo.InvariantCulture);
            // The angle offset passes expected minus observed HA plus 180 to TransAngle with 360
            // and 180.
            haOffset.AngleText = BaseUnitMethods.TransAngle(ha - observedPoint.HA + 180, 360, 180).ToString(CultureInfo.InvariantCulture);

            // Within tolerance (horizontal distance only) the guidance turns green.
            if (Math.Abs(PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints(targetPoint, observedPoint)) < ValueParseMethods.DoubleParse(tolerance.DistanceText))
            {
                SetStakeoutDirectionColor(Color.Rgb(102, 153, 0));
            }
            else
            {
                SetStakeoutDirectionColor(Color.Black);
            }
        }

        /// <summary>
        /// Flips the face; any value other than FaceLeft becomes FaceLeft.
        /// </summary>
        private void ChangeFace()
        {
            if (faceType == FaceType.FaceLeft)
            {
                faceType = FaceType.FaceRight;
            }
            else
            {
                faceType = FaceType.FaceLeft;
            }
        }

        private void stakeoutEnd_Click(object sender, System.EventArgs e)
        {
            EndStakeoutHandler();
        }
        private void stakeoutEndAndSave_Click(object sender, System.EventArgs e)
        {
            EndStakeoutHandler(true);
        }

        /// <summary>
        /// Ends at once when the measured point lies strictly within tolerance horizontally, e.g.
        /// 0.02 against 0.03; at or beyond it, e.g. 0.03 or 0.05, the out-of-range message must be
        /// confirmed first. save is passed on to EndStakeout either way, and exceptions are logged.
        /// </summary>
        private void EndStakeoutHandler(bool save = false)
        {
            try
            {
                if (Math.Abs(PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints(targetPoint, observedPoint)) < ValueParseMethods.DoubleParse(tolerance.DistanceText))
                {
                    EndStakeout(save);
                }
                else
                {
                    BasePopupMethods.AlertConfirm(this, Resource.String.Atom_Confirm, Resource.String.Atom_Out_Of_Range, () =>
                    {
                        EndStakeout(save);
                        return true;
                    });
                }
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// Returns the screen to input mode and detaches both points from the navigation view.
        /// isQuit, set by back and home, stops there without saving or moving the station.
        /// </summary>
        private void EndStakeout(bool save = false, bool isQuit = false)
        {
            SetStakeoutTargetVisible(true);
            SetStakeoutOperVissible(true);
            SetStakeoutDirectionVisible(false);
            SetStakeoutEnable(true);

            stakeoutNavigation.TargetPoint = null;
            stakeoutNavigation.CurrentPoint = null;

            if (isQuit)
            {
                return;
            }

            // Saving runs before station.Add because StakeoutSavePoint reads station.Station for
            // the default name and takes the target before the station changes.
            if (save)
            {
                StakeoutSavePoint(observedPoint);
            }

            // Only alignments step to the next station after a stakeout ends; roads keep the same
            // station.
            if (!param.isRoad)
            {  
                station.Add();
            }
        }
        /// <summary>
        /// Builds a default name from the road or alignment name, the station, the local time and a
        /// stakeout suffix: road R1 at station 120 at 14:05:09 gives R1_120_140509_stakeout. A
        /// dialog then lets name and code be edited, and only its OK action saves.
        /// </summary>
        private void StakeoutSavePoint(PointPoco position)
        {
            try
            {
                // The station moves on (a new targetPoint) before OK; the residuals are against the one staked.
                var staked = targetPoint;
                string name = string.Empty;
                if (param.isRoad)
                {
                    name = roadPoco.Name;
                }
                else
                {
                    name = alignmentPoco.Name;
                }
                position.Name = name + "_" + station.Station + "_" + DateTime.Now.ToString("HHmmss", CultureInfo.InvariantCulture)+"_stakeout";
                TableLayout tableLayout = (TableLayout)LayoutInflater.Inflate(Resource.Layout.SavePoint, null);
                EditText savePtName = tableLayout.FindViewById<EditText>(Resource.Id.SaveName_Point);
                EditText savePtCode = tableLayout.FindViewById<EditText>(Resource.Id.SaveCode_Point);
                savePtName.Text = position.Name;
                savePtCode.Text = position.Code;
                // The OK callback returns true even after a logged exception, and the finally
                // block disposes the dialog's views in both cases.
                BasePopupMethods.AlertCustomView(this, Resource.String.Atom_Save_Point, tableLayout, () =>
                {
                    try
                    {
                        this.HideKeyboard(tableLayout.WindowToken);
                        position.Name = savePtName.Text.Trim();
                        position.Code = savePtCode.Text.Trim();
                        DoSavePoint(position, staked);
                        return true;
                    }
                    catch (Exception e)
                    {
                        this.Logger().Error(e.ToString());
                        return true;
                    }
                    finally
                    {
                        savePtName.DisposeView();
                        savePtCode.DisposeView();
                        tableLayout.DisposeView();
                    }
                });
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }
        /// <summary>
        /// Fills the measured point with residuals against the staked target and with the station
        /// setup, then saves it through the data service with the job's crs and the default crs.
        /// The parameter targetPoint hides the field of the same name. Residuals are observed minus
        /// design: north 1000.012 against 1000.000 gives OffsetNorth 0.012.
        /// </summary>
        private void DoSavePoint(PointPoco position, PointPoco targetPoint)
        {
            try
            {
                // The trial point limit is checked before anything is written to position.
                if (AtomTrialMethods.IsPointNumberExceed(this, jobPoco))
                {
                    return;
                }
                position.OffsetNorth = position.North - targetPoint.North;
                position.OffsetEast = position.East - targetPoint.East;
                position.OffsetUp = position.Elevation - targetPoint.Elevation;
                position.SourceType = FeatureSourceType.Survey;
                position.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(position.SourceType, jobPoco.DataSetList);
                position.CoordinateType = CoordinateType.Grid;
                position.InstrumentHeight = stationSetup.InstrumentHeight;
                position.TargetHeight = PlateauService.targetService.GetTarget().TargetHight;
                position.CombineScaleFactor = stationSetup.CombineScaleFactor;
                position.StationName = stationSetup.station.Name;
                position.StationNorth = stationSetup.station.North;
                position.StationEast = stationSetup.station.East;
                position.StationElevation = stationSetup.station.Elevation;
                // Start and end stamps are both taken at save time, in UTC.
                position.TimeStampStart = DateTime.UtcNow;
                position.TimeStampEnd = DateTime.UtcNow;
                // The creation flags are combined with |, so the point is marked optical, manual,
                // stakeout and point-measure at once.
                position.PointCreationType = PointCreationType.Optical | PointCreationType.Manual | PointCreationType.Stakeout | PointCreationType.PointMeasure;

                AtomPositionMethods.ConfigTotalStationPositionLinkNames(position, stationSetup, PlateauService.targetService.GetTarget(), true);
                NamePoco status = PlateauService.dataService.SavePoint(position, crs,
                    PlateauService.coordSysService.DefaultCrs, jobPoco.CoordSys.IsCoordSysExist(), 0, true);
                // Only a failed status is reported; a successful save shows nothing.
                if (!status.Status.IsSuccess())
                {
                    BaseValidateMethods.ShowSaveFailResult(this, status, Resource.String.Atom_Save_Failed);
                }
                
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// Opens the GNSS survey screen to select a single point, with request code 0.
        /// </summary>
        private void Measure_Click(object sender, System.EventArgs e)
        {
            AtomNavMethods.StartSurveyGnssActivity(this, new SurveyGnssParam
            {
                surveyType = SurveyGnssType.Point,
                purpose = SurveyPurpose.Select,
                typeActivity = GetType()
            }, 0);

        }
        /// <summary>
        /// Clears north and east and resets offset and design elevation to 0.000 and the
        /// cross-section offset to 0.
        /// </summary>
        private void UpdateStakeoutView()
        {
            ClearStakeoutPointInfo();
            offset.DistanceText = "0.000";
            designElevation.DistanceText = "0.000";
            crossSectionOffset.DistanceText = "0";
        }

        /// <summary>
        /// Opens the road and sets the station range, start value and step from it. A null result
        /// leaves roadPoco null and the name and station unchanged, so CalcRoadTargetPoint returns
        /// null afterwards.
        /// </summary>
        private void LoadRoad(NamePoco poco)
        {
            roadPoco = PlateauService.roadService.OpenRoad(poco);
            if (roadPoco != null)
            {
                name.Text = roadPoco.Name;
                station.Min = roadPoco.StartStation;
                station.Max = roadPoco.EndStation;
                station.Station = roadPoco.StartStation;
                station.Inteval = roadPoco.Interval;
            }
        }

        /// <summary>
        /// Alignment counterpart of LoadRoad; the alignment is opened within the active job.
        /// </summary>
        private void LoadAlignment(NamePoco poco)
        {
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

        /// <summary>
        /// Opens survey settings in stakeout mode; an OK result is picked up in OnActivityResult.
        /// </summary>
        public void ShowStakeoutSettings(object sender, System.EventArgs e)
        {
            try
            {
                Android.Content.Intent intent = new Android.Content.Intent(this, typeof(OpticalSurveySettingsActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new OpticalSurveySettingsParam { typeActivity = GetType(), isStakeout = true }));
                intent.SetFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.SingleTop);
                StartActivityForResult(intent, AtomRequestCode.stakeout_alignment_optical_settings);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        /// <summary>
        /// Opens the map in view-all mode, centred on the last observed point.
        /// </summary>
        public void ShowMap(object sender, System.EventArgs e)
        {
            try
            {
                MapParam map = new MapParam();
                map.centerPoint = observedPoint;
                map.operationType = MapOperationType.ViewAll;
                Android.Content.Intent intent = new Android.Content.Intent(this, typeof(MapActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(map));
                intent.SetFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.SingleTop);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        /// <summary>
        /// Opens cross-section survey for the current road at the current station, passing the
        /// road's position in the road list as its id; the local param hides the activity's param
        /// field.
        /// </summary>
        private void ShowCrossSectionSurvey(object sender, System.EventArgs e)
        {
            try
            {
                CrossSectionSurveyParam param = new CrossSectionSurveyParam();
                param.roadId = GetRoadIdFromName(roadPoco.Name);
                param.station = station.Station;
                param.isGnss = false;
                Android.Content.Intent intent = new Android.Content.Intent(this, typeof(SurveyCrossSectionActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                intent.SetFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.SingleTop);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        /// <summary>
        /// Linear search over the road list in the user's sort order; the first road with an equal
        /// name wins, and null is returned when none matches.
        /// </summary>
        private RoadPoco GetRoadFromName(string name)
        {
            IEnumerable<RoadPoco> roadList = PlateauService.roadService.ListRoad(AtomMiscMethods.IsDataOrderDesending());
            for (int i = 0; i < roadList.Count(); i++)
            {
                if (name == roadList.ElementAt(i).Name)
                {
                    return roadList.ElementAt(i);
                }
            }
            return null;
        }
        /// <summary>
        /// Position of the first road with that name in the same ordering, or 0 when none matches.
        /// </summary>
        private int GetRoadIdFromName(string name)
        {
            IEnumerable<RoadPoco> roadList = PlateauService.roadService.ListRoad(AtomMiscMethods.IsDataOrderDesending());
            for (int i = 0; i < roadList.Count(); i++)
            {
                if (name == roadList.ElementAt(i).Name)
                {
                    return i;
                }
            }
            return 0;
        }
        /// <summary>
        /// Alignment results arrive as a JSON NamePoco, road results as a plain name resolved
        /// through GetRoadFromName; a settings result reloads the settings and the navigation
        /// perspective. Other request codes and non-OK results change nothing, and exceptions are
        /// logged.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.stakeout_alignment_optical_define || requestCode == AtomRequestCode.stakeout_alignment_optical_select)
                {
                    if (resultCode == Result.Ok)
                    {
                        NamePoco poco = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        LoadAlignment(poco);
                    }
                }
                else if (requestCode == AtomRequestCode.stakeout_road_optical_define || requestCode == AtomRequestCode.stakeout_road_optical_select)
                {
                    if (resultCode == Result.Ok)
                    {
                        string name = data.GetStringExtra(ConstValue.NavBackKey);
                        LoadRoad(GetRoadFromName(name));
                    }
                }
                else if (requestCode == AtomRequestCode.stakeout_alignment_optical_settings)
                {
                    if (resultCode == Result.Ok)
                    {
                        opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();
                        stakeoutNavigation.IsStationPerspective = opticalSurveySettings.StakeoutPerspective == OpticalStakeoutPerspective.Station;
                    }
                }
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// Stores the tolerance when it is not blank, and the last road or alignment with its
        /// station, on the job, then saves the job; LoadLastSaved reads these back. The road branch
        /// needs a road with a non-blank name; otherwise the alignment fields are written.
        /// </summary>
        public void SaveJob()
        {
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
        /// <summary>
        /// Home during guidance only leaves guidance, without saving, and keeps the screen open;
        /// otherwise the job state is saved and the default home handling runs.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {

            try
            {
                switch (item.ItemId)
                {
                    case global::Android.Resource.Id.Home:

                        if (stakeoutNavigation.Visibility == ViewStates.Visible)
                        {
                            EndStakeout(false, true);
                            return true;
                        }
                        else
                        {
                            SaveJob();
                            return base.OnOptionsItemSelected(item);
                        }
                    default:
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
        /// Volume keys work as shortcuts: volume down starts a stakeout in input mode and ends one,
        /// with the tolerance check, in guidance; volume up ends and saves in guidance. Back
        /// behaves like home.
        /// </summary>
        public override bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            try
            { 
                switch (keyCode)
                { 
                    case Keycode.Back:
                        if (stakeoutNavigation.Visibility == ViewStates.Visible)
                        {
                            EndStakeout(false, true);
                            return true;
                        }
                        else
                        {
                            SaveJob();
                            return base.OnKeyUp(keyCode, e);
                        } 
                    case Keycode.VolumeDown:
                        if (stakeoutNavigation.Visibility == ViewStates.Visible)
                        {
                            EndStakeoutHandler();
                            return true;
                        }
                        else
                        {
                            // Null sender and arguments are passed; stakeoutStart_Click does not
                            // read them.
                            stakeoutStart_Click(null, null);
                            return true;
                        }
                    case Keycode.VolumeUp:
                        if (stakeoutNavigation.Visibility == ViewStates.Visible)
                        {
                            EndStakeoutHandler(true);
                            return true;
                        }
                        else
                        {
                            return base.OnKeyUp(keyCode, e);
                        }
                    default:
                        return base.OnKeyUp(keyCode, e);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Swallows volume down always, and volume up during guidance, on key down, so those
        /// presses change no volume and act only in OnKeyUp.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {

            if (keyCode == Keycode.VolumeDown || (keyCode == Keycode.VolumeUp && stakeoutNavigation.Visibility == ViewStates.Visible))
            {
                return true;
            }
            else
            {
                return base.OnKeyDown(keyCode, e);
            }
        }

    }
}
