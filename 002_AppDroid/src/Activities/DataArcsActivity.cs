/*
 * Shows the arcs of one job in a list loaded in the background, and lets the user either pick an
 * arc to hand back to the calling activity or delete one after confirming. Navigation data arrives
 * as JSON in the intent and is read in Initialize before the base class runs, and InitConfig uses
 * it to find the job. Each service call runs as a task whose continuation is scheduled on the
 * calling thread's synchronization context, so the list, the adapter and the dialogs are only
 * touched there. Two progress dialogs cover loading and deleting, and DestroyObjects dismisses
 * both on teardown.
 */
using System;
using System.Collections.Generic;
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
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Droid.Activities
{
    [Activity(Label = "DataArcsActivity",Icon = "@drawable/ic_action_atom",ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection,ScreenOrientation = ScreenOrientation.Portrait)]
    public class DataArcsActivity : AtomBaseActivity
    {
        private ListView arcTable = null;
        private ListViewArcListAdapter arcTableAdapter = null;

        /// <summary>
        /// Job resolved from the navigation parameter; when the job service finds none it stays
        /// null and nothing is loaded.
        /// </summary>
        private JobPoco jobPoco = null;
        /// <summary>
        /// Backing list shared with the adapter; rows are removed by position after a successful
        /// delete, so its order must match the list view.
        /// </summary>
        private List<ArcPoco> arcs = null;

        private ProgressDialogView progress = null;
        private ProgressDialogView progressDelete = null;
        /// <summary>
        /// viewArcsType decides whether a tap returns a selection, and typeActivity is the
        /// component of the result intent.
        /// </summary>
        private ViewArcsParam arcsParam = null;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.DataArcsView);
        }

        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(
                    ActionBar, Resources.GetString(Resource.String.dataTableTitle),
                    PlateauService.jobService.ActiveJob);
            }
            // Read before base.Initialize so that anything run from there already sees arcsParam.
            arcsParam = JsonConvert.DeserializeObject<ViewArcsParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void DestroyEvents()
        {
            if (arcTable != null)
            {
                arcTable.ItemClick -= arcTable_ItemClick;
                arcTable.ItemLongClick -= arcTable_ItemLongClick;
            }
        }

        protected override void DestroyObjects()
        {
            if (progress != null)
            {
                progress.Dismiss();
            }

            if (progressDelete != null)
            {
                progressDelete.Dismiss();
            }
        }

        protected override void FindViews()
        {
            arcTable = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.dataArcList);
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.loading, true, false, null, false);
            progressDelete = new ProgressDialogView(this, Resource.String.deleting, true, false, null, false);
            arcs = new List<ArcPoco>();
        }

        protected override void InitConfig()
        {
            try
            {
                // Cleared first so that a repeated call does not append the new result to old
                // rows.
                arcs.Clear();
                jobPoco = PlateauService.jobService.GetJobInfo(arcsParam.jobPoco);
                if (jobPoco != null)
                {

                    // Arcs come back in the order the data-order setting picks and in the default
                    // coordinate system, with every feature flag and source type.
                    PlateauService.dataService.ListArcsOfJobAsync(jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 100000000)
                        .ContinueWith((x) =>
                        {
                            progress.Dismiss();
                            // A faulted or canceled task, a null result or an empty result leaves
                            // arcs empty and assigns no adapter, so arcTableAdapter stays null.
                            if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result != null && x.Result.Count > 0)
                            {
                                arcs.AddRange(x.Result);
                                arcTableAdapter = new ListViewArcListAdapter(this, arcs);
                                arcTable.Adapter = arcTableAdapter;
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    // Shown after the task is started; the continuation above dismisses it
                    // whatever the outcome.
                    progress.Show();
                }
            }
            catch (Exception e)
            {
                // Only exceptions thrown synchronously, such as while resolving the job or
                // starting the call, land here; a fault inside the task shows up only in its
                // status in the continuation.
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                Log.Logger<DataArcsActivity>(this).Error(e.ToString());
            }
        }

        protected override void InitViews()
        {
            arcTable.ItemClick += arcTable_ItemClick;
            arcTable.ItemLongClick += arcTable_ItemLongClick;
        }

        private void arcTable_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // In select mode the tapped arc goes back as JSON under NavBackKey with Result.Ok and
            // the activity closes; in any other mode a tap does nothing.
            if (arcsParam.viewArcsType == ViewArcsType.ViewAndSelect)
            {
                var intent = new Intent(this, arcsParam.typeActivity);
                intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(arcs[e.Position]));
                SetResult(Result.Ok, intent);
                Close();
            }
        }

        private void arcTable_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // The single option maps to the single action at the same index, which asks for
            // confirmation before deleting.
            BasePopupMethods.AlertSelect(this,
                new List<string>()
                {
                    Resources.GetString(Resource.String.delete)
                },
                new List<System.Action>()
                {
                    () =>
                    {
                        BasePopupMethods.AlertConfirm(this, Resource.String.judgementTitle, Resource.String.dataArcDelete,
                            () =>
                            {
                                try
                                {
                                    // e.Position is captured from the long click; the same index
                                    // picks the arc to delete and the row to drop afterwards.
                                    PlateauService.dataService.DeleteGeometryAsync(arcs[e.Position])
                                        .ContinueWith((t) =>
                                        {
                                            progressDelete.Dismiss();
                                            // The row is removed only when the task ran to
                                            // completion and the service reports a successful
                                            // status; otherwise the list stays as it was and the
                                            // user sees no message.
                                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion && t.Result.Status.IsSuccess())
                                            {
                                                arcs.RemoveAt(e.Position);
                                                arcTableAdapter.NotifyDataSetChanged();
                                            }
                                        }, TaskScheduler.FromCurrentSynchronizationContext());
                                    progressDelete.Show();
                                }
                                catch (Exception ex)
                                {
                                    if (progressDelete.IsShowing)
                                    {
                                        progressDelete.Dismiss();
                                    }
                                    Log.Logger<DataArcsActivity>(this).Error(ex.ToString());
                                }
                                return true;
                            });
                    },
                }, Resources.GetString(Resource.String.selectTitle), null);
        }
    }
}
