/*
 * Computes slope, horizontal and vertical distance, slope ratio and azimuth between a start and an
 * end point. A reference point table is also shown in modes other than DistanceAzimuth and
 * OffsetSurvey. Three GetElementFragment loaders, set up in InitConfig, raise OnLoadPoint, and
 * LoadPoint copies that point's name and north, east and elevation into the matching fields.
 * Pressing calculate checks those text fields, builds PointPoco values, calls
 * PlateauService.cogoService.CalcDistanceAndAzimuth and writes the results with the invariant
 * culture. In OffsetSurvey mode the results table is hidden: the displayed azimuth is sent back as
 * this activity's result and the activity closes. The CogoCalcDistanceAzimuthParam read from the
 * launching intent selects the mode throughout.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using App.Droid.CustomViews;
using Android.Views;
using App.Droid.Fragments;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.Text;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;
using App.Droid.Utils;
using App.Services.Utils;
using App.Droid.Methods;
using System.Globalization;
using static App.Droid.Activities.CogoCalculateDistanceAzimuthActivity;

namespace App.Droid.Activities
{
    [Activity(
        Label = "CogoCalculateDistanceAzimuthActivity",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection,
        Icon = "@drawable/ic_action_atom"
    )]
    public class CogoCalculateDistanceAzimuthActivity : AtomBaseActivity
    {
        /// <summary>
        /// Tells LoadPoint which of the three loaders raised OnLoadPoint, so one method can fill
        /// the matching set of fields.
        /// </summary>
        enum PointType
        {
            Start,
            End,
            Ref
        }

        /// <summary>
        /// Each point has a name label and three coordinate fields; calculate_Click reads only the
        /// coordinate texts, whether they were loaded or typed by hand.
        /// </summary>
        private TextView startPoint;
        private DistanceTextView startPointNorth;
        private DistanceTextView startPointEast;
        private DistanceTextView startPointElevation;
        private TextView endPoint;
        private DistanceTextView endPointNorth;
        private DistanceTextView endPointEast;
        private DistanceTextView endPointElevation;
        /// <summary>
        /// Shown only in modes other than DistanceAzimuth and OffsetSurvey.
        /// </summary>
        private TableLayout refPointTable;
        private TextView refPoint;
        private DistanceTextView refPointNorth;
        private DistanceTextView refPointEast;
        private DistanceTextView refPointElevation;
        /// <summary>
        /// Hidden in OffsetSurvey mode, where the azimuth is returned to the caller instead of
        /// being shown.
        /// </summary>
        private TableLayout calcResult;
        private DistanceTextView slopDistance;
        private DistanceTextView horizontalDistance;
        private DistanceTextView verticalDistance;
        private DecimalTextView slope;
        private AngleTextView azimuth;
        private Button calculate;

        /// <summary>
        /// The active job is fetched in InitConfig and handed to each point loader.
        /// </summary>
        private JobPoco jobPoco;
        private CogoCalcDistanceAzimuthParam cogoCalcDistAzimuthParam;
        /// <summary>
        /// Set from the active job through AtomMiscMethods.GetCrs in InitConfig.
        /// </summary>
        private ICrs crs;
        /// <summary>
        /// Each container holds one loader fragment; a fragment is created only if its container is
        /// found in the layout.
        /// </summary>
        private FrameLayout startPointContainer;
        private GetElementFragment startPointFragment;
        private FrameLayout endPointContainer;
        private GetElementFragment endPointFragment;
        private FrameLayout refPointContainer;
        private GetElementFragment refPointFragment;

        protected override void SetContentView()
            => SetContentView(Resource.Layout.activity_cogo_calculate_distance_azimuth);

        protected override void Initialize()
        {
            // Read before base.Initialize; OnResume, the loader setup, InitVisible and
            // calculate_Click all use this parameter with no null check.
            cogoCalcDistAzimuthParam = JsonConvert.DeserializeObject<CogoCalcDistanceAzimuthParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                // OffsetSurvey has its own title; every other mode shares the distance and azimuth
                // title.
                if(cogoCalcDistAzimuthParam.calcDistanceAzimuthType == CalcDistanceAzimuthType.OffsetSurvey)
                    AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.cogo_get_offset_survey_title), PlateauService.jobService.ActiveJob ?? null);
                else
                    AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.cogo_calculate_distance_azimuth_title), PlateauService.jobService.ActiveJob ?? null);
            }
        }

        protected override void DestroyEvents()
        {
            // Each unsubscribe is guarded because a loader exists only when its container was
            // found, and calculate only when its view was found.
            if (startPointFragment != null)
                startPointFragment.OnLoadPoint -= new System.Action<PointPoco>(StartPointFragment_OnLoadPoint);
            if (endPointFragment != null)
                endPointFragment.OnLoadPoint -= new System.Action<PointPoco>(EndPointFragment_OnLoadPoint);
            if (refPointFragment != null)
                refPointFragment.OnLoadPoint -= new System.Action<PointPoco>(RefPointFragment_OnLoadPoint);
            if (calculate != null)
                calculate.Click -= new System.EventHandler(calculate_Click);
        }

        protected override void DestroyObjects()
        {
        }

        protected override void FindViews()
        {
            startPoint = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.cogo_start_point_name);
            startPointNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_start_point_north);
            startPointEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_start_point_east);
            startPointElevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_start_point_elevation);
            // Called right after each north and east pair is found, passing the two fields' parent
            // rows and their shared grandparent.
            AtomViewMethods.SwapNorthEast(startPointNorth.Parent.Parent, startPointNorth.Parent, startPointEast.Parent);

            endPoint = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.cogo_end_point_name);
            endPointNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_end_point_north);
            endPointEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_end_point_east);
            endPointElevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_end_point_elevation);
            AtomViewMethods.SwapNorthEast(endPointNorth.Parent.Parent, endPointNorth.Parent, endPointEast.Parent);

            refPointTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.cogo_ref_point_table);
            refPoint = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.cogo_ref_point_name);
            refPointNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_ref_point_north);
            refPointEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_ref_point_east);
            refPointElevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_ref_point_elevation);
            AtomViewMethods.SwapNorthEast(refPointNorth.Parent.Parent, refPointNorth.Parent, refPointEast.Parent);

            calcResult = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.cogo_calculate_result_table_layout);
            slopDistance = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_slop_distance_text);
            horizontalDistance = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_horizontal_distance_text);
            verticalDistance = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogo_vertical_distance_text);
            slope = BaseViewMethods.FindViewById<DecimalTextView>(viewList, this, Resource.Id.cogo_slope_text);
            azimuth = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.cogo_azimuth_text);
            calculate = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.cogo_calculate_button_calculate);
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
            try
            {
                // The job is fetched first because all three loaders are given it; an exception in
                // any step is logged and leaves the loaders after it uncreated.
                jobPoco = PlateauService.jobService.GetActiveJob();
                // GetCrs takes this flag by reference, starting from true.
                bool isUseLocalDatum = true;
                crs = AtomMiscMethods.GetCrs(jobPoco, ref isUseLocalDatum);
                InitGetElementFragmentStartPoint();
                InitGetElementFragmentEndPoint();
                InitGetElementFragmentRefPoint();
            }
            catch (Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sets up the start-point loader for points only, with IsHorizontal off, wired to
        /// StartPointFragment_OnLoadPoint; the end and reference loaders below differ only in
        /// container and handler.
        /// </summary>
        private void InitGetElementFragmentStartPoint()
        {
            startPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.cogo_start_point_container);
            if (startPointContainer != null)
            {
                startPointFragment = new GetElementFragment();
                startPointFragment.JobPoco = jobPoco;
                startPointFragment.ElementType = AtomElementType.Point;
                startPointFragment.IsHorizontal = false;
                startPointFragment.OnLoadPoint += StartPointFragment_OnLoadPoint;
                // MeasureInstant is on only in OffsetSurvey mode, and the same rule is used for
                // all three loaders.
                startPointFragment.MeasureInstant = cogoCalcDistAzimuthParam.calcDistanceAzimuthType == CalcDistanceAzimuthType.OffsetSurvey;
                // Replace puts the loader into its own container, so each point area hosts exactly
                // the fragment made for it.
                if (!startPointFragment.IsAdded)
                {
                    var ft = FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.cogo_start_point_container, startPointFragment);
                    ft.Commit();
                }
            }
        }

        private void InitGetElementFragmentEndPoint()
        {
            endPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.cogo_end_point_container);
            if (endPointContainer != null)
            {
                endPointFragment = new GetElementFragment();
                endPointFragment.JobPoco = jobPoco;
                endPointFragment.ElementType = AtomElementType.Point;
                endPointFragment.IsHorizontal = false;
                endPointFragment.OnLoadPoint += EndPointFragment_OnLoadPoint;
                endPointFragment.MeasureInstant = cogoCalcDistAzimuthParam.calcDistanceAzimuthType == CalcDistanceAzimuthType.OffsetSurvey;
                if (!endPointFragment.IsAdded)
                {
                    var ft = FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.cogo_end_point_container, endPointFragment);
                    ft.Commit();
                }
            }
        }

        private void InitGetElementFragmentRefPoint()
        {
            refPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.cogo_ref_point_container);
            if (refPointContainer != null)
            {
                refPointFragment = new GetElementFragment();
                refPointFragment.JobPoco = jobPoco;
                refPointFragment.ElementType = AtomElementType.Point;
                refPointFragment.IsHorizontal = false;
                refPointFragment.OnLoadPoint += RefPointFragment_OnLoadPoint;
                refPointFragment.MeasureInstant = cogoCalcDistAzimuthParam.calcDistanceAzimuthType == CalcDistanceAzimuthType.OffsetSurvey;
                if (!refPointFragment.IsAdded)
                {
                    var ft = FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.cogo_ref_point_container, refPointFragment);
                    ft.Commit();
                }
            }
        }

        protected override void InitViews()
        {
            InitVisible();
            // InitVisible runs before the click handler is attached, and both depend on views
            // found in FindViews.
            calculate.Click += new System.EventHandler(calculate_Click);
        }

        private void InitVisible()
        {
            // Hidden for these two modes, so the reference table appears only in the other modes,
            // such as Point2Line.
            if (cogoCalcDistAzimuthParam.calcDistanceAzimuthType == CalcDistanceAzimuthType.DistanceAzimuth
                || cogoCalcDistAzimuthParam.calcDistanceAzimuthType == CalcDistanceAzimuthType.OffsetSurvey)
            {
                refPointTable.Visibility = ViewStates.Gone;
            }
            else
            {
                refPointTable.Visibility = ViewStates.Visible;
            }

            // OffsetSurvey also hides the results, because calculate_Click returns the azimuth to
            // the caller and closes this activity.
            if (cogoCalcDistAzimuthParam.calcDistanceAzimuthType == CalcDistanceAzimuthType.OffsetSurvey)
            {
                calcResult.Visibility = ViewStates.Gone;
            }
        }

        private void calculate_Click(object sender, System.EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);
                // The start and end coordinates are required in every mode; a blank, whitespace or
                // NaN value in any of the six fields stops with one alert.
                if ((BaseValidateMethods.IsNullWhiteSpaceOrNaN(startPointNorth.DistanceText)||BaseValidateMethods.IsNullWhiteSpaceOrNaN(startPointEast.DistanceText)||BaseValidateMethods.IsNullWhiteSpaceOrNaN(startPointElevation.DistanceText)
                   ||(BaseValidateMethods.IsNullWhiteSpaceOrNaN(endPointNorth.DistanceText)||BaseValidateMethods.IsNullWhiteSpaceOrNaN(endPointEast.DistanceText)||BaseValidateMethods.IsNullWhiteSpaceOrNaN(endPointElevation.DistanceText))))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.enter_point_north_east_error);
                    return;
                }
                // All outputs start at zero, so in a mode where the service call is not made the
                // result views show zeros.
                double distance = 0, horizontalDist = 0, azimuthValue = 0, slopeDist = 0, slopeValue = 0;
                // These locals hide the TextView fields of the same names for the rest of this
                // method.
                PointPoco startPoint = null;
                PointPoco endPoint = null;
                if (cogoCalcDistAzimuthParam.calcDistanceAzimuthType == CalcDistanceAzimuthType.DistanceAzimuth
                    || cogoCalcDistAzimuthParam.calcDistanceAzimuthType == CalcDistanceAzimuthType.OffsetSurvey)
                {
                    startPoint = new PointPoco
                    {
                        North = ValueParseMethods.DoubleParse(startPointNorth.DistanceText),
                        East = ValueParseMethods.DoubleParse(startPointEast.DistanceText),
                        Elevation = ValueParseMethods.DoubleParse(startPointElevation.DistanceText),
                    };
                    endPoint = new PointPoco
                    {
                        North = ValueParseMethods.DoubleParse(endPointNorth.DistanceText),
                        East = ValueParseMethods.DoubleParse(endPointEast.DistanceText),
                        Elevation = ValueParseMethods.DoubleParse(endPointElevation.DistanceText),
                    };
                    // The five results come back through out parameters and are written to the
                    // result views below.
                    PlateauService.cogoService.CalcDistanceAndAzimuth(startPoint, endPoint, out distance, out horizontalDist, out azimuthValue, out slopeDist, out slopeValue);
                }
                else if (cogoCalcDistAzimuthParam.calcDistanceAzimuthType == CalcDistanceAzimuthType.Point2Line)
                {
                    // In Point2Line mode the reference coordinates must also be filled in; a
                    // missing value stops with the same alert.
                    if ((BaseValidateMethods.IsNullWhiteSpaceOrNaN(refPointNorth.DistanceText) || BaseValidateMethods.IsNullWhiteSpaceOrNaN(refPointEast.DistanceText) || BaseValidateMethods.IsNullWhiteSpaceOrNaN(refPointElevation.DistanceText)))
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.enter_point_north_east_error);
                        return;
                    }
                }

                slopDistance.DistanceText = slopeDist.ToString(CultureInfo.InvariantCulture);
                verticalDistance.DistanceText = horizontalDist.ToString(CultureInfo.InvariantCulture);
                horizontalDistance.DistanceText = distance.ToString(CultureInfo.InvariantCulture);
                // A NaN slope is shown as empty; otherwise it is shown to four decimals, so
                // 0.123456 becomes "0.1235".
                if (double.IsNaN(slopeValue))
                    slope.DecimalText = string.Empty;
                else
                    slope.DecimalText = slopeValue.ToString("F4", CultureInfo.InvariantCulture);
                // The raw azimuth is passed through BaseUnitMethods.TransAngle with 360 and 0
                // before it is shown.
                azimuth.AngleText = BaseUnitMethods.TransAngle(azimuthValue, 360, 0).ToString(CultureInfo.InvariantCulture);
                 // The azimuth is read back from the view, so the caller receives the text as
                 // displayed rather than the raw double.
                 if(cogoCalcDistAzimuthParam.calcDistanceAzimuthType == CalcDistanceAzimuthType.OffsetSurvey)
                {
                    GetAzimuth(azimuth.AngleText);
                }
            }
            catch (System.Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// The result intent targets the activity type carried in the parameter. The azimuth string
        /// is serialized as JSON, so "45.5" travels as a quoted JSON string and must be
        /// deserialized as a string.
        /// </summary>
        private void GetAzimuth(string azimuth)
        {
            var intent = new Intent(this, cogoCalcDistAzimuthParam.typeActivity);
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(azimuth));
            // The result is set before Close so the caller receives it under NavBackKey with
            // Result.Ok.
            SetResult(Result.Ok, intent);
            Close();
        }

        /// <summary>
        /// These three handlers differ only in the PointType they pass to LoadPoint.
        /// </summary>
        private void StartPointFragment_OnLoadPoint(PointPoco obj) => LoadPoint(obj, PointType.Start);

        private void EndPointFragment_OnLoadPoint(PointPoco obj) => LoadPoint(obj, PointType.End);

        private void RefPointFragment_OnLoadPoint(PointPoco obj) => LoadPoint(obj, PointType.Ref);

        private void LoadPoint(PointPoco pointLoad, PointType pointType)
        {
            // A null load is ignored, so the fields keep their current values.
            if (pointLoad == null)
            {
                return;
            }
            if (pointType == PointType.Start)
            {
                startPoint.Text = pointLoad.Name;
                // Written with the invariant culture so the decimal separator is a dot in any
                // locale; calculate_Click later parses these same texts with
                // ValueParseMethods.DoubleParse.
                startPointNorth.DistanceText = pointLoad.North.ToString(CultureInfo.InvariantCulture);
                startPointEast.DistanceText = pointLoad.East.ToString(CultureInfo.InvariantCulture);
                startPointElevation.DistanceText = pointLoad.Elevation.ToString(CultureInfo.InvariantCulture);
            }
            else if (pointType == PointType.End)
            {
                // The end point is filled the same way; only the target views differ.
                endPoint.Text = pointLoad.Name;
                endPointNorth.DistanceText = pointLoad.North.ToString(CultureInfo.InvariantCulture);
                endPointEast.DistanceText = pointLoad.East.ToString(CultureInfo.InvariantCulture);
                endPointElevation.DistanceText = pointLoad.Elevation.ToString(CultureInfo.InvariantCulture);
            }
            else if (pointType == PointType.Ref)
            {
                // The reference point is filled even in modes where its table is hidden.
                refPoint.Text = pointLoad.Name;
                refPointNorth.DistanceText = pointLoad.North.ToString(CultureInfo.InvariantCulture);
                refPointEast.DistanceText = pointLoad.East.ToString(CultureInfo.InvariantCulture);
                refPointElevation.DistanceText = pointLoad.Elevation.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
