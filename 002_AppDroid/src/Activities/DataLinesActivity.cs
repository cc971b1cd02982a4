/*
 * Lists the lines of one job, loaded in the background, and lets the user pick a line to return to
 * the calling activity or delete one after confirming. Each loaded line is wrapped in a LineCheck
 * with IsChecked false; the adapter works on these wrappers, while selection and deletion use the
 * wrapped line. Navigation data comes from the intent in Initialize, before the base class runs,
 * and InitConfig loads the lines of its job. Service tasks continue on the calling thread's
 * synchronization context, where the list, the adapter and the loading and deleting dialogs are
 * updated.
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
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Droid.Activities
{
    [Activity(Label = "DataLinesActivity",Icon = "@drawable/ic_action_atom",ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection,ScreenOrientation = ScreenOrientation.Portrait)]
    public class DataLinesActivity : AtomBaseActivity
    {
        ListView lineTable = null;
        ListViewLineListAdapter lineTableAdapter = null;

        private JobPoco jobPoco = null;
        /// <summary>
        /// Wrappers shown by the adapter, each pairing a line with a check flag; positions in this
        /// list match rows in lineTable.
        /// </summary>
        private List<LineCheck> checkLines = null;

        private ProgressDialogView progress = null;
        private ProgressDialogView progressDelete = null;
        private ViewLinesParam linesParam = null;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.DataLinesView);
        }

        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(
                    ActionBar, Resources.GetString(Resource.String.dataLinesTableTitle),
                    PlateauService.jobService.ActiveJob);
            }
            // Read before base.Initialize so that linesParam is set for anything run from there.
            linesParam = JsonConvert.DeserializeObject<ViewLinesParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void DestroyEvents()
        {
            if (lineTable != null)
            {
                lineTable.ItemClick -= lineTable_ItemClick;
                lineTable.ItemLongClick -= lineTable_ItemLongClick;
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
            lineTable = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.dataLinesList);
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.loading, true, false, null, false);
            progressDelete = new ProgressDialogView(this, Resource.String.deleting, true, false, null, false);
            checkLines = new List<LineCheck>();
        }

        protected override void InitConfig()
        {
            try
            {
                // Clearing keeps a repeated call from appending to old rows.
                checkLines.Clear();
                jobPoco = PlateauService.jobService.GetJobInfo(linesParam.jobPoco);
                if (jobPoco != null)
                {
                    // Lines come back in the order the data-order setting picks and in the default
                    // coordinate system, with every feature flag and source type.
                    PlateauService.dataService.ListLinesOfJobAsync(jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 100000000)
                        .ContinueWith((x) =>
                        {
                            progress.Dismiss();
                            // A faulted or canceled task, a null result or an empty result leaves
                            // checkLines empty and assigns no adapter.
                            if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result != null && x.Result.Count > 0)
                            {
                                // Every line starts unchecked; for example, three returned lines
                                // become three LineCheck rows, all with IsChecked false.
                                checkLines.AddRange(x.Result.Select(t => new LineCheck() { line = t, IsChecked = false }).ToList());
                                lineTableAdapter = new ListViewLineListAdapter(this, checkLines);
                                lineTable.Adapter = lineTableAdapter;
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    // Shown once the task has started; the continuation dismisses it.
                    progress.Show();
                }
            }
            catch (Exception e)
            {
                // Only synchronous failures, such as resolving the job, reach here; errors inside
                // the task only change its status.
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                Log.Logger<DataLinesActivity>(this).Error(e.ToString());
            }
        }

        protected override void InitViews()
        {
            lineTable.ItemClick += lineTable_ItemClick;
            lineTable.ItemLongClick += lineTable_ItemLongClick;
        }

        private void lineTable_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Select mode returns the wrapped line, not the LineCheck, as JSON under NavBackKey
            // with Result.Ok and closes; other modes ignore taps.
            if (linesParam.viewLinesType == ViewLinesType.ViewAndSelect)
            {
                var intent = new Intent(this, linesParam.typeActivity);
                intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(checkLines[e.Position].line));
                SetResult(Result.Ok, intent);
                Close();
            }
        }

        private void lineTable_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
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
                        BasePopupMethods.AlertConfirm(this, Resource.String.judgementTitle, Resource.String.dataLineDelete,
                            () =>
                            {
                                try
                                {
                                    // The line wrapped at the captured position is deleted, and
                                    // the same index removes the row once the service reports
                                    // success.
                                    PlateauService.dataService.DeleteGeometryAsync(checkLines[e.Position].line)
                                        .ContinueWith((t) =>
                                        {
                                            progressDelete.Dismiss();
                                            // On a fault, a cancellation or an unsuccessful status
                                            // the row stays and the user sees no message.
                                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion && t.Result.Status.IsSuccess())
                                            {
                                                checkLines.RemoveAt(e.Position);
                                                lineTableAdapter.NotifyDataSetChanged();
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
                                    Log.Logger<DataLinesActivity>(this).Error(ex.ToString());
                                }
                                return true;
                            });
                    },
                }, Resources.GetString(Resource.String.selectTitle), null);
        }
    }
}
