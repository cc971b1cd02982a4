/*
 * Lists every road from the road service in a ListView, wrapping each one as an unchecked
 * RoadCheck and sorting by the app's data-order setting. The ViewRoadsParam read from the NavToKey
 * extra sets the tap behaviour. In View mode a tap opens RoadActivity for that row. In
 * ViewAndSelect mode a tap returns the road's name to the caller and closes. Outside
 * ViewAndSelect, a long press offers Edit, which opens RoadActivity for a result, and Delete,
 * which asks for confirmation first. The checkRoads list instance is shared with the adapter.
 * Deletions and reloads after an edit change that list in place and then notify the adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using Path = System.IO.Path;
using App.Droid.Methods;
using Brimeto.Ems.Cross;
using Brimeto.Ssi.Components.Controller;
using App.Services.Utils;
using App.Droid.Utils;
using App.Droid.Adapters;
using Newtonsoft.Json;
using App.Services.Poco;

namespace App.Droid.Activities
{
    /// <summary>
    /// List of all the roads
    /// </summary>
    [Activity(Label = "DataRoadsActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.LayoutDirection))]
    public class DataRoadsActivity : AtomBaseActivity
    {
        /// <summary>
        /// Found in FindViews. Its click handlers are attached in InitViews and detached in
        /// DestroyEvents.
        /// </summary>
        private ListView roadTable;
        private ListViewRoadListAdapter roadTableAdapter;
        /// <summary>
        /// Created once in InitFields and handed to the adapter in InitConfig. Later reloads clear
        /// and refill this same instance instead of replacing it, so NotifyDataSetChanged is enough
        /// to update the rows.
        /// </summary>
        private List<RoadCheck> checkRoads = null;
        private ProgressDialogView progress = null;
        /// <summary>
        /// Deserialized from the NavToKey extra. Its viewRoadsType selects between View and
        /// ViewAndSelect behaviour, and its typeActivity is the component of the result intent.
        /// </summary>
        private ViewRoadsParam param;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.RoadsLayout);
        }

        protected override void Initialize()
        {
            param = JsonConvert.DeserializeObject<ViewRoadsParam>(this.Intent.GetStringExtra(ConstValue.NavToKey));

            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The title is set on every resume, so it reflects the job that is active at that
            // moment.
            if (this.ActionBar != null)
                AtomActionBarMethods.SetTitle(this.ActionBar, this.Resources.GetString(Resource.String.DataRoadsActivityActionBarTitle), PlateauService.jobService.ActiveJob);
        }

        protected override void DestroyEvents()
        {
            if (roadTable != null)
            {
                roadTable.ItemClick -= roadTable_ItemClick;
                roadTable.ItemLongClick -= roadTable_ItemLongClick;
            }
        }

        protected override void DestroyObjects()
        {
            if (roadTableAdapter != null)
            {
                BaseDisposeMethods.DisposeAdapter(roadTableAdapter);
            }
            if (progress != null)
            {
                progress.Dismiss();
            }
        }

        protected override void FindViews()
        {
            roadTable = viewList.FindViewById<ListView>(this, Resource.Id.RoadTable);
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.Delete, true, false, null, false, false);

            checkRoads = new List<RoadCheck>();

        }

        protected override void InitConfig()
        {
            try
            {
                checkRoads.Clear();
                // IsDataOrderDesending picks the sort direction. Row positions below match this
                // order.
                IEnumerable<RoadPoco> roads = PlateauService.roadService.ListRoad(AtomMiscMethods.IsDataOrderDesending());
                // Every road starts unchecked.
                checkRoads.AddRange(roads.Select(x => new RoadCheck() { road = x, IsChecked = false }).ToList());

                roadTableAdapter = new ListViewRoadListAdapter(this, checkRoads);
                roadTable.Adapter = roadTableAdapter;
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            roadTable.ItemClick += roadTable_ItemClick;
            roadTable.ItemLongClick += roadTable_ItemLongClick;
        }
        void roadTable_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (param.viewRoadsType == ViewRoadsType.View)
            {
                Intent intent = new Intent(this, typeof(RoadActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);

                // The id sent to RoadActivity is the row position e.Position, not a road name or
                // key.
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ActivityNavParam { type = OperationType.View, id = e.Position }));

                StartActivity(intent);
            }
            else if (param.viewRoadsType == ViewRoadsType.ViewAndSelect)
            {
                Intent intent = new Intent(this, param.typeActivity);
                // Only the road's Name string is returned under NavBackKey, not a JSON object.
                intent.PutExtra(ConstValue.NavBackKey, checkRoads[e.Position].road.Name);
                this.SetResult(Result.Ok, intent);
                Close();
            }
        }


        void roadTable_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                // In ViewAndSelect mode a long press does nothing, so selection cannot edit or
                // delete roads.
                if (param.viewRoadsType != ViewRoadsType.ViewAndSelect)
                {
                    List<string> listItems =
                        new List<string>()
                    {
                        this.Resources.GetString(Resource.String.Edit) ,
                        this.Resources.GetString(Resource.String.Delete) 
                    };

                    // Actions are matched to listItems by index: the first opens the editor and
                    // the second deletes.
                    List<Action> listActions = new List<Action>()
                {
                    () =>
                    {
                        var road = checkRoads[e.Position].road;

                        Intent intent = new Intent(this, typeof(RoadActivity));
                        intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);

                        intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ActivityNavParam {type = OperationType.Edit, id = e.Position}));
                        
                        // Started with edit_road, so OnActivityResult knows to reload the list
                        // when the editor returns.
                        this.StartActivityForResult(intent, AtomRequestCode.edit_road);
                    },
                    () =>
                    {
                        BasePopupMethods.AlertConfirm(this, Resource.String.Are_You_Sure, Resource.String.Are_you_sure_delete_road, () =>
                        {
                            // Deletion is by road name. The row is removed from checkRoads only
                            // when the service reports success, and the confirm callback returns
                            // true either way.
                            bool isSuccess = PlateauService.roadService.DeleteRoad(new NamePoco() { Name = checkRoads[e.Position].road.Name });
                            
                            if (isSuccess)
                            {
                                checkRoads.RemoveAt(e.Position);
                                roadTableAdapter.NotifyDataSetChanged();
                            }
                            
                            return true;
                        }, null, 0);
                    }
                };

                    BasePopupMethods.AlertSelect(this, listItems, listActions, this.Resources.GetString(Resource.String.Choice_title));
                }
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The reload runs for any result code of edit_road, so a cancelled edit also rebuilds
            // the list from the service.
            if (requestCode == AtomRequestCode.edit_road)
            {
                checkRoads.Clear();
                IEnumerable<RoadPoco> roads = PlateauService.roadService.ListRoad(AtomMiscMethods.IsDataOrderDesending());
                checkRoads.AddRange(roads.Select(x => new RoadCheck() { road = x, IsChecked = false }).ToList());
                roadTableAdapter.NotifyDataSetChanged();
            }
        }
    }
}
