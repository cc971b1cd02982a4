/*
 * Lists road cross sections, read synchronously from the road service, and lets the user pick one
 * to return to the caller or delete one together with all of its points. Navigation data is read
 * from the intent in Initialize before the base class runs. Deletion runs in a background task
 * that removes the station point and then each left and right point. Only afterwards does a
 * continuation on the calling thread's synchronization context delete the cross-section record
 * itself and update the list. One progress dialog covers deletion and is dismissed in
 * DestroyObjects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Droid.Activities
{
    [Activity(Label = "DataCrossSectionsActivity",Icon = "@drawable/ic_action_atom",ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection,ScreenOrientation = ScreenOrientation.Portrait)]
    public class DataCrossSectionsActivity : AtomBaseActivity
    {
        ListView crossSectionTable = null;
        ListViewCrossSectionListAdapter crossSectionTableAdapter = null;

        /// <summary>
        /// Replaced, not cleared, in InitConfig; the adapter is built on the instance assigned
        /// there, so later removals must go through this same reference.
        /// </summary>
        private List<CrossSectionPoco> crossSections = null;
        /// <summary>
        /// viewCrossSectionsType decides whether a tap returns a selection; typeActivity is the
        /// component of the result intent.
        /// </summary>
        private ViewCrossSectionsParam param = null;
        private ProgressDialogView progressDelete = null;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.DataCrossSectionsView);
        }

        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(
                    ActionBar, Resources.GetString(Resource.String.dataCrossSectionsTableTitle),
                    PlateauService.jobService.ActiveJob);
            }

            param = JsonConvert.DeserializeObject<ViewCrossSectionsParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void DestroyEvents()
        {
            if (crossSectionTable != null)
            {
                crossSectionTable.ItemClick -= crossSectionTable_ItemClick;
                crossSectionTable.ItemLongClick -= crossSectionTable_ItemLongClick;
            }
        }

        protected override void DestroyObjects()
        {
            if (progressDelete != null)
            {
                progressDelete.Dismiss();
            }
        }

        protected override void FindViews()
        {
            crossSectionTable = BaseViewMethods.FindViewById<ListView>(
                viewList, this, Resource.Id.dataCrossSectionsList);
        }

        protected override void InitFields()
        {
            crossSections = new List<CrossSectionPoco>();
            progressDelete = new ProgressDialogView(this, Resource.String.deleting, true, false, null, false);
        }

        protected override void InitConfig()
        {
            try
            {
                // No loading dialog: listing is synchronous on the calling thread, ordered by the
                // data-order setting.
                crossSections = PlateauService.roadService.ListCrossSection(AtomMiscMethods.IsDataOrderDesending()).ToList();
                crossSectionTableAdapter = new ListViewCrossSectionListAdapter(this, crossSections);
                crossSectionTable.Adapter = crossSectionTableAdapter;
            }
            catch (Exception e)
            {
                // If listing throws, no adapter is set and the view stays empty, while
                // crossSections still holds the empty list from InitFields.
                Log.Logger<DataCrossSectionsActivity>(this).Error(e.ToString());
            }
        }

        protected override void InitViews()
        {
            crossSectionTable.ItemClick += crossSectionTable_ItemClick;
            crossSectionTable.ItemLongClick += crossSectionTable_ItemLongClick;
        }

        void crossSectionTable_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Only in ViewAndSelect mode does a tap send the cross section back as JSON under
            // NavBackKey with Result.Ok and close; other modes ignore taps.
            if (param.viewCrossSectionsType == ViewCrossSectionsType.ViewAndSelect)
            {
                var intent = new Intent(this, param.typeActivity);
                intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(crossSections[e.Position]));
                SetResult(Result.Ok, intent);
                Close();
            }
        }

        void crossSectionTable_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            BasePopupMethods.AlertSelect(this,
                new List<string>()
                {
                    Resources.GetString(Resource.String.delete)
                },
                new List<System.Action>()
                {
                    () =>
                    {
                        BasePopupMethods.AlertConfirm(this, Resource.String.judgementTitle, Resource.String.dataCrossSectionDelete,
                            () =>
                            {
                                // Point deletions run on a thread-pool thread so they don't block
                                // the UI; crossSections is read there through the captured
                                // position.
                                Task.Factory.StartNew(() =>
                                {
                                    //Remove Station Point
                                    PlateauService.dataService.DeleteGeometry(crossSections[e.Position].StationPoint.Id,
                                        crossSections[e.Position].StationPoint.DataSetId);

                                    //Remove Left Points
                                    foreach (var pointPoco in crossSections[e.Position].LeftPoints)
                                    {
                                        // A point gone already (an earlier try that failed) is skipped.
                                        if (PlateauService.dataService.GetPoint(pointPoco.Id, null, null) is PointPoco point)
                                            PlateauService.dataService.DeleteGeometry(pointPoco.Id, point.DataSetId);
                                    }

                                    //Remove Right Points
                                    foreach (var pointPoco in crossSections[e.Position].RightPoints)
                                    {
                                        // Right points get the same existence check, so a retry
                                        // after a partial failure deletes only what remains.
                                        if (PlateauService.dataService.GetPoint(pointPoco.Id, null, null) is PointPoco point)
                                            PlateauService.dataService.DeleteGeometry(pointPoco.Id, point.DataSetId);
                                    }
                                }).ContinueWith((t) =>
                                {
                                    // Dismissed first so the dialog closes on failure as well as
                                    // on success.
                                    progressDelete.Dismiss();
                                    // Any exception from a point deletion leaves the cross-section
                                    // record and its row in place, so the user can delete again
                                    // and the existence checks skip points already removed.
                                    if (t.IsFaulted)
                                    {
                                        Log.Logger<DataCrossSectionsActivity>(this).Error(t.Exception.ToString());
                                        return;
                                    }

                                    // The record goes only after all of its points are gone, and
                                    // before RemoveAt, which would shift what
                                    // crossSections[e.Position] refers to.
                                    PlateauService.roadService.DeleteCrossSection(crossSections[e.Position]);
                                    crossSections.RemoveAt(e.Position);
                                    crossSectionTableAdapter.NotifyDataSetChanged();
                                }, TaskScheduler.FromCurrentSynchronizationContext());
                                // Shown after the task starts; the continuation dismisses it.
                                progressDelete.Show();
                                return true;
                            });
                    },
                }, Resources.GetString(Resource.String.selectTitle), null);
        }
    }
}
