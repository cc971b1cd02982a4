/*
 * Shows the stored map preferences as two checkboxes and a spinner of tile source names, and saves
 * the edited values when OK is pressed. The navigation parameter is read from the intent in
 * Initialize. InitConfig and InitViews rely on the views that FindViews looks up and on the
 * adapter it attaches. The settings object loaded in InitConfig is kept in mapSettingsPoco and
 * updated in ok_Click. The chosen source always passes through the SelectedMapSourceItem setter,
 * which keeps the spinner and the stored name together.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    [Activity(Label = "MapSettingsActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize))]
    public class MapSettingsActivity : AtomBaseActivity
    {
        TableRow autoScrollRow;
        CheckBox autoScroll;
        TableRow onlineMapRow;
        CheckBox onlineMap;
        TableRow mapSourceRow;
        Spinner mapSource;
        Button ok;
        ArrayAdapter<string> mapSourceAdapter;
        /// <summary>
        /// Its typeActivity becomes the target of the result intent in ok_Click.
        /// </summary>
        ActivityNavParam param;
        /// <summary>
        /// Null when no settings were stored, in which case ok_Click creates a new object with
        /// default zoom levels.
        /// </summary>
        MapSettingsPoco mapSettingsPoco;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.MapSettings);
        }

        protected override void Initialize()
        {
            // The navigation parameter arrives as JSON in the intent extra stored under
            // ConstValue.NavToKey.
            param = JsonConvert.DeserializeObject<ActivityNavParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null) AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.Map_Settings), PlateauService.jobService.ActiveJob);
        }

        protected override void DestroyEvents()
        {
            // The null check covers a FindViews call that threw before ok was assigned.
            if (ok != null) ok.Click -= ok_Click;
        }

        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(mapSourceAdapter);
        }

        protected override void FindViews()
        {
            try
            {
                autoScrollRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.autoScrollRow);
                autoScroll = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.autoScroll);
                onlineMapRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.onlineMapRow);
                onlineMap = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.onlineMap);
                mapSourceRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.mapSourceRow);
                mapSource = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.mapSource);
                // The collapsed spinner and its drop-down rows use different layouts, but both
                // read their entries from MapSourceItems.
                mapSourceAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerSelectedTeamSpinner, MapSourceItems);
                mapSourceAdapter.SetDropDownViewResource(Resource.Layout.SpinnerTeamSpinner);
                mapSource.Adapter = mapSourceAdapter;
                ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.ok);
            }
            catch (Exception ex)
            {
                // Failures are only logged, so any view after the failing lookup stays null.
                Log.Logger<MapSettingsActivity>(this).Error(ex.ToString());
            }
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
            mapSettingsPoco = PlateauService.utilService.GetMapSettings();
            if (mapSettingsPoco != null)
            {
                autoScroll.Checked = mapSettingsPoco.AutoScroll;
                onlineMap.Checked = mapSettingsPoco.OnlineMap;
                // The source row is shown only when the online map is on; after this,
                // OnlineMap_CheckedChange keeps the row in step.
                mapSourceRow.Visibility = onlineMap.Checked ? ViewStates.Visible : ViewStates.Gone;
                // Assigning through the property moves the spinner to the stored source, and the
                // field is set only if that move succeeds.
                SelectedMapSourceItem = mapSettingsPoco.MapSource;
            }
        }

        protected override void InitViews()
        {
            autoScrollRow.Click += AutoScrollRow_Click;
            onlineMapRow.Click += OnlineMapRow_Click;
            // Visibility follows the checkbox's change event rather than the row click, so both a
            // tap on the row and a tap on the box update it.
            onlineMap.CheckedChange += OnlineMap_CheckedChange;
            mapSource.ItemSelected += MapSource_ItemSelected;
            ok.Click += ok_Click;
        }

        private void AutoScrollRow_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Toggling here lets the whole row act as the checkbox.
                autoScroll.Checked = !autoScroll.Checked;
            }
            catch (Exception ex)
            {
                Log.Logger<MapSettingsActivity>(this).Error(ex.ToString());
            }
        }

        private void OnlineMapRow_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Changing Checked raises CheckedChange, which shows or hides the source row.
                onlineMap.Checked = !onlineMap.Checked;
            }
            catch (Exception ex)
            {
                Log.Logger<MapSettingsActivity>(this).Error(ex.ToString());
            }
        }

        private void OnlineMap_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                mapSourceRow.Visibility = e.IsChecked ? ViewStates.Visible : ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Log.Logger<MapSettingsActivity>(this).Error(ex.ToString());
            }
        }

        private void MapSource_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // A Tag equal to the selected position skips the setter, and a null Tag always
                // passes. For example, with Tag 1, position 1 is skipped, while position 0 sets
                // "DigitalGlobe Imagery".
                if ((sender as Spinner).Tag == null || (int)(sender as Spinner).Tag != e.Position)
                {
                    SelectedMapSourceItem = MapSourceItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Log.Logger<MapSettingsActivity>(this).Error(ex.ToString());
            }
        }

        private void ok_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (mapSettingsPoco == null)
                {
                    mapSettingsPoco = new MapSettingsPoco();
                    // Both zoom levels start at 18 for new settings. Existing settings keep their
                    // zoom levels because only the three edited fields are overwritten below.
                    mapSettingsPoco.ZoomLevel = 18;
                    mapSettingsPoco.RoadMapZoomLevel = 18;
                }

                mapSettingsPoco.AutoScroll = autoScroll.Checked;
                mapSettingsPoco.OnlineMap = onlineMap.Checked;
                mapSettingsPoco.MapSource = SelectedMapSourceItem;
                PlateauService.utilService.SetMapSettings(mapSettingsPoco);

                // The result intent targets the activity type from the navigation parameter and is
                // returned with Result.Ok before closing.
                var intent = new Intent(this, param.typeActivity);
                SetResult(Result.Ok, intent);
                Close();
            }
            catch (Exception ex)
            {
                Log.Logger<MapSettingsActivity>(this).Error(ex.ToString());
            }
        }

        // The tile services the map control knows by name (MapControl.GetKnownTileSource).
        public List<string> MapSourceItems { get; set; } = new List<string>() { "DigitalGlobe Imagery", "Brimeto Mapview" };

        /// <summary>
        /// Stays null until a spinner selection succeeds, so saving before any selection stores a
        /// null MapSource.
        /// </summary>
        string selectedMapSourceItem;
        public string SelectedMapSourceItem
        {
            get { return selectedMapSourceItem; }
            set
            {

                // Finds the name's index in MapSourceItems and asks the spinner to select it. The
                // field changes only when SetSpinnerSelection returns true.
                if (BaseViewMethods.SetSpinnerSelection(mapSource, BaseCollectionMethods.GetConstIndex<string>(MapSourceItems, value)))
                {
                    selectedMapSourceItem = value;
                }
            }
        }
    }
}
