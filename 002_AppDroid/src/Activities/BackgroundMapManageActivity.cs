/*
 * OnResume reloads the rows from the active job every time, so changes made in
 * DxfPropertiesActivity show on return. mapItems is the one list the adapter also holds, cleared
 * and refilled through the adapter-aware helpers rather than replaced. Rows are matched to the
 * job's DxfConfigurations by data set id. Every visibility change or deletion edits jobPoco and
 * saves the whole job.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Newtonsoft.Json;

namespace App.Droid.Activities
{
    /// <summary>
    /// The active job's background maps (its imported DXF drawings): each with its name, element
    /// count and whether the map shows it. Ticking a row shows or hides the drawing, a tap opens
    /// its DXF properties, a long tap deletes it with both of its data sets.
    /// </summary>
    [Activity(Label = "BackgroundMapManageActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class BackgroundMapManageActivity : AtomBaseActivity
    {
        private ListView maps;
        private BackgroundMapAdapter mapsAdapter;
        private readonly List<BackgroundMapInfo> mapItems = new List<BackgroundMapInfo>();
        /// <summary>
        /// Refreshed on every load; SetVisibility and deletion edit this instance and save it.
        /// </summary>
        private JobPoco jobPoco;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.background_map_management);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.background_map), PlateauService.jobService.ActiveJob);
            LoadMaps();
        }

        protected override void FindViews()
        {
            maps = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.background_map_management_maps);
        }

        protected override void InitFields()
        {
            // SetVisibility is the adapter's callback for a ticked or unticked check box.
            mapsAdapter = new BackgroundMapAdapter(this, mapItems, SetVisibility);
            maps.Adapter = mapsAdapter;
        }

        protected override void InitConfig() { }

        protected override void InitViews()
        {
            maps.ItemClick += maps_ItemClick;
            maps.ItemLongClick += maps_ItemLongClick;
        }

        protected override void DestroyEvents()
        {
            if (maps != null)
            {
                maps.ItemClick -= maps_ItemClick;
                maps.ItemLongClick -= maps_ItemLongClick;
            }
        }

        protected override void DestroyObjects()
        {
            mapsAdapter.DisposeAdapter();
        }

        private void LoadMaps()
        {
            try
            {
                jobPoco = PlateauService.jobService.GetActiveJob();
                // The list is cleared before the job check, so with no open job it stays empty.
                mapItems.CollectionViewClear(mapsAdapter);
                if (jobPoco == null) return;
                mapItems.CollectionViewAddRange(mapsAdapter, jobPoco.DxfConfigurations.Select(x => new BackgroundMapInfo
                {
                    DatasetId = x.dataSetId,
                    Name = x.name,
                    ElementsNumber = PlateauService.dataService.GetGeometryNumberOfDataSet(x.dataSetId, false),
                    Visibility = x.visibility
                }));
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Null when the job no longer has a configuration for that data set; every caller then
        /// does nothing.
        /// </summary>
        private DxfConfiguration ConfigurationOf(BackgroundMapInfo info) => jobPoco.DxfConfigurations.FirstOrDefault(x => x.dataSetId == info.DatasetId);

        private void SetVisibility(int position, bool visible)
        {
            // position comes from the check box tag. Unticking the second row sets visibility
            // false both on the configuration with that row's data set id and on the row, then
            // saves.
            var configuration = ConfigurationOf(mapItems[position]);
            if (configuration == null) return;
            configuration.visibility = visible;
            mapItems[position].Visibility = visible;
            // The check box already shows the new state, so the adapter is not refreshed.
            PlateauService.jobService.Save(jobPoco);
        }

        private void maps_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var configuration = ConfigurationOf(mapItems[e.Position]);
            if (configuration == null) return;
            var intent = new Intent(this, typeof(DxfPropertiesActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // The properties screen gets a JSON copy of the configuration in edit mode, with this
            // screen as caller.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new DxfPropertiesParam { dxfConfiguration = configuration, type = OperationType.Edit, typeActivity = GetType() }));
            StartActivity(intent);
        }

        private void maps_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // The position is taken now because the delete action runs later, from the popup.
            int position = e.Position;
            BasePopupMethods.AlertSelect(this, new List<string> { Resources.GetString(Resource.String.delete) }, new List<Action>
            {
                () =>
                {
                    var configuration = ConfigurationOf(mapItems[position]);
                    if (configuration == null) return;
                    // The toast reports only this deletion. The adjust data set is deleted only
                    // when its id is positive, and the configuration is removed and the job saved
                    // either way.
                    bool deleted = PlateauService.dataService.DeleteDataSetWithFeatures(configuration.dataSetId);
                    if (configuration.dataSetIdAdjust > 0)
                        PlateauService.dataService.DeleteDataSetWithFeatures(configuration.dataSetIdAdjust);
                    jobPoco.DxfConfigurations.Remove(configuration);
                    PlateauService.jobService.Save(jobPoco);
                    BasePopupMethods.ToastShow(this, deleted ? Resource.String.delete_background_map_success : Resource.String.delete_background_map_failed);
                    // Reloading rebuilds the rows, so the remaining positions match the list
                    // again.
                    LoadMaps();
                }
            }, Resources.GetString(Resource.String.popupAlertActionTitle), null);
        }

        /// <summary>
        /// Rows of background maps: name, element count and a visibility check box.
        /// </summary>
        private class BackgroundMapAdapter : BaseAdapter<BackgroundMapInfo>
        {
            readonly Context context;
            readonly List<BackgroundMapInfo> datas;
            readonly Action<int, bool> onVisibilityChanged;

            public BackgroundMapAdapter(Context context, List<BackgroundMapInfo> datas, Action<int, bool> onVisibilityChanged)
            {
                this.context = context;
                this.datas = datas;
                this.onVisibilityChanged = onVisibilityChanged;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // The click handler is added once per inflated row and reads the position from the
                // tag when clicked, so a recycled row reports the position it was last bound to.
                if (convertView == null)
                {
                    convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.background_map_item, parent, false);
                    var visibility = convertView.FindViewById<CheckBox>(Resource.Id.background_map_item_visibility);
                    visibility.Click += (s, e) => onVisibilityChanged((int)visibility.Tag, visibility.Checked);
                }
                var check = convertView.FindViewById<CheckBox>(Resource.Id.background_map_item_visibility);
                // Set on every bind, because a recycled view may be showing another position.
                check.Tag = position;
                check.Checked = datas[position].Visibility;
                convertView.FindViewById<TextView>(Resource.Id.background_map_item_name).Text = datas[position].Name;
                convertView.FindViewById<TextView>(Resource.Id.background_map_item_elements_number).Text = datas[position].ElementsNumber.ToString(CultureInfo.InvariantCulture);
                return convertView;
            }

            public override int Count => datas.Count;
            /// <summary>
            /// No item id or Java object is given; the handlers work from the position in mapItems.
            /// </summary>
            public override long GetItemId(int position) => 0;
            public override Java.Lang.Object GetItem(int position) => null;
            public override BackgroundMapInfo this[int position] => datas[position];
        }
    }
}
