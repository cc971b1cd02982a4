/*
 * Shows the live position from PlateauService.positionService in either a full table or a compact
 * lite layout with a collapsible table, and keeps it current. The base class lifecycle hooks set
 * it up: views are found, a one-second timer starts, the active job decides between grid rows
 * (north, east, elevation) and geographic rows (latitude, longitude, height), and the fragment
 * subscribes to position changes. Each position event is moved to the UI thread, checked against
 * the license a limited number of times, and resets clearPointCount. Unless the report is frozen,
 * the point then goes through ShowPositionInfo, which fills both layouts and passes values into
 * StakeoutNavigation. The timer advances the same counter every second and blanks the display once
 * no position has arrived for AtomConst.ClearThreshold ticks; IsPosReporting reads that counter
 * too, and both writers run on the UI thread.
 */
using System;
using System.Globalization;
using System.Timers;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using App.Droid.Activities;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Misc;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Fragments
{
    /// <summary>
    /// Most value views come in pairs: one in the full table and one with the Lite suffix in the
    /// compact layout. Every update writes both, so switching IsLiteLayout shows current values
    /// without waiting for the next position.
    /// </summary>
    public class PositionReportFragment : AtomBaseFragment
    {
        #region Fileds
        //Full Table
        private TableLayout fullTable;
        /// <summary>
        /// FindViews hides this view, and InitConfig shows it, blinking, only when the active job
        /// has a non-default SinglePointOffset.
        /// </summary>
        private TextView singlePointWarning;
        // 0 North
        private TableRow northRow;
        private DistanceTextView north;
        // 1 East
        private TableRow eastRow;
        private DistanceTextView east;
        // 2 Elevation
        private TableRow elevationRow;
        private DistanceTextView elevation;
        // 0 Latitude
        private TableRow latitudeRow;
        private AngleTextView latitude;
        // 1 Longitude
        private TableRow longitudeRow;
        private AngleTextView longitude;
        // 2 Height
        private TableRow heightRow;
        private DistanceTextView height;
        // 3 Hp
        private TableRow hpRow;
        private TextView hPrecisionText;
        private DistanceTextView hPrecision;
        // 4 Vp
        private TableRow vpRow;
        private TextView vPrecisionText;
        private DistanceTextView vPrecision;
        // 5 Pdop
        private TableRow pdopRow;
        /// <summary>
        /// The value is written with format "F1", so a PDOP of 2.347 is shown as "2.3".
        /// </summary>
        private DecimalTextView pdop;
        // 6 SolutinType
        private TableRow solutionTypeRow;
        private TextView solutionTypeText;
        private TextView solutionType;
        // 7 CorrectionAge
        private TableRow correctionAgeRow;
        /// <summary>
        /// Holds whole seconds followed by the Resource.String.Second text, or that text alone when
        /// there is no correction age.
        /// </summary>
        private TextView correctionAge;

        //Lite Layout
        private LinearLayout liteLayout;
        private TextView hPrecisionTextLite;
        private DistanceTextView hPrecisionLite;
        private TextView vPrecisionTextLite;
        private DistanceTextView vPrecisionLite;
        private TextView solutionTypeTextLite;
        private TextView solutionTypeLite;

        //Expand Table
        private TableLayout liteLayoutExpandTable;
        private TableRow northRowLite;
        private TextView northTextLite;
        private DistanceTextView northLite;
        private TableRow eastRowLite;
        private TextView eastTextLite;
        private DistanceTextView eastLite;
        private TableRow elevationRowLite;
        private TextView elevationTextLite;
        private DistanceTextView elevationLite;
        private TableRow latitudeRowLite;
        private TextView latitudeTextLite;
        private AngleTextView latitudeLite;
        private TableRow longitudeRowLite;
        private TextView longitudeTextLite;
        private AngleTextView longitudeLite;
        private TableRow heightRowLite;
        private TextView heightTextLite;
        private DistanceTextView heightLite;

        //Expand Button
        private ImageButton collapseExpand;

        //Clear position information if can't get position from Plateau
        private Timer clearPointTimer;
        /// <summary>
        /// Starting one above the threshold makes IsPosReporting false until the first position
        /// arrives, and keeps the timer from clearing a display that never showed anything. With a
        /// threshold of 5, the counter starts at 6 and only climbs, so it never equals 5 until a
        /// position resets it to 0.
        /// </summary>
        private int clearPointCount = AtomConst.ClearThreshold + 1;
        /// <summary>
        /// Counts position events that passed the license check; the license is checked only while
        /// this is 0, 60 or 120, that is on the 1st, 61st and 121st event.
        /// </summary>
        private int expiredLoop = 0;
        /// <summary>
        /// Set after the RTX alert is shown, so that alert appears at most once for each fragment
        /// instance.
        /// </summary>
        private bool isCheckRtx = false;
        /// <summary>
        /// The active job read in InitConfig. isGridCoor can only become true inside the non-null
        /// branch there, which is what lets the grid branch of ShowPositionInfo read jobPoco.
        /// </summary>
        private JobPoco jobPoco;
        private bool isGridCoor = false;
        /// <summary>
        /// May be null; ShowPositionInfo tests it before the RTX check and before the ECEF
        /// transforms.
        /// </summary>
        private ICrs crs;
        /// <summary>
        /// Backing field only; the getter recomputes it from clearPointCount on every read, so a
        /// value given to the setter lasts only until the next read.
        /// </summary>
        private bool isPosReporting;
        /// <summary>
        /// Both flags may be set before the views exist; FindViews applies their stored values once
        /// the views are found.
        /// </summary>
        private bool isLiteLayout;
        private bool useCamera;
        #endregion

        /// <summary>
        /// Latitude and longitude are set to NaN in InitFields to mark that no position has been
        /// received yet. The object is then replaced by each point ShowPositionInfo handles; that
        /// is the same object it goes on to change, not a copy.
        /// </summary>
        public PointPoco LastPoint { get; set; } = new PointPoco();
        /// <summary>
        /// Only whether this is null is read here: while it is set, every accepted position event
        /// raises OnCalculateDistance.
        /// </summary>
        public PointPoco LastContinuousPoint { get; set; }
        /// <summary>
        /// Optional. When set, it receives the current grid point and the same precision, PDOP and
        /// solution-type strings the full table shows.
        /// </summary>
        public StakeoutNavigation StakeoutNavigation { get; set; }

        /// <summary>
        /// True for about ClearThreshold seconds after the last position. An event sets the counter
        /// to 0, each timer tick adds one, and the getter requires the counter to be at most the
        /// threshold; the tick that clears the display pushes it past the threshold.
        /// </summary>
        public bool IsPosReporting
        {
            get
            {
                isPosReporting = clearPointCount <= AtomConst.ClearThreshold;
                return isPosReporting;
            }
            set
            {
                isPosReporting = value;
            }
        }
        /// <summary>
        /// While true, position events still reset the counter and raise OnCalculateDistance, but
        /// the views, LastPoint and StakeoutNavigation are not updated.
        /// </summary>
        public bool IsFreezeReport { get; set; }
        /// <summary>
        /// Applies at once only when the views have been found (fullTable is non-null); otherwise
        /// FindViews applies the stored value. Switching to lite always reopens the expand table,
        /// while switching to full leaves its state as it was.
        /// </summary>
        public bool IsLiteLayout
        {
            get { return isLiteLayout; }
            set
            {
                isLiteLayout = value;
                if (fullTable != null)
                {
                    if (isLiteLayout)
                    {
                        fullTable.Visibility = ViewStates.Gone;
                        liteLayout.Visibility = ViewStates.Visible;
                        liteLayoutExpandTable.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        fullTable.Visibility = ViewStates.Visible;
                        liteLayout.Visibility = ViewStates.Gone;
                    }
                }
            }
        }
        /// <summary>
        /// Recolours only the lite labels and swaps the arrow drawable to the camera or satellite
        /// set, keeping the direction that matches the current expand state. The value views take
        /// the new colour on the next displayed point.
        /// </summary>
        public bool UseCamera
        {
            get { return useCamera; }
            set
            {
                useCamera = value;
                if (collapseExpand != null)
                {
                    if (useCamera)
                    {
                        SetPositionTextColor(AtomConst.CameraColor);
                        if (liteLayoutExpandTable.Visibility == ViewStates.Visible)
                        {
                            collapseExpand.SetBackgroundResource(Resource.Drawable.CameraOpenDropMarkUp);
                        }
                        else
                        {
                            collapseExpand.SetBackgroundResource(Resource.Drawable.CameraOpenDropMarkDown);
                        }

                    }
                    else
                    {
                        SetPositionTextColor(Color.Black);
                        if (liteLayoutExpandTable.Visibility == ViewStates.Visible)
                        {
                            collapseExpand.SetBackgroundResource(Resource.Drawable.SatelliteOpenDropMarkUp);
                        }
                        else
                        {
                            collapseExpand.SetBackgroundResource(Resource.Drawable.SatelliteOpenDropMarkDown);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised after the license-expired dialog, whether the user chooses to apply for a new
        /// license or to skip.
        /// </summary>
        public event Action OnClose;
        public event Action<PointPoco> OnCalculateDistance;

        #region Lifecycle Functions
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Removes the handler from the shared PlateauService.positionService so later positions no
        /// longer reach this fragment. The isDisposed checks in both handlers cover callbacks that
        /// are already running.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (collapseExpand != null)
            {
                collapseExpand.Click -= CollapseExpand_Click;
            }

            if (clearPointTimer != null)
            {
                clearPointTimer.Elapsed -= clearPointTimer_Elapsed;
                clearPointTimer.Stop();
            }

            if (PlateauService.positionService != null)
            {
                PlateauService.positionService.PositionChanged -= positionService_BLHPositionChanged;
            }
        }

        protected override void DestroyObjects()
        {

        }

        /// <summary>
        /// attachToRoot is false, so the view is returned without being added to container.
        /// </summary>
        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.Report, container, false);
        }

        /// <summary>
        /// Every view is found through BaseViewMethods.FindViewById with viewList. The north/east
        /// swap and the camera label colouring run only after the views they touch have been found.
        /// </summary>
        protected override void FindViews()
        {
            //Full Table
            fullTable = BaseViewMethods.FindViewById<TableLayout>(viewList, view, Resource.Id.FullTable);
            singlePointWarning = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.SinglePointWarning);
            // Stays hidden until InitConfig has checked the job's single point offset.
            singlePointWarning.Visibility = ViewStates.Gone;
            northRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.NorthRow);
            north = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.North);
            eastRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.EastRow);
            east = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.East);
            // Passes the table (the row's parent) and the north and east rows to AtomViewMethods,
            // which decides their order; this is why both rows are looked up first.
            AtomViewMethods.SwapNorthEast((ViewGroup)north.Parent.Parent, (View)north.Parent, (View)east.Parent);
            elevationRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.ElevationRow);
            elevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.Elevation);
            latitudeRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.LatitudeRow);
            latitude = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.Latitude);
            longitudeRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.LongitudeRow);
            longitude = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.Longitude);
            heightRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.HeightRow);
            height = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.Height);
            hpRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.HpRow);
            hPrecisionText = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.HPrecisionText);
            hPrecision = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.HPrecision);
            vpRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.VpRow);
            vPrecisionText = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.VPrecisionText);
            vPrecision = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.VPrecision);
            pdopRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.PdopRow);
            pdop = BaseViewMethods.FindViewById<DecimalTextView>(viewList, view, Resource.Id.PDOP);
            solutionTypeRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.SolutionTypeRow);
            solutionTypeText = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.SolutionTypeText);
            solutionType = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.SolutionType);
            correctionAgeRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.CorrectionAgeRow);
            correctionAge = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.CorrectionAge);
            //Lite Layout
            liteLayout = BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.LiteLayout);
            hPrecisionTextLite = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.HPrecisionTextLite);
            hPrecisionLite = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.HPrecisionLite);
            vPrecisionTextLite = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.VPrecisionTextLite);
            vPrecisionLite = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.VPrecisionLite);
            solutionTypeTextLite = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.SolutionTypeTextLite);
            solutionTypeLite = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.SolutionTypeLite);

            //Expand Table
            liteLayoutExpandTable = BaseViewMethods.FindViewById<TableLayout>(viewList, view, Resource.Id.LiteExpandLayout);
            northRowLite = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.NorthRowLite);
            northTextLite = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.NorthTextLite);
            northLite = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.NorthLite);
            eastRowLite = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.EastRowLite);
            eastTextLite = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.EastTextLite);
            eastLite = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.EastLite);
            // The same reordering is applied to the expand table, so both layouts list north and
            // east in the same order.
            AtomViewMethods.SwapNorthEast((ViewGroup)northLite.Parent.Parent, (View)northLite.Parent, (View)eastLite.Parent);
            elevationRowLite = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.ElevationRowLite);
            elevationTextLite = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.ElevationTextLite);
            elevationLite = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.ElevationLite);
            latitudeRowLite = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.LatitudeRowLite);
            latitudeTextLite = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.LatitudeTextLite);
            latitudeLite = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.LatitudeLite);
            longitudeRowLite = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.LongitudeRowLite);
            longitudeTextLite = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.LongitudeTextLite);
            longitudeLite = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.LongitudeLite);
            heightRowLite = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.HeightRowLite);
            heightTextLite = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.HeightTextLite);
            heightLite = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.HeightLite);
            collapseExpand = BaseViewMethods.FindViewById<ImageButton>(viewList, view, Resource.Id.CollapseExpand);

            // The up drawable is used in both branches, matching the expand table's visible state
            // that the lite branch below sets.
            if (useCamera)
            {
                SetPositionTextColor(AtomConst.CameraColor);
                collapseExpand.SetBackgroundResource(Resource.Drawable.CameraOpenDropMarkUp);
            }
            else
            {
                // No label colour is set here, so the lite labels keep the colour given by the
                // layout.
                collapseExpand.SetBackgroundResource(Resource.Drawable.SatelliteOpenDropMarkUp);
            }
            //Init
            if (isLiteLayout)
            {
                fullTable.Visibility = ViewStates.Gone;
                liteLayout.Visibility = ViewStates.Visible;
                liteLayoutExpandTable.Visibility = ViewStates.Visible;
            }
            else
            {
                fullTable.Visibility = ViewStates.Visible;
                liteLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Marks LastPoint as having no position and starts an auto-resetting 1000 ms timer. One
        /// tick therefore equals one second, which matches the wording of the threshold log
        /// message.
        /// </summary>
        protected override void InitFields()
        {
            LastPoint.Latitude = double.NaN;
            LastPoint.Longitude = double.NaN;
            clearPointTimer = new Timer();
            clearPointTimer.Interval = 1000;
            clearPointTimer.AutoReset = true;
            clearPointTimer.Elapsed += clearPointTimer_Elapsed;
            clearPointTimer.Start();
        }


        /// <summary>
        /// Uses singlePointWarning and the rows, so it depends on FindViews having run first. An
        /// exception is only logged; if it happens before the subscription at the end, the fragment
        /// receives no positions.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                    // isGridCoor is passed by reference so GetCrs can set it together with the CRS
                    // it returns.
                    crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor, false);
                    SetPositionVisible(isGridCoor);
                    if (jobPoco.SinglePointOffset != null && !jobPoco.SinglePointOffset.IsDefaultValue())
                    {
                        singlePointWarning.Visibility = ViewStates.Visible;
                        // Fades from transparent to opaque over 1000 ms; RepeatCount -1 with
                        // Reverse repeats without end, fading in and out.
                        var anim = new Android.Views.Animations.AlphaAnimation(0.0f, 1.0f);
                        anim.Duration = 1000;
                        anim.RepeatMode = Android.Views.Animations.RepeatMode.Reverse;
                        anim.RepeatCount = -1;
                        singlePointWarning.StartAnimation(anim);
                    }
                }
                else
                {
                    // Without a job, the geographic rows are shown and the grid rows hidden.
                    SetPositionVisible(false);
                }

                AtomMiscMethods.SwitchPositionSource();
                PlateauService.positionService.PositionChanged += positionService_BLHPositionChanged;
            }
            catch (Exception ex)
            {
                Logger<Context>(context).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            collapseExpand.Click += CollapseExpand_Click;
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// Toggles the expand table. The down drawable marks the collapsed state and the up
        /// drawable the expanded one, each in the camera or satellite set according to useCamera.
        /// </summary>
        private void CollapseExpand_Click(object sender, EventArgs e)
        {
            if (liteLayoutExpandTable.Visibility == ViewStates.Visible)
            {
                liteLayoutExpandTable.Visibility = ViewStates.Gone;
                if (useCamera)
                {
                    collapseExpand.SetBackgroundResource(Resource.Drawable.CameraOpenDropMarkDown);
                }
                else
                {
                    collapseExpand.SetBackgroundResource(Resource.Drawable.SatelliteOpenDropMarkDown);
                }
            }
            else
            {
                liteLayoutExpandTable.Visibility = ViewStates.Visible;
                if (useCamera)
                {
                    collapseExpand.SetBackgroundResource(Resource.Drawable.CameraOpenDropMarkUp);
                }
                else
                {
                    collapseExpand.SetBackgroundResource(Resource.Drawable.SatelliteOpenDropMarkUp);
                }
            }
        }

        /// <summary>
        /// The counter is read and changed only inside the UI-thread action, on the same thread as
        /// the position handler, so the two never race. For example, with a threshold of 5 and a
        /// position that reset the counter to 0, ticks raise it to 1 through 5. The sixth tick
        /// finds 5, clears the views, and raises it to 6. Because the test is equality, the display
        /// is cleared once per gap in reporting.
        /// </summary>
        private void clearPointTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Skips ticks that arrive after disposal; IsAdded also keeps work from being
                // posted to a detached fragment.
                if (isDisposed)
                {
                    return;
                }
                if (Activity != null && IsAdded)
                {
                    Activity.RunOnUiThread(new Action(() =>
                    {
                        try
                        {
                            if (clearPointCount == AtomConst.ClearThreshold)
                            {
                                ClearPositionInfo();
                                Logger<PositionReportFragment>(this).Info("No position reported from Plateau exceed " + AtomConst.ClearThreshold + " seconds");
                            }
                            clearPointCount++;
                        }
                        catch (Exception ex)
                        {
                            Logger<PositionReportFragment>(this).Error(ex.ToString());
                        }
                    } ));
                }
            }
            catch (Exception ex)
            {
                Logger<PositionReportFragment>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clear position information if it's time over threshold 
        /// </summary>
        private void ClearPositionInfo()
        {
            longitude.AngleText = string.Empty;
            longitudeLite.AngleText = string.Empty;
            latitude.AngleText = string.Empty;
            latitudeLite.AngleText = string.Empty;
            height.DistanceText = string.Empty;
            heightLite.DistanceText = string.Empty;
            north.DistanceText = string.Empty;
            northLite.DistanceText = string.Empty;
            east.DistanceText = string.Empty;
            eastLite.DistanceText = string.Empty;
            elevation.DistanceText = string.Empty;
            elevationLite.DistanceText = string.Empty;
            hPrecision.DistanceText = string.Empty;
            hPrecisionLite.DistanceText = string.Empty;
            vPrecision.DistanceText = string.Empty;
            vPrecisionLite.DistanceText = string.Empty;
            pdop.DecimalText = string.Empty;
            solutionType.Text = string.Empty;
            solutionTypeLite.Text = string.Empty;
            // The correction age goes back to the bare unit text, the same as for a NaN age in
            // ShowPositionInfo.
            correctionAge.Text = Resources.GetString(Resource.String.Second);
            if (StakeoutNavigation != null)
            {
                // Nulling CurrentPoint makes the next grid point in ShowPositionInfo create a new
                // one before updating it.
                StakeoutNavigation.CurrentPoint = null;
                StakeoutNavigation.SolutionType = string.Empty;
                StakeoutNavigation.PdopValue = string.Empty;
                StakeoutNavigation.HpValue = string.Empty;
                StakeoutNavigation.VpValue = string.Empty;
            }
        }

        /// <summary>
        /// Colours the value views of both layouts, while SetPositionTextColor colours the lite
        /// labels. After each displayed point it receives red when the instrument is not ready, and
        /// otherwise the camera colour or black.
        /// </summary>
        public void SetPostionColor(Color color)
        {
            longitude.SetTextColor(color);
            longitudeLite.SetTextColor(color);
            latitude.SetTextColor(color);
            latitudeLite.SetTextColor(color);
            height.SetTextColor(color);
            heightLite.SetTextColor(color);
            north.SetTextColor(color);
            northLite.SetTextColor(color);
            east.SetTextColor(color);
            eastLite.SetTextColor(color);
            elevation.SetTextColor(color);
            elevationLite.SetTextColor(color);
            hPrecision.SetTextColor(color);
            hPrecisionLite.SetTextColor(color);
            vPrecision.SetTextColor(color);
            vPrecisionLite.SetTextColor(color);
            pdop.SetTextColor(color);
            solutionType.SetTextColor(color);
            solutionTypeLite.SetTextColor(color);
            correctionAge.SetTextColor(color);
        }

        /// <summary>
        /// Only the labels of the lite layout and the expand table are coloured; the full-table
        /// labels keep their colour.
        /// </summary>
        private void SetPositionTextColor(Color color)
        {
            hPrecisionTextLite.SetTextColor(color);
            vPrecisionTextLite.SetTextColor(color);
            solutionTypeTextLite.SetTextColor(color);

            northTextLite.SetTextColor(color);
            eastTextLite.SetTextColor(color);
            elevationTextLite.SetTextColor(color);

            latitudeTextLite.SetTextColor(color);
            longitudeTextLite.SetTextColor(color);
            heightTextLite.SetTextColor(color);
        }

        /// <summary>
        /// Fills both layouts from one point and passes the results on to StakeoutNavigation. The
        /// point object itself is changed here (solution type, offset transform, ECEF deltas,
        /// reference name), and it becomes LastPoint, so those changes are visible through
        /// LastPoint as well. Any exception is logged and leaves the remaining views as they were.
        /// </summary>
        private void ShowPositionInfo(PointPoco point)
        {
            try
            {
                // Warns only when the point's reference frame is raw RTX and a CRS exists that
                // cannot transform RTX; isCheckRtx then stops the alert from repeating.
                if (!isCheckRtx && MiscMethods.IsRawRtx(point.ReferenceSystemReferenceFrame) && (crs != null && !crs.CanTransformRtx))
                {
                    BasePopupMethods.AlertOK(context, Resource.String.Report_RTXWarning);
                    isCheckRtx = true;
                }
                // When the instrument is not ready, the solution type is replaced with internalGPS
                // before anything is displayed; the red colouring at the end of this method
                // follows the same test.
                if (!PlateauService.instrumentService.IsReady)
                {
                    point.SolutionType = SolutionTypeStr.internalGPS;
                }
                // Stored before the grid processing below, but that processing changes the same
                // object, so LastPoint ends up with the transformed values too.
                LastPoint = point;

                // Grid mode updates only north, east and elevation, and only this branch drives
                // StakeoutNavigation's points. Geographic mode updates only latitude, longitude
                // and height.
                if (isGridCoor)
                {
                    if (StakeoutNavigation != null)
                    {
                        // The current point is created on the first grid point, and again after
                        // ClearPositionInfo has set it to null.
                        if (StakeoutNavigation.CurrentPoint == null)
                        {
                            StakeoutNavigation.CurrentPoint = new PointPoco();
                        }
                    }
                    if (jobPoco.SinglePointOffset != null && !jobPoco.SinglePointOffset.IsDefaultValue())
                    {
                        // Applied in place to the point before its north, east and elevation are
                        // read for display.
                        AtomPositionMethods.TransPositionPoco(point, crs, jobPoco.SinglePointOffset);
                    }
                    ReferenceStation reference = PlateauService.receiverService.ReferenceStation;
                    // Deltas and the reference name are filled only when a reference station is
                    // known and ServiceMethod.hasReferenceStation accepts the point's parsed
                    // solution type.
                    if (reference != null && ServiceMethod.hasReferenceStation(ServiceMethod.GetSolutionType(point.SolutionType)))
                    {
                        if (crs != null)
                        {
                            // The rover height has the antenna offset of the current instrument
                            // series subtracted, and the reference height has its antenna height
                            // added. Both positions are transformed from ReferenceGlobalLLH to
                            // cdtXYZ, and each delta is rover minus reference; for example, a
                            // rover X of 100.0 and a reference X of 40.0 give ECEFDeltaX 60.0.
                            double rovHeight = point.Height - PlateauService.antennaService.GetAntennaHeightOffset(PlateauService.antennaService.GetAntenna(PlateauService.instrumentService.CurrentInstrumentSerie));
                            double refHeight = reference.Height + reference.AntennaHeight;
                            crs.Transform(CoordinateTypes.ReferenceGlobalLLH, point.Latitude, point.Longitude, rovHeight, CoordinateTypes.cdtXYZ, out double rovX, out double rovY, out double rovZ);
                            crs.Transform(CoordinateTypes.ReferenceGlobalLLH, reference.Latitude, reference.Longtitude, refHeight, CoordinateTypes.cdtXYZ, out double reftX, out double refY, out double refZ);
                            point.ECEFDeltaX = rovX - reftX;
                            point.ECEFDeltaY = rovY - refY;
                            point.ECEFDeltaZ = rovZ - refZ;
                        }
                        // ID and Name are joined with no separator, so ID "12" and Name "Base"
                        // give "12Base". This is set even when crs is null.
                        point.ReferenceStationRecordName = reference.ID + reference.Name;
                    }
                    // Invariant culture keeps the decimal point as '.' whatever the device locale
                    // is; each lite view copies the text of its full-table view.
                    north.DistanceText = point.North.ToString(CultureInfo.InvariantCulture);
                    northLite.DistanceText = north.DistanceText;
                    east.DistanceText = point.East.ToString(CultureInfo.InvariantCulture);
                    eastLite.DistanceText = east.DistanceText;
                    elevation.DistanceText = point.Elevation.ToString(CultureInfo.InvariantCulture);
                    elevationLite.DistanceText = elevation.DistanceText;
                    if (StakeoutNavigation != null)
                    {
                        if (StakeoutNavigation.CurrentPoint != null)
                        {
                            if (StakeoutNavigation.LastPoint == null)
                            {
                                StakeoutNavigation.LastPoint = new PointPoco();
                            }
                            // The previous current values must be copied into LastPoint before
                            // CurrentPoint is overwritten; in the other order, both points would
                            // hold the new position.
                            StakeoutNavigation.LastPoint.North = StakeoutNavigation.CurrentPoint.North;
                            StakeoutNavigation.LastPoint.East = StakeoutNavigation.CurrentPoint.East;
                            StakeoutNavigation.LastPoint.Elevation = StakeoutNavigation.CurrentPoint.Elevation;
                            StakeoutNavigation.CurrentPoint.North = point.North;
                            StakeoutNavigation.CurrentPoint.East = point.East;
                            StakeoutNavigation.CurrentPoint.Elevation = point.Elevation;

                            // Navigation is only driven from position changes when no compass is
                            // available, towards a target once one is picked.
                            if (!StakeoutNavigation.IsCompassAvailable && StakeoutNavigation.TargetPoint != null)
                            {
                                StakeoutNavigation.SetNavigation();
                            }
                        }
                    }

                }
                else
                {
                    longitude.AngleText = point.Longitude.ToString(CultureInfo.InvariantCulture);
                    longitudeLite.AngleText = longitude.AngleText;
                    latitude.AngleText = point.Latitude.ToString(CultureInfo.InvariantCulture);
                    latitudeLite.AngleText = latitude.AngleText;
                    height.DistanceText = point.Height.ToString(CultureInfo.InvariantCulture);
                    heightLite.DistanceText = height.DistanceText;
                }

                // NaN and exact zero both mean there is no value and leave the view empty.
                // Math.Abs below double.Epsilon is true only for 0 and -0, so 0.012 is still shown
                // as "0.012".
                if (double.IsNaN(point.HPrecision) || Math.Abs(point.HPrecision) < double.Epsilon)
                {
                    hPrecision.DistanceText = string.Empty;
                    hPrecisionLite.DistanceText = string.Empty;
                }
                else
                {
                    hPrecision.DistanceText = point.HPrecision.ToString(CultureInfo.InvariantCulture);
                    hPrecisionLite.DistanceText = point.HPrecision.ToString(CultureInfo.InvariantCulture);
                }
                if (double.IsNaN(point.VPrecision) || Math.Abs(point.VPrecision) < double.Epsilon)
                {
                    vPrecision.DistanceText = string.Empty;
                    vPrecisionLite.DistanceText = string.Empty;
                }
                else
                {
                    vPrecision.DistanceText = point.VPrecision.ToString(CultureInfo.InvariantCulture);
                    vPrecisionLite.DistanceText = point.VPrecision.ToString(CultureInfo.InvariantCulture);
                }
                if (double.IsNaN(point.PDOP) || Math.Abs(point.PDOP) < double.Epsilon)
                {
                    pdop.DecimalText = string.Empty;
                }
                else
                {
                    // "F1" rounds to one decimal, so 1.96 is shown as "2.0".
                    pdop.DecimalText = point.PDOP.ToString("F1", CultureInfo.InvariantCulture);
                }
                solutionType.Text = AtomTypeParseMethods.GetSolutionType(Resources, point.SolutionType, PlateauService.receiverService.ReferenceStation);
                solutionTypeLite.Text = AtomTypeParseMethods.GetSolutionType(Resources, point.SolutionType, PlateauService.receiverService.ReferenceStation);
                if (double.IsNaN(point.CorrectionAge))
                {
                    correctionAge.Text = Resources.GetString(Resource.String.Second);
                }
                else
                {
                    // The cast truncates toward zero, so an age of 3.9 is shown as 3 followed by
                    // the unit text.
                    correctionAge.Text = ((int)point.CorrectionAge) + Resources.GetString(Resource.String.Second);
                }

                if (StakeoutNavigation != null)
                {
                    // These are the full-table strings, so StakeoutNavigation gets an empty string
                    // wherever the table shows no value.
                    StakeoutNavigation.HpValue = hPrecision.DistanceText;
                    StakeoutNavigation.VpValue = vPrecision.DistanceText;
                    StakeoutNavigation.PdopValue = pdop.DecimalText;
                    StakeoutNavigation.SolutionType = solutionType.Text;
                }

                if (PlateauService.instrumentService.IsReady)
                {
                    if (useCamera)
                    {
                        SetPostionColor(AtomConst.CameraColor);
                    }
                    else
                    {
                        SetPostionColor(Color.Black);
                    }
                }
                else
                {
                    SetPostionColor(Color.Red);
                }
            }
            catch (Exception ex)
            {
                Logger<PositionReportFragment>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// true shows the grid rows and hides the geographic ones, and false does the reverse. Each
        /// lite row copies its full-table row. The eastRow test lets this be called before
        /// FindViews without effect.
        /// </summary>
        private void SetPositionVisible(bool visible)
        {
            if (eastRow != null)
            {
                northRow.Visibility = BaseViewMethods.GetVisblility(visible);
                northRowLite.Visibility = northRow.Visibility;
                eastRow.Visibility = BaseViewMethods.GetVisblility(visible);
                eastRowLite.Visibility = eastRow.Visibility;
                elevationRow.Visibility = BaseViewMethods.GetVisblility(visible);
                elevationRowLite.Visibility = elevationRow.Visibility;
                latitudeRow.Visibility = BaseViewMethods.GetVisblility(!visible);
                latitudeRowLite.Visibility = latitudeRow.Visibility;
                longitudeRow.Visibility = BaseViewMethods.GetVisblility(!visible);
                longitudeRowLite.Visibility = longitudeRow.Visibility;
                heightRow.Visibility = BaseViewMethods.GetVisblility(!visible);
                heightRowLite.Visibility = heightRow.Visibility;
            }
        }
        #endregion

        /// <summary>
        /// Posts its work to the UI thread, so view updates and the counters it shares with the
        /// timer handler all change on one thread. The same isDisposed and IsAdded checks as in the
        /// timer handler apply.
        /// </summary>
        private void positionService_BLHPositionChanged(object sender, PointPoco e)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }
                if (Activity != null && IsAdded)
                {
                    Activity.RunOnUiThread(new Action(() =>
                    {
                        try
                        {
                            // The version name of the installed package and the point's UpdateTime
                            // are passed to AtomLicenseMethod; only three checks ever happen,
                            // because expiredLoop moves past 120 and is never reset.
                            if ((expiredLoop == 0 || expiredLoop == 60 || expiredLoop == 120)
                                 && AtomLicenseMethod.IsLicenseExpired(e.UpdateTime, Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0).VersionName))
                            {
                                // Unsubscribing first stops further events and duplicate dialogs
                                // while this one is open. Because of the early return, the counter
                                // is not reset here, so the timer later blanks the display.
                                PlateauService.positionService.PositionChanged -= positionService_BLHPositionChanged;
                                BasePopupMethods.AlertConfirm(
                                    context,
                                    Resource.String.License_Expire,
                                    Resource.String.Button_ApplyNewLicense,
                                    () =>
                                    {
                                        // ClearTop with SingleTop reuses a LicenseActivity that is
                                        // already in the back stack instead of stacking a new one;
                                        // OnClose is raised afterwards.
                                        Intent intent = new Intent(context, typeof(LicenseActivity));
                                        intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                                        StartActivity(intent);
                                        OnClose?.Invoke();
                                        return true;
                                    },
                                    null,
                                    actionCancel: (obj, es) =>
                                    {
                                        OnClose?.Invoke();
                                    },
                                    cancelId: Resource.String.Button_SkipAndExit
                                );

                                return;
                            }
                            expiredLoop++;
                            // Raised before the display update and even while the report is
                            // frozen, with the unmodified event point.
                            if (LastContinuousPoint != null)
                            {
                                OnCalculateDistance?.Invoke(e);
                            }

                            // Marks the position as fresh, which makes IsPosReporting true again
                            // and restarts the clearing countdown.
                            clearPointCount = 0;
                            if (!IsFreezeReport)
                            {
                                ShowPositionInfo(e);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger<PositionReportFragment>(this).Error(ex.ToString());
                        }
                    } ));
                }
            }
            catch (Exception ex)
            {
                Logger<PositionReportFragment>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same formatting as ShowPositionInfo, but without the RTX warning, the
        /// internalGPS override, the offset and ECEF processing, and without touching LastPoint,
        /// StakeoutNavigation or clearPointCount. It changes views directly without RunOnUiThread,
        /// so it must be called on the UI thread.
        /// </summary>
        public void ShowPositionInfoAfterSave(PointPoco point)
        {
            try
            {
                if (isGridCoor)
                {
                    north.DistanceText = point.North.ToString(CultureInfo.InvariantCulture);
                    northLite.DistanceText = north.DistanceText;
                    east.DistanceText = point.East.ToString(CultureInfo.InvariantCulture);
                    eastLite.DistanceText = east.DistanceText;
                    elevation.DistanceText = point.Elevation.ToString(CultureInfo.InvariantCulture);
                    elevationLite.DistanceText = elevation.DistanceText;
                }
                else
                {
                    latitude.AngleText = point.Latitude.ToString(CultureInfo.InvariantCulture);
                    latitudeLite.AngleText = latitude.AngleText;
                    longitude.AngleText = point.Longitude.ToString(CultureInfo.InvariantCulture);
                    longitudeLite.AngleText = longitude.AngleText;
                    height.DistanceText = point.Height.ToString(CultureInfo.InvariantCulture);
                    heightLite.DistanceText = height.DistanceText;
                }

                if (double.IsNaN(point.HPrecision) || Math.Abs(point.HPrecision) < double.Epsilon)
                {
                    hPrecision.DistanceText = string.Empty;
                    hPrecisionLite.DistanceText = string.Empty;
                }
                else
                {
                    hPrecision.DistanceText = point.HPrecision.ToString(CultureInfo.InvariantCulture);
                    hPrecisionLite.DistanceText = hPrecision.DistanceText;
                }
                if (double.IsNaN(point.VPrecision) || Math.Abs(point.VPrecision) < double.Epsilon)
                {
                    vPrecision.DistanceText = string.Empty;
                    vPrecisionLite.DistanceText = string.Empty;
                }
                else
                {
                    vPrecision.DistanceText = point.VPrecision.ToString(CultureInfo.InvariantCulture);
                    vPrecisionLite.DistanceText = vPrecision.DistanceText;
                }
                // The two tests are in the opposite order from ShowPositionInfo, but the result is
                // the same: NaN or zero leaves PDOP empty.
                if (Math.Abs(point.PDOP) < double.Epsilon || double.IsNaN(point.PDOP))
                {
                    pdop.DecimalText = string.Empty;
                }
                else
                {
                    pdop.DecimalText = point.PDOP.ToString("F1", CultureInfo.InvariantCulture);
                }
                solutionType.Text = AtomTypeParseMethods.GetSolutionType(Resources, point.SolutionType, PlateauService.receiverService.ReferenceStation);
                solutionTypeLite.Text = AtomTypeParseMethods.GetSolutionType(Resources, point.SolutionType, PlateauService.receiverService.ReferenceStation);
                if (double.IsNaN(point.CorrectionAge))
                {
                    correctionAge.Text = Resources.GetString(Resource.String.Second);
                }
                else
                {
                    correctionAge.Text = ((int)point.CorrectionAge) + Resources.GetString(Resource.String.Second);
                }
                if (PlateauService.instrumentService.IsReady)
                {
                    if (useCamera)
                    {
                        SetPostionColor(AtomConst.CameraColor);
                    }
                    else
                    {
                        SetPostionColor(Color.Black);
                    }
                }
                else
                {
                    SetPostionColor(Color.Red);
                }
            }
            catch (Exception ex)
            {
                Logger<PositionReportFragment>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Posts to the UI thread, so it may be called from any thread, but it uses Activity
        /// directly and needs the fragment to be attached. The background is applied only if the
        /// lite layout is active when the action runs; switching to lite later does not apply it.
        /// </summary>
        public void SetLiteLayoutBackground(int backgroundId)
        {
            Activity.RunOnUiThread(new Action(delegate
            {
                if (isLiteLayout)
                {
                    liteLayout.SetBackgroundResource(backgroundId);
                }
            } ));
        }
    }
}
