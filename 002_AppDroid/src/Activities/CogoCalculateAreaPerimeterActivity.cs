/*
 * Computes the area and perimeter of points the user selects from a list. The parameter read from
 * the launching intent decides whether the 2D or the 3D result rows are shown. A
 * DataPointsFragment supplies the points, and the calculate button passes its multi-selection to
 * PlateauService.cogoService for the 2D area and perimeter. An action-bar filter button opens a
 * PointFilterFragment on top of that list. The filter's OK or Cancel removes it and shows the
 * button again, and OK also copies the chosen source, flag and solution type into the list and
 * reloads it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using App.Droid.CustomViews;
using Android.Views;
using App.Droid.Fragments;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using App.Droid.Utils;
using System.Collections.Generic;
using App.Droid.Methods;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using System;
using App.Services.Poco;
using System.Globalization;
using Android.Content;

namespace App.Droid.Activities
{
    [Activity(
        Label = "CogoCalculateAreaPerimeterActivity",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection,
        Icon = "@drawable/ic_action_atom"
    )]
    public class CogoCalculateAreaPerimeterActivity : AtomBaseActivity
    {
        /// <summary>
        /// Visibility is switched on whole rows so each label hides together with its value; only
        /// the text views inside receive computed values.
        /// </summary>
        private TableRow area2dRow;
        private AreaTextView area2d;
        private TableRow area3dRow;
        private AreaTextView area3d;
        private TableRow perimeter2dRow;
        private DistanceTextView perimeter2d;
        private TableRow perimeter3dRow;
        private DistanceTextView perimeter3d;
        private Button calculate;

        /// <summary>
        /// Created in InitPointFragment and used as the only source of selected points and of the
        /// current filter values; calculate_Click and FilterPoints use it without a null check.
        /// </summary>
        private DataPointsFragment dataPointsFragment;
        /// <summary>
        /// Created on the first filter request and then reused, so its OnOk and OnCancel handlers
        /// are attached only once.
        /// </summary>
        private PointFilterFragment pointFilterFragment;
        /// <summary>
        /// Deserialized from the intent's NavToKey extra; its calcAreaPerimeterType picks the
        /// visible rows and the calculation that runs.
        /// </summary>
        private CogoCalcAreaPerimeterParam cogoCalcAreaPerimeterParam;

        protected override void SetContentView()
            => SetContentView(Resource.Layout.activity_cogo_calculate_area_perimeter);

        protected override void Initialize()
        {
            // Read before base.Initialize; InitVisible and calculate_Click use this parameter with
            // no null check.
            cogoCalcAreaPerimeterParam = JsonConvert.DeserializeObject<CogoCalcAreaPerimeterParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            if (ActionBar != null)
            {
                // The filter button's click goes to FilterPoints; the views returned in
                // actionViewList are later hidden and shown through index 0.
                actions = new List<CustomViewAction>
                {
                    new CustomViewAction(Resource.Id.clickFilter, FilterPoints)
                };
                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.action_bar_with_filter, actions);
            }
            InitPointFragment();
            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.cogo_calculate_area_perimeter_title), PlateauService.jobService.ActiveJob ?? null);
        }

        protected override void DestroyEvents()
        {
            if (calculate != null)
                calculate.Click -= new System.EventHandler(calculate_Click);
        }

        protected override void DestroyObjects()
        {
        }

        private void InitPointFragment()
        {
            if (FindViewById(Resource.Id.data_points_fragment) != null)
            {
                dataPointsFragment = new DataPointsFragment();
                // The fragment gets its mode as JSON under NavToKey, the same key this activity
                // reads its own parameter from.
                var param = new ViewPointsParam { viewPointsType = ViewPointsType.ViewFromCOGO };
                Intent intent = new Intent();
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                dataPointsFragment.Arguments = intent.Extras;
                // Replace puts the list into the data_points_fragment container, which must exist
                // in the layout or no list is created.
                if (!dataPointsFragment.IsAdded)
                {
                    var ft = FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.data_points_fragment, dataPointsFragment);
                    ft.Commit();
                }
            }
        }

        protected override void FindViews()
        {
            area2dRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.areaGrid2DRow);
            area2d = BaseViewMethods.FindViewById<AreaTextView>(viewList, this, Resource.Id.areaText2D);
            area3dRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.areaGrid3DRow);
            area3d = BaseViewMethods.FindViewById<AreaTextView>(viewList, this, Resource.Id.areaText3D);
            perimeter2dRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.perimeterGrid2DRow);
            perimeter2d = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.perimeterText2D);
            perimeter3dRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.perimeterGrid3DRow);
            perimeter3d = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.perimeterText3D);
            calculate = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.cogo_area_peri_button_calculate);
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
        }

        protected override void InitViews()
        {
            InitVisible();
            calculate.Click += new System.EventHandler(calculate_Click);
        }

        private void InitVisible()
        {
            // Any type other than these two leaves every row at the layout's default visibility.
            if (cogoCalcAreaPerimeterParam.calcAreaPerimeterType == CalcAreaPerimeterType.AreaPerimeter2D)
            {
                area2dRow.Visibility = ViewStates.Visible;
                perimeter2dRow.Visibility = ViewStates.Visible;
                area3dRow.Visibility = ViewStates.Gone;
                perimeter3dRow.Visibility = ViewStates.Gone;
            }
            else if (cogoCalcAreaPerimeterParam.calcAreaPerimeterType == CalcAreaPerimeterType.AreaPerimeter3D)
            {
                area2dRow.Visibility = ViewStates.Gone;
                perimeter2dRow.Visibility = ViewStates.Gone;
                area3dRow.Visibility = ViewStates.Visible;
                perimeter3dRow.Visibility = ViewStates.Visible;
            }
        }

        private void calculate_Click(object sender, System.EventArgs e)
        {
            try
            {
                List<GeometryPointPoco> pointPocoList = dataPointsFragment.GetCogoMultiSelectedPoints();
                // An empty selection stops with an alert and leaves any earlier results on screen.
                if (pointPocoList.Count == 0)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.please_select_points);
                    return;
                }
                if (cogoCalcAreaPerimeterParam.calcAreaPerimeterType == CalcAreaPerimeterType.AreaPerimeter2D)
                {
                    // Formatted with the invariant culture, so 12.5 is shown as "12.5" and never
                    // "12,5" whatever the device locale.
                    area2d.AreaText = PlateauService.cogoService.Calc2DArea(pointPocoList).ToString(CultureInfo.InvariantCulture);
                    perimeter2d.DistanceText = PlateauService.cogoService.Calc2DPerimeter(pointPocoList).ToString(CultureInfo.InvariantCulture);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, such as a service error, is logged and the displayed values stay as
                // they were.
                Log.Logger(this).Error(ex.ToString());
            }
        }

        public void FilterPoints(object sender, System.EventArgs e)
        {
            try
            {
                // The handlers are attached only in this branch, so reopening the filter does not
                // subscribe them twice.
                if (pointFilterFragment == null)
                {
                    pointFilterFragment = new PointFilterFragment();
                    pointFilterFragment.OnCancel += PointFilterFragment_OnCancel;
                    pointFilterFragment.OnOk += PointFilterFragment_OnOk;
                }
                // The list's current settings are copied into the filter each time it opens, so it
                // starts from the filter now in force.
                pointFilterFragment.sourceType = dataPointsFragment.FilterSource;
                pointFilterFragment.flag = dataPointsFragment.FilterFlag;
                pointFilterFragment.solutionType = dataPointsFragment.FilterSolutionType;
                // Added on top of the list in the same container rather than replacing it, so
                // removing it brings the list back with its state intact.
                if (!pointFilterFragment.IsAdded)
                {
                    var ft = FragmentManager.BeginTransaction();
                    ft.Add(Resource.Id.data_points_fragment, pointFilterFragment);
                    ft.Commit();
                }
                // Hides the filter button while the overlay is open, so it cannot be opened again
                // from the action bar until OK or Cancel.
                OnFilterPointStart();
            }
            catch (Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
            }
        }

        private void PointFilterFragment_OnCancel() => RemoveFilterFragment();

        private void PointFilterFragment_OnOk(FeatureSourceType sourceType, FeatureFlag flag, SolutionType solutionType)
        {
            // Removing first also shows the filter button again; the new settings are then applied
            // to the list and the list is reloaded.
            RemoveFilterFragment();
            dataPointsFragment.FilterSource = sourceType;
            dataPointsFragment.FilterFlag = flag;
            dataPointsFragment.FilterSolutionType = solutionType;
            dataPointsFragment.RefreshDataPointList();
            // Select-all is unchecked after the reload so it does not appear set on a list that
            // has just been rebuilt.
            dataPointsFragment.selectAllCheck.Checked = false;
        }

        /// <summary>
        /// Shared by OK and Cancel, so both paths close the overlay and show the filter button
        /// again.
        /// </summary>
        private void RemoveFilterFragment()
        {
            var ft = FragmentManager.BeginTransaction();
            ft.Remove(pointFilterFragment);
            ft.Commit();
            FilterPointEnd();
        }

        private void FilterPointEnd()
        {
            // The guard covers the case with no action bar, where Initialize never built
            // actionViewList.
            if (actionViewList != null && actionViewList.Count > 0)
            {
                actionViewList[0].Visibility = ViewStates.Visible;
            }
        }

        private void OnFilterPointStart()
        {
            if (actionViewList != null && actionViewList.Count > 0)
            {
                actionViewList[0].Visibility = ViewStates.Gone;
            }
        }
    }
}
