/*
 * Lists the points of one data layer, a page at a time, after an import. The layer id arrives as
 * JSON in the intent extra. Rows are appended to a list that the adapter shares. Each load asks
 * the data service for PageSize points starting at the count already shown. The footer stays
 * visible, and loads the next page when tapped, for as long as the last page came back full.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Newtonsoft.Json;

namespace App.Droid.Activities
{
    /// <summary>
    /// Shows the points an import just stored (the data layer PreviewPointsParam.layerId), a page
    /// at a time; the footer loads the next page while there are more.
    /// </summary>
    [Activity(Label = "ImportPointPreviewActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class ImportPointPreviewActivity : AtomBaseActivity
    {
        private const int PageSize = 20;

        private PreviewPointsParam param;
        private ListView pointList;
        private View footer;
        private ListViewPointListAdapter pointListAdapter;
        /// <summary>
        /// Shared with the adapter by reference. CollectionViewAddRange appends to it and refreshes
        /// the adapter in one step.
        /// </summary>
        private readonly List<PointCheck> points = new List<PointCheck>();
        private bool isGridCoor;
        /// <summary>
        /// Starts true so that the first LoadNextPage call fetches page one.
        /// </summary>
        private bool hasMore = true;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.import_point_preview_activity);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.import_point_preview), PlateauService.jobService.ActiveJob);
        }

        protected override void FindViews()
        {
            // Holds the layer id that every later page request uses.
            param = JsonConvert.DeserializeObject<PreviewPointsParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            pointList = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.import_point_preview_list);
            footer = BaseViewMethods.FindViewById<View>(viewList, this, Resource.Id.import_point_preview_footer);
        }

        protected override void InitFields() { }

        protected override void InitConfig()
        {
            try
            {
                var jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                    // GetCrs sets isGridCoor through ref. This must happen before the adapter is
                    // built, because the adapter takes the flag once. With no active job the flag
                    // stays false.
                    AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor);
                }
                pointListAdapter = new ListViewPointListAdapter(this, points, isGridCoor);
                pointList.Adapter = pointListAdapter;
                // Loads the first page. Later pages come only from footer taps.
                LoadNextPage();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            footer.Click += footer_Click;
        }

        protected override void DestroyEvents()
        {
            if (footer != null) footer.Click -= footer_Click;
        }

        protected override void DestroyObjects()
        {
            pointListAdapter.DisposeAdapter();
        }

        private void footer_Click(object sender, EventArgs e)
        {
            LoadNextPage();
        }

        private void LoadNextPage()
        {
            if (!hasMore) return;
            // The offset is points.Count. After two full pages the third request starts at 40.
            var page = PlateauService.dataService.ListPointsOfDataLayer(param.layerId, false, PlateauService.coordSysService.DefaultCrs, FeatureFlag.None, points.Count, PageSize);
            // A null page is treated as empty, so nothing is added.
            points.CollectionViewAddRange(pointListAdapter, (page ?? new List<Services.Poco.PointPoco>()).Select(p => new PointCheck { point = p, IsChecked = false }));
            // A short page means the end was reached. With exactly 40 points, the second page is
            // full and hasMore stays true. The third request returns 0 rows and hides the footer.
            hasMore = page != null && page.Count == PageSize;
            footer.Visibility = BaseViewMethods.GetVisblility(hasMore);
        }
    }
}
