/*
 * Drives stakeout of job points with a total station: the user picks a target point, measures, and
 * is shown how far and which way to move until the measured position lies within a horizontal
 * tolerance. Target points come from the active job in pages of 200 through ReloadPoints and are
 * shown one at a time by LoadPoint; a GetElementFragment lets the user jump to a point by choice,
 * by job index or by nearness, and Define inserts a chosen point into the page. Start runs
 * Measure, whose result is handed to MeasureWithFace together with StartStakeout, which switches
 * the screen from target entry to navigation and fills the direction and horizontal-angle rows.
 * Ending, optionally after saving the measurement as a MeasuredStakeout point, switches back and
 * steps to the next target, while SaveJob keeps the job index and tolerance so InitConfig can
 * resume there. The back, home and volume keys read stakeoutNavigation's visibility to tell
 * whether navigation is on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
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
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using static Android.Views.View;

namespace App.Droid.Activities
{
    /// <summary>
    /// ConfigurationChanges lists keyboard, orientation and screen-size changes, so the activity
    /// handles them itself and is not recreated for them; the fields holding the page, the indices
    /// and the measured points survive such changes.
    /// </summary>
    [Activity(Label = "PointStakeoutOpticalActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class StakeoutPointOpticalActivity : AtomBaseActivity
    {
        #region Data
        /// <summary>
        /// Filter for every job point query. InitConfig drops MeasuredStakeout from it, the source
        /// type DoSavePoint gives saved results, so earlier stakeout measurements are not offered
        /// as targets.
        /// </summary>
        private FeatureSourceType filterSource = FeatureSourceType.AllFeature;

        //View
        private StakeoutNavigationOptical stakeoutNavigation;

        /// <summary>
        /// Table holding the target rows; UpdateStakeoutView makes it visible once a job is found.
        /// </summary>
        private TableLayout pointLayout;

        private TableRow pointNameRow;
        private TextView pointName;

        private TableRow pointCodeRow;
        private TextView pointCode;

        private TableRow northRow;
        private DistanceTextView north;

        private TableRow eastRow;
        private DistanceTextView east;

        private TableRow elevationRow;
        private DistanceEditText elevation;

        /// <summary>
        /// Horizontal tolerance as text; FindViews sets it to 0.03 and InitConfig replaces that
        /// with the job's stored value when one exists.
        /// </summary>
        private DistanceEditText tolerance;

        /// <summary>
        /// Expected and offset horizontal angles, shown only while navigating.
        /// </summary>
        private TableRow haExpectedRow;
        private AngleTextView haExpected;

        private TableRow haOffsetRow;
        private AngleTextView haOffset;

        /// <summary>
        /// Each direction row pairs a label, switched by the sign of the value in StartStakeout,
        /// with the unsigned distance.
        /// </summary>
        private TableRow leftRightRow;
        private TextView leftRightText;
        private DistanceTextView leftRight;

        private TableRow forwardBackwardRow;
        private TextView forwardBackwardText;
        private DistanceTextView forwardBackward;

        private TableRow downUpRow;
        private TextView downUpText;
        private DistanceTextView downUp;

        /// <summary>
        /// start doubles as Start and Measure (see SetStakeoutOperVissible); end and endAndSave
        /// appear only while navigating.
        /// </summary>
        private Button start;
        private Button end;
        private Button endAndSave;

        private TableRow toleranceRow;

        //Data
        private JobPoco jobPoco;

        /// <summary>
        /// Station setup of the active job; its station, backsight, heights and scale factor feed
        /// StartStakeout and DoSavePoint.
        /// </summary>
        private OpticalStation stationSetup;
        /// <summary>
        /// Current page of up to 200 target points, plus any point Define has inserted.
        /// </summary>
        private List<PointPoco> pointList;
        /// <summary>
        /// Last measured position handed to StartStakeout; compared with targetPoint for tolerance
        /// and offsets.
        /// </summary>
        private PointPoco observedPoint;
        /// <summary>
        /// The point shown in the target rows. LoadPoint sets it to an entry of pointList, so the
        /// elevation written into it in StartStakeout changes that entry too.
        /// </summary>
        private PointPoco targetPoint;
        /// <summary>
        /// Position of targetPoint within pointList.
        /// </summary>
        private int currIndex;
        /// <summary>
        /// Job index of the shown point; SaveJob writes it back to the job so the next visit
        /// resumes there.
        /// </summary>
        private int currIndexInJob;
        // Points Define has put into the page ahead of the job point currIndexInJob and counted
        // here (see Define); stepping past one leaves currIndexInJob as it is.
        private int definedInPage;

        /// <summary>
        /// Set through the ref argument of GetCrs in InitConfig.
        /// </summary>
        private bool isGridCoor;

        //progress
        private ProgressDialogView progress;

        /// <summary>
        /// Shown while the instrument measures; its cancel action asks the total station to stop.
        /// </summary>
        private ProgressDialogView progressMeasuring;

        /// <summary>
        /// Coordinate system from the job, passed to SavePoint along with the default one.
        /// </summary>
        private ICrs crs;


        //Optical Setting
        private OpticalSurveySettings opticalSurveySettings;                

        //Face
        private FaceType faceType = FaceType.Normal;

        /// <summary>
        /// Passed by ref to MeasureWithFace along with faceType, so its value outlives a single
        /// measure call.
        /// </summary>
        private PointPoco f1Point = null;

        /// <summary>
        /// Host of the point chooser; hidden during navigation together with the target rows.
        /// </summary>
        private FrameLayout stakeoutPointContainer;
        private GetElementFragment stakeoutPointFragment;
        #endregion
        /// <summary>
        /// Sets the optical point stakeout layout; every lookup in FindViews relies on its ids.
        /// </summary>
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.Activity_PointStakeout_Optical);
        }

        /// <summary>
        /// Adds the Setting and Map entries to a custom action bar before the base initialisation
        /// runs; with no action bar neither entry exists.
        /// </summary>
        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                actions = new List<CustomViewAction>()
                {
                    new CustomViewAction(Resource.Layout.PopupMenu_Setting,ShowSetting),
                    new CustomViewAction(Resource.Layout.PopupMenu_Map,ShowMap),
                };
                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.ActionBarCustomView_TextView, actions);
            }

            base.Initialize();
        }

        /// <summary>
        /// Refreshes the title from the active job and re-reads jobPoco each time the screen comes
        /// back, for example from settings or the map.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.Title_StakeoutPoint), PlateauService.jobService.ActiveJob);

            jobPoco = PlateauService.jobService.GetActiveJob();
        }

        /// <summary>
        /// Unhooks each handler attached in InitGetElementFragmentStakeoutPoint and InitViews; each
        /// field is null-checked because setup may have stopped before it was set.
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
        /// Dismisses both progress dialogs so neither stays attached to a closing activity.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (progress != null)
            {
                progress.Dismiss();
            }
            if (progressMeasuring != null)
            {
                progressMeasuring.Dismiss();
            }
        }

        protected override void FindViews()
        {
            stakeoutNavigation = viewList.FindViewById<StakeoutNavigationOptical>(this, Resource.Id.StakeoutNavigation);

            pointLayout = viewList.FindViewById<TableLayout>(this, Resource.Id.Layout_Point);

            pointNameRow = viewList.FindViewById<TableRow>(this, Resource.Id.Row_PointName);
            pointName = viewList.FindViewById<TextView>(this, Resource.Id.PointName);

            pointCodeRow = viewList.FindViewById<TableRow>(this, Resource.Id.Row_PointCode);
            pointCode = viewList.FindViewById<TextView>(this, Resource.Id.PointCode);

            northRow = viewList.FindViewById<TableRow>(this, Resource.Id.Row_PointNorth);
            north = viewList.FindViewById<DistanceTextView>(this, Resource.Id.PointNorth);

            eastRow = viewList.FindViewById<TableRow>(this, Resource.Id.Row_PointEast);
            east = viewList.FindViewById<DistanceTextView>(this, Resource.Id.PointEast);

            elevationRow = viewList.FindViewById<TableRow>(this, Resource.Id.Row_PointElevation);
            elevation = viewList.FindViewById<DistanceEditText>(this, Resource.Id.PointElevation);

            toleranceRow = viewList.FindViewById<TableRow>(this, Resource.Id.Row_StakeoutTolerence);
            tolerance = viewList.FindViewById<DistanceEditText>(this, Resource.Id.StakeoutTolerence);
            // Default tolerance until InitConfig loads the job's last value.
            tolerance.DistanceText = "0.03";
            ((ViewGroup)north.Parent.Parent).SwapNorthEast(north.Parent, east.Parent);

            haExpectedRow = viewList.FindViewById<TableRow>(this, Resource.Id.Row_HAExpected);
            haExpected = viewList.FindViewById<AngleTextView>(this, Resource.Id.HAExpected);

            haOffsetRow = viewList.FindViewById<TableRow>(this, Resource.Id.Row_HAOffset);
            haOffset = viewList.FindViewById<AngleTextView>(this, Resource.Id.HAOffset);

            leftRightRow = viewList.FindViewById<TableRow>(this, Resource.Id.Row_LeftRight);
            leftRightText = viewList.FindViewById<TextView>(this, Resource.Id.LeftRightText);
            leftRight = viewList.FindViewById<DistanceTextView>(this, Resource.Id.LeftRight);

            forwardBackwardRow = viewList.FindViewById<TableRow>(this, Resource.Id.Row_ForwardBackward);
            forwardBackwardText = viewList.FindViewById<TextView>(this, Resource.Id.ForwardBackwardText);
            forwardBackward = viewList.FindViewById<DistanceTextView>(this, Resource.Id.ForwardBackward);

            downUpRow = viewList.FindViewById<TableRow>(this, Resource.Id.Row_DownUp);
            downUpText = viewList.FindViewById<TextView>(this, Resource.Id.DownUpText);
            downUp = viewList.FindViewById<DistanceTextView>(this, Resource.Id.DownUp);

            start = viewList.FindViewById<Button>(this, Resource.Id.ButtonStart);
            end = viewList.FindViewById<Button>(this, Resource.Id.ButtonEnd);
            endAndSave = viewList.FindViewById<Button>(this, Resource.Id.ButtonEndAndSave);

            // Starting state is target entry: direction rows and navigation hidden, only Start
            // shown. StartStakeout and EndStakeout switch between this state and navigation.
            haExpectedRow.Visibility = ViewStates.Gone;
            haOffsetRow.Visibility = ViewStates.Gone;
            leftRightRow.Visibility = ViewStates.Gone;
            forwardBackwardRow.Visibility = ViewStates.Gone;
            downUpRow.Visibility = ViewStates.Gone;

            stakeoutNavigation.Visibility = ViewStates.Gone;
            start.Visibility = ViewStates.Visible;
            end.Visibility = ViewStates.Gone;
            endAndSave.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Creates the empty page list and both dialogs; DestroyObjects dismisses the dialogs
        /// again.
        /// </summary>
        protected override void InitFields()
        {
            pointList = new List<PointPoco>();

            //Progress
            progress = new ProgressDialogView(this, Resource.String.Message_Loading, true, false);
            // Cancelling this dialog asks the total station to stop. The toast appears only when
            // that request finishes and reports success, and the continuation runs on the UI
            // context so it may touch views.
            progressMeasuring = new ProgressDialogView(this, Resource.String.ContentLabel_MeasurementInProgress, true, false, (o, e) =>
            {
                PlateauService.totalStationService.CancelMeasureAsync().ContinueWith(x =>
                {
                    if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result.IsSuccess())
                    {
                        this.ToastShow(Resource.String.Message_OperationCancelled);
                    }

                }, TaskScheduler.FromCurrentSynchronizationContext());
            });
        }

        /// <summary>
        /// Same colour on all three direction values; StartStakeout uses it to mark in or out of
        /// tolerance.
        /// </summary>
        private void SetStakeoutDirectionColor(Color color)
        {
            leftRight.SetTextColor(color);
            forwardBackward.SetTextColor(color);
            downUp.SetTextColor(color);
        }

        protected override void InitConfig()
        {
            try
            {
                //Init settings
                filterSource = FeatureSourceType.AllFeature.Remove(FeatureSourceType.MeasuredStakeout);
                opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();
                // Station perspective flag for the navigation view; OnActivityResult re-reads it
                // after the settings screen.
                stakeoutNavigation.IsStationPerspective = opticalSurveySettings.StakeoutPerspective == OpticalStakeoutPerspective.StationPerspective;

                jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                    stationSetup = PlateauService.jobService.GetStationSetup(jobPoco);                    
                    // GetCrs is also handed isGridCoor by ref and the navigation view.
                    crs = jobPoco.GetCrs(ref isGridCoor, true, null, stakeoutNavigation);

                    UpdateStakeoutView();

                    // -1 marks a job with no stored position; otherwise stepping resumes at the
                    // job index SaveJob stored, with the loading dialog shown.
                    if (jobPoco.LastPointStakeoutIndex != -1)
                    {
                        ReloadPoints(jobPoco.LastPointStakeoutIndex, true);
                    }
                    // Restores the tolerance kept by SaveJob; a blank stored value keeps the 0.03
                    // default.
                    if (!string.IsNullOrWhiteSpace(jobPoco.LastTolerenceStakeout))
                    {
                        tolerance.DistanceText = jobPoco.LastTolerenceStakeout;
                    }
                    InitGetElementFragmentStakeoutPoint();
                }
                else
                {
                    // Without a job no chooser fragment is set up and no target is loaded.
                    this.AlertOK(Resource.String.Message_NoJob);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the screen stays open; the loading dialog is closed
                // if it was showing.
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the point chooser for points, with near-me search and without measuring, and
        /// wires its five events to the handlers that load targets; DestroyEvents removes them.
        /// Nothing happens when the layout has no StakeoutPoint container.
        /// </summary>
        private void InitGetElementFragmentStakeoutPoint()
        {
            stakeoutPointContainer = viewList.FindViewById<FrameLayout>(this, Resource.Id.StakeoutPoint);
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
                    var fragmentTransaction = FragmentManager.BeginTransaction();
                    // Replace puts the fragment into the StakeoutPoint container in place of any
                    // fragment already there.
                    fragmentTransaction.Replace(Resource.Id.StakeoutPoint, stakeoutPointFragment);
                    fragmentTransaction.Commit();
                }
            }
        }

        /// <summary>
        /// Target-entry controls: the chooser plus north, east, elevation and tolerance rows;
        /// hidden while navigating.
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
        /// true restores target entry (button reads Start, End buttons hidden); false is
        /// navigation, where the same button reads Measure and repeats the measurement, and End and
        /// End-and-save appear.
        /// </summary>
        private void SetStakeoutOperVissible(bool visible)
        {
            if (visible)
            {
                start.Text = Resources.GetString(Resource.String.Button_Start);
            }
            else
            {
                start.Text = Resources.GetString(Resource.String.Button_Measure);
            }

            end.Visibility = (!visible).GetVisblility();
            endAndSave.Visibility = (!visible).GetVisblility();
        }

        /// <summary>
        /// Navigation controls: expected and offset angles, the three direction values and the
        /// navigation view; shown only between StartStakeout and EndStakeout.
        /// </summary>
        private void SetStakeoutDirectionVisible(bool visible)
        {
            haExpectedRow.Visibility = visible.GetVisblility();
            haOffsetRow.Visibility = visible.GetVisblility();
            forwardBackwardRow.Visibility = visible.GetVisblility();
            leftRightRow.Visibility = visible.GetVisblility();
            downUpRow.Visibility = visible.GetVisblility();
            stakeoutNavigation.Visibility = visible.GetVisblility();
        }

        /// <summary>
        /// Button handlers; DestroyEvents removes them again.
        /// </summary>
        protected override void InitViews()
        {
            start.Click += stakeoutStart_Click;
            end.Click += stakeoutEnd_Click;
            endAndSave.Click += stakeoutEndAndSave_Click;
        }

        /// <summary>
        /// Clears only the target rows; targetPoint itself stays set.
        /// </summary>
        private void ClearStakeoutPointInfo()
        {
            pointName.Text = string.Empty;
            pointCode.Text = string.Empty;
            north.DistanceText = string.Empty;
            east.DistanceText = string.Empty;
            elevation.DistanceText = string.Empty;
        }

        /// <summary>
        /// Also called with a null sender by VolumeDown outside navigation. Blank or NaN north,
        /// east or elevation stops with an alert, as does a bad tolerance, before any measurement
        /// is requested. During navigation the target rows are hidden but still hold the loaded
        /// values, so a re-measure passes the same checks.
        /// </summary>
        private void stakeoutStart_Click(object sender, EventArgs e)
        {
            try
            {
                this.HideKeyboard(CurrentFocus);
                if (north.DistanceText.IsNullWhiteSpaceOrNaN() || east.DistanceText.IsNullWhiteSpaceOrNaN() || elevation.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    this.AlertOK(Resource.String.Message_InvalidStakeoutPoint);
                    return;
                }

                if (tolerance.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    this.AlertOK(Resource.String.ContentLabel_StakeoutTolerance);
                    return;
                }

                Measure();
            }
            catch (Exception ex)
            {
                if (progressMeasuring.IsShowing)
                {
                    progressMeasuring.Dismiss();
                }
                this.Logger().Error(ex.ToString());
            }
        }

        private void Measure()
        {
            // Requests one slope measurement. The continuation is attached before the dialog is
            // shown and runs on the UI context, where it closes the dialog; a null result and a
            // faulted or cancelled task give the same alert, and only a good result reaches
            // MeasureSuccess.
            PlateauService.totalStationService.MeasureAsync(new OpticalMeasureParam() { MeasurementType = MeasurementType.Slope }).ContinueWith(x =>
            {
                progressMeasuring.Dismiss();
                if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                {
                    if (x.Result != null)
                    {
                        MeasureSuccess(x.Result);
                    }
                    else
                    {
                        this.AlertOK(Resource.String.Message_NotGetCorrectPoint);
                    }
                }
                else
                {
                    this.AlertOK(Resource.String.Message_NotGetCorrectPoint);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            progressMeasuring.Show();
        }

        /// <summary>
        /// Hands the measured position to MeasureWithFace with the current face and the configured
        /// face order, plus Measure to measure again, StartStakeout to receive the final position
        /// and ChangeFace to flip faceType; prism constant and target height come from the current
        /// target.
        /// </summary>
        private void MeasureSuccess(PointPoco position)
        {
            var target = PlateauService.targetService.GetTarget();
            this.MeasureWithFace(position, MeasurementType.Slope, Measure, StartStakeout, opticalSurveySettings.FaceOrder, faceType, ChangeFace, ref f1Point, target.PrismConstant, target.TargetHight, stationSetup);            
        }

        /// <summary>
        /// Flips between Normal and Inverted; passed to MeasureWithFace as its face-change step.
        /// </summary>
        private void ChangeFace()
        {
            if (faceType == FaceType.Normal)
            {
                faceType = FaceType.Inverted;
            }
            else
            {
                faceType = FaceType.Normal;
            }
        }

        /// <summary>
        /// Shows how to move from the measured position to the target, then switches the UI to
        /// navigation. The direction values are measured against lines through the station and the
        /// measured point, the angles against the setup's backsight.
        /// </summary>
        private void StartStakeout(PointPoco position)
        {
            observedPoint = position;
            // The elevation field is editable, so the value the user typed, not the stored one,
            // becomes the target elevation.
            targetPoint.Elevation = elevation.DistanceText.DoubleParse();

            // The navigation view gets the measured, target and station points before
            // SetNavigation is called.
            stakeoutNavigation.CurrentPoint = observedPoint;
            stakeoutNavigation.TargetPoint = targetPoint;
            stakeoutNavigation.StationPoint = stationSetup.station;
            stakeoutNavigation.SetNavigation();

            //Change UI
            SetStakeoutTargetVisible(false);
            SetStakeoutOperVissible(false);
            SetStakeoutDirectionVisible(true);

            //Config leftRight            
            var stationPoiint = stationSetup.station;
            // The left/right line runs from the station through the observed point, so the side of
            // the target is taken as seen along the sight.
            var lineLeftRight = new LinePoco();
            lineLeftRight.StartPosition = stationPoiint;
            lineLeftRight.EndPosition = observedPoint;
            var azimuthLeftRight = PlateauService.cogoService.CalcAzimuthByTwoPoints(lineLeftRight.StartPosition, lineLeftRight.EndPosition);
            // A second point 100 units right of the observed point, square to the station-to-observed
            // azimuth. The left/right reference line runs station to observed, and the
            // forward/back line runs from the observed point square to that direction.
            var pointLeftRight = PlateauService.cogoService.CalcLineCustomizedOffset(new double[] { observedPoint.East, observedPoint.North }, (Degree)azimuthLeftRight, 100);
            var positionLeftRightsecond = new PointPoco()
            {
                East = pointLeftRight[0],
                North = pointLeftRight[1],
            };

            var lineForwardBackward = new LinePoco();
            lineForwardBackward.StartPosition = observedPoint;
            lineForwardBackward.EndPosition = positionLeftRightsecond;

            // Signed distance from the target to the station-to-observed line; positive is
            // labelled Right, zero or negative Left, and only the magnitude is displayed.
            double leftRightDistance = PlateauService.stakeoutService.GetShortestDistanceToLine(lineLeftRight, targetPoint);
            if (leftRightDistance > 0)
            {
                leftRightText.SetText(Resource.String.ListTitle_Right);
            }
            else
            {
                leftRightText.SetText(Resource.String.ListTitle_Left);
            }
            leftRight.DistanceText = Math.Abs(leftRightDistance).ToString(CultureInfo.InvariantCulture);
            stakeoutNavigation.LeftRight = Math.Abs(leftRightDistance);

            // Forward/back uses the same sign rule on the line from the observed point square to
            // the sighting direction: positive (Forward) when the target is nearer the station.
            double forwardBackwardDistance = PlateauService.stakeoutService.GetShortestDistanceToLine(lineForwardBackward, targetPoint);
            if (forwardBackwardDistance > 0)
            {
                forwardBackwardText.SetText(Resource.String.ListTitle_Forward);
            }
            else
            {
                forwardBackwardText.SetText(Resource.String.ListTitle_Backward);
            }
            forwardBackward.DistanceText = Math.Abs(forwardBackwardDistance).ToString(CultureInfo.InvariantCulture);
            stakeoutNavigation.ForwardBackward = Math.Abs(forwardBackwardDistance);

            // Observed minus target elevation: observed 10.50 and target 10.20 give 0.30 labelled
            // Down; exactly zero is labelled Up.
            double downUpDistance = observedPoint.Elevation - targetPoint.Elevation;
            if (downUpDistance > 0)
            {
                downUpText.SetText(Resource.String.ListTitle_Down);
            }
            else
            {
                downUpText.SetText(Resource.String.ListTitle_Up);
            }
            downUp.DistanceText = Math.Abs(downUpDistance).ToString(CultureInfo.InvariantCulture);

            //HAExpected and HAOffset
            var backsightAzimuth = PlateauService.cogoService.CalcAzimuthByTwoPoints(stationSetup.station, targetPoint);
            var ha = PlateauService.opticalAlgorithService.CalcForesightHAByBacksight(backsightAzimuth, stationSetup.BacksightAzimuth, stationSetup.Backsight.BacksightPointMeasured.HA);
            haExpected.AngleText = ha.ToString(CultureInfo.InvariantCulture);
            // The offset is expected minus observed HA, the short way round the circle (-180 to 180).
            haOffset.AngleText = BaseUnitMethods.TransAngle(ha - observedPoint.HA + 180, 360, 180).ToString();

            // Strict comparison on horizontal distance only: with tolerance 0.03 a miss of 0.02
            // turns the values green, while one of exactly 0.03 leaves them black.
            if (Math.Abs(PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints(targetPoint, observedPoint)) < tolerance.DistanceText.DoubleParse())
            {
                SetStakeoutDirectionColor(Color.Rgb(102, 153, 0));
            }
            else
            {
                SetStakeoutDirectionColor(Color.Black);
            }
        }

        /// <summary>
        /// Ends without saving; goes through the tolerance check in EndStakeoutHandler.
        /// </summary>
        private void stakeoutEnd_Click(object sender, EventArgs e)
        {
            EndStakeoutHandler();
        }

        /// <summary>
        /// Ends and saves; goes through the same tolerance check.
        /// </summary>
        private void stakeoutEndAndSave_Click(object sender, EventArgs e)
        {
            EndStakeoutHandler(true);
        }

        /// <summary>
        /// Ends at once when the last measurement lies within tolerance horizontally; otherwise
        /// asks for confirmation and, once confirmed, ends the same way, so an out-of-tolerance
        /// point can still be accepted and saved. The volume keys also call this.
        /// </summary>
        private void EndStakeoutHandler(bool save = false)
        {
            try
            {
                if (Math.Abs(PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints(targetPoint, observedPoint)) < tolerance.DistanceText.DoubleParse())
                {
                    EndStakeout(save);
                }
                else
                {
                    this.AlertConfirm(Resource.String.ErrorTitle, Resource.String.ErrorMessage_VerifyOffset, () =>
                    {
                        EndStakeout(save);
                        return true;
                    }, null, 0, null, true);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the screen to target entry and clears the navigation points. With isQuit, used
        /// by back and home, it stops there: nothing is saved and the same target stays shown.
        /// Otherwise it optionally saves observedPoint and steps to the next target.
        /// </summary>
        private void EndStakeout(bool save = false, bool isQuit = false)
        {
            SetStakeoutTargetVisible(true);
            SetStakeoutOperVissible(true);
            SetStakeoutDirectionVisible(false);

            //Clear stakeout navigation target & current point
            stakeoutNavigation.TargetPoint = null;
            stakeoutNavigation.CurrentPoint = null;

            if (isQuit)
            {
                return;
            }

            if (save)
            {
                StakeoutSavePoint(observedPoint);
            }

            // Advance within the loaded page of up to 200 points. Once the page is used up, reload
            // starting at the next job index, so stepping goes on through the whole job in order.
            // currIndexInJob is raised on both paths, except past a point counted in definedInPage,
            // so it always names the job index of the point now shown.
            if (++currIndex < pointList.Count)
            {
                if (definedInPage > 0) definedInPage--; else ++currIndexInJob;
                LoadPoint(currIndex);
            }
            else
            {
                // Example: a page loaded from job index 200 holds 200 points; after the one at
                // currIndex 199 (job index 399) currIndex becomes 200, so a new page is loaded
                // from job index 400.
                if (definedInPage > 0) definedInPage--; else currIndexInJob++;
                ReloadPoints(currIndexInJob, true);
            }
        }

        /// <summary>
        /// Proposes the target's name with "_stakeout" appended and its code, lets the user edit
        /// both in a dialog, and saves with the trimmed values on confirm. The dialog views are
        /// disposed after the confirm attempt whether the save succeeded or threw, and the callback
        /// returns true in both cases.
        /// </summary>
        private void StakeoutSavePoint(PointPoco position)
        {
            try
            {
                position.Name = pointName.Text + "_stakeout";
                position.Code = pointCode.Text;

                var linearLayoutSavePt = (TableLayout)LayoutInflater.Inflate(Resource.Layout.Layout_AlertSavePt, null);
                var savePtName = linearLayoutSavePt.FindViewById<EditText>(Resource.Id.Edit_Name);
                var savePtCode = linearLayoutSavePt.FindViewById<EditText>(Resource.Id.Edit_Code);

                savePtName.Text = position.Name;
                savePtCode.Text = position.Code;

                this.AlertCustomView(Resource.String.SaveAs, linearLayoutSavePt, () =>
                {
                    try
                    {
                        this.HideKeyboard(linearLayoutSavePt.WindowToken);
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
                        savePtName.DisposeView();
                        savePtCode.DisposeView();
                        linearLayoutSavePt.DisposeView();
                    }

                }, null, 0, null, true);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Fills in the record of a stakeout result: offsets, the MeasuredStakeout source and its
        /// dataset, local coordinates, station, heights and scale factor from the setup, and the
        /// current UTC time as both start and end. Nothing is saved when IsPointNumberExceed
        /// reports true, and a failed save status is shown to the user.
        /// </summary>
        private void DoSavePoint(PointPoco position)
        {
            try
            {
                if (this.IsPointNumberExceed(jobPoco))
                {
                    return;
                }

                // Offsets are measured minus target: measured north 1000.02 against target 1000.00
                // gives OffsetNorth 0.02.
                position.OffsetNorth = position.North - targetPoint.North;
                position.OffsetEast = position.East - targetPoint.East;
                position.OffsetUp = position.Elevation - targetPoint.Elevation;
                position.SourceType = FeatureSourceType.MeasuredStakeout;
                position.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(position.SourceType, jobPoco.DataSetList);
                position.CoordinateType = CoordinateType.Local;
                position.InstrumentHeight = stationSetup.InstrumentHeight;
                position.TargetHeight = PlateauService.targetService.GetTarget().TargetHight;
                position.CombineScaleFactor = stationSetup.CombineScaleFactor;
                position.StationName = stationSetup.station.Name;
                position.StationNorth = stationSetup.station.North;
                position.StationEast = stationSetup.station.East;
                position.StationElevation = stationSetup.station.Elevation;
                position.TimeStampStart = DateTime.UtcNow;
                position.TimeStampEnd = DateTime.UtcNow;
                position.PointCreationType = PointCreationType.StakeoutOptical;

                // Called with the setup and the current target before the point is saved.
                position.ConfigTotalStationPositionLinkNames(stationSetup, PlateauService.targetService.GetTarget(), true);

                // Saved with the job's CRS and the default CRS; the last argument tells whether
                // the job has a coordinate system.
                var pointResultId = PlateauService.dataService.SavePoint(position, crs, PlateauService.coordSysService.DefaultCrs, jobPoco.CoordSys.IsCoordSysExist());

                if (!pointResultId.Status.IsSuccess())
                {
                    this.ShowSaveFailResult(pointResultId, Resource.String.Message_CantSaveStaked);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Called from InitConfig once a job exists.
        /// </summary>
        private void UpdateStakeoutView()
        {
            this.pointLayout.Visibility = ViewStates.Visible;
            this.elevationRow.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Inserts the chosen point at the current page position, so it becomes the target without
        /// reloading from the job. Later points move down by one. The point has been saved to the
        /// job: in ascending order it comes last, so the job points keep their indices and
        /// definedInPage counts it, for stepping past it not to advance the job index; in
        /// descending order it comes first and moves every job point down by one, as in the page.
        /// </summary>
        public void Define(PointPoco poco)
        {
            // Inserting at currIndex puts the new point where the shown one was; the shown one
            // moves to currIndex + 1 and comes next.
            pointList.Insert(currIndex, poco);
            if (!AtomMiscMethods.IsDataOrderDesending()) definedInPage++;
            // Shows the inserted point and makes it targetPoint.
            LoadPoint(currIndex);
        }

        /// <summary>
        /// Opens optical survey settings in stakeout mode, passing this activity's type; the
        /// request code lets OnActivityResult reload the settings when the screen returns with Ok.
        /// </summary>
        private void ShowSetting(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(OpticalSurveySettingsActivity));
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new OpticalSurveySettingsParam()
            {
                typeActivity = GetType(),
                isStakeout = true
            }));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivityForResult(intent, AtomRequestCode.stakeout_optical_point_setting);
        }

        /// <summary>
        /// Opens the map showing everything, centred on the last measured position; before any
        /// measurement observedPoint has not been set.
        /// </summary>
        public void ShowMap(object sender, EventArgs e)
        {
            try
            {
                var mapParam = new MapParam();
                mapParam.centerPoint = observedPoint;
                mapParam.operationType = MapOperationType.ViewAll;

                var intentMap = new Intent(this, typeof(MapActivity));
                intentMap.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(mapParam));
                intentMap.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intentMap);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// A point picked in the chooser becomes the next target through Define, without reloading
        /// the page.
        /// </summary>
        private void StakeoutPointFragment_OnLoadPoint(PointPoco obj)
        {
            Define(obj);
        }

        private void StakeoutPointFragment_OnLoadStakeoutPoint(PointPoco obj)
        {
            // This looks up the chosen point's position in the whole filtered job list and reloads
            // a page starting there. The progress dialog closes once the search returns, whether
            // or not the id is found.
            PlateauService.dataService.ListPointsOfJobAsync(jobPoco,
                 AtomMiscMethods.IsDataOrderDesending(),
                 PlateauService.coordSysService.DefaultCrs,
                 FeatureFlag.All,
                 filterSource,
                 0,
                 100000000,
                 SolutionType.All).ContinueWith(x =>
                 {
                     progress.Dismiss();
                     if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result != null && x.Result.Count > 0)
                     {
                         // The index found is counted in the same order and filter ReloadPoints
                         // uses, so passing it makes that point the first of the new page; with no
                         // match nothing changes. The dialog has just closed, so the reload shows
                         // none of its own.
                         for (int i = 0; i < x.Result.Count; i++)
                         {
                             if (obj.Id == x.Result[i].Id)
                             {
                                 ReloadPoints(i,false);
                                 break;
                             }
                         }
                     }
                 }, TaskScheduler.FromCurrentSynchronizationContext());
            progress.Show();
        }

        /// <summary>
        /// The chooser gives a job index directly; a page is loaded from there with the dialog
        /// shown.
        /// </summary>
        private void StakeoutPointFragment_OnLoadPointIndex(int obj)
        {
            ReloadPoints(obj, true);
        }

        /// <summary>
        /// Lets the chooser's nearest-point search use the station as its reference position and
        /// this activity's loading dialog.
        /// </summary>
        private Tuple<PointPoco, ProgressDialogView> StakeoutPointFragment_OnGetNearestPointParameters()
        {
            return new Tuple<PointPoco, ProgressDialogView>(stationSetup.station, progress);
        }

        /// <summary>
        /// Nearest-point result as a job index; the page is loaded from there without showing the
        /// dialog here.
        /// </summary>
        private void StakeoutPointFragment_OnLoadNearestPoint(int obj)
        {
            currIndexInJob = obj;
            ReloadPoints(currIndexInJob, false);
        }

        /// <summary>
        /// Only the settings request is handled; on Ok the settings and the navigation's
        /// perspective are re-read, any other result changes nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                if (requestCode == AtomRequestCode.stakeout_optical_point_setting)
                {
                    if (resultCode == Result.Ok)
                    {
                        //Update optical surveySettings
                        opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();
                        stakeoutNavigation.IsStationPerspective = opticalSurveySettings.StakeoutPerspective == OpticalStakeoutPerspective.StationPerspective;
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Shows pointList[index] in the target rows and makes it targetPoint. An index past the
        /// end returns before anything changes, so an empty page leaves the previous fields and
        /// targetPoint as they were; currIndex moves only for a valid index.
        /// </summary>
        private void LoadPoint(int index)
        {
            try
            {
                if (index >= pointList.Count)
                {
                    return;
                }
                else
                {
                    currIndex = index;
                }

                pointName.Text = pointList[index].Name;
                pointCode.Text = pointList[index].Code;
                north.DistanceText = pointList[index].North.ToString(CultureInfo.InvariantCulture);
                east.DistanceText = pointList[index].East.ToString(CultureInfo.InvariantCulture);
                elevation.DistanceText = pointList[index].Elevation.ToString(CultureInfo.InvariantCulture);

                targetPoint = pointList[index];
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Loads a page of up to 200 job points starting at job index index, in the configured data
        /// order and with filterSource, then shows its first point. currIndexInJob is set at once,
        /// before the load returns. The continuation runs on the UI context and dismisses progress
        /// even when progressShow was false; a failed load leaves the page empty.
        /// </summary>
        private void ReloadPoints(int index, bool progressShow = true)
        {
            currIndexInJob = index;
            // The list is cleared before the async load returns, and currIndex starts again at 0,
            // so a point Define puts into it, also when the page comes back empty, goes first.
            pointList.Clear();
            currIndex = 0;
            definedInPage = 0;
            PlateauService.dataService.ListPointsOfJobAsync(jobPoco,
                AtomMiscMethods.IsDataOrderDesending(),
                PlateauService.coordSysService.DefaultCrs,
                FeatureFlag.All,
                filterSource,
                index,
                200,
                SolutionType.All).ContinueWith(x =>
                {
                    progress.Dismiss();
                    if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result != null)
                    {
                        pointList.AddRange(x.Result);
                        LoadPoint(0);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            if (progressShow)
            {
                progress.Show();
            }
        }

        /// <summary>
        /// Stores currIndexInJob as the resume index and the tolerance text when not blank, then
        /// saves the job; InitConfig reads both back. Called when leaving by back or home outside
        /// navigation.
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

        #region Event Handlers

        /// <summary>
        /// Home while navigating only leaves navigation (EndStakeout with isQuit) and stays on this
        /// screen; otherwise the job position is saved and the base class handles home.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                //Press home button
                if (item.ItemId == Android.Resource.Id.Home)
                {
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
        /// Back behaves like the home button. VolumeDown measures in target entry and, in
        /// navigation, ends without saving through the tolerance check; VolumeUp in navigation ends
        /// and saves, and outside navigation is left to the base class.
        /// </summary>
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                // Hardkey back
                if (keyCode == Keycode.Back)
                {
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
                }

                // Hardkey 1
                if (keyCode == Keycode.VolumeDown)
                {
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
                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        EndStakeoutHandler(true);
                        return true;
                    }
                    else
                    {
                        return base.OnKeyUp(keyCode, e);
                    }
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

        /// <summary>
        /// Consumes the key-down of VolumeDown always and of VolumeUp while navigating, the same
        /// keys OnKeyUp acts on, so the system does not change the volume for them; VolumeUp
        /// outside navigation still reaches the base class.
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
