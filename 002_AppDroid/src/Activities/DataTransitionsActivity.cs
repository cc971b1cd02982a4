/*
 * Loads the transitions of the job given in a ViewTransitionsParam asynchronously and shows them
 * in a ListView, with a progress dialog displayed until the load finishes. The continuations for
 * both the load and a delete are scheduled on the UI synchronization context, so they can change
 * the list, the adapter and the dialogs directly. In ViewAndSelect mode, tapping a row returns
 * that transition as JSON to the caller's typeActivity and closes. A long press offers a single
 * Delete action. After confirmation it starts an asynchronous delete under a second progress
 * dialog, and the row is removed only if the returned status reports success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using Newtonsoft.Json;
using App.Services.Poco;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace App.Droid.Activities
{
    /// <summary>
    /// List of all the transitions of a job
    /// </summary>
    [Activity(Label = "DataTransitionsActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.LayoutDirection))]
    public class DataTransitionsActivity : AtomBaseActivity
    {
        /// <summary>
        /// Found in FindViews. Its click handlers are attached in InitViews and detached in
        /// DestroyEvents.
        /// </summary>
        private ListView transitionTable;
        /// <summary>
        /// Remains null until a load returns at least one transition.
        /// </summary>
        private ListViewTransitionListAdapter transitionTableAdapter = null;

        private JobPoco jobPoco = null;
        /// <summary>
        /// Created in InitFields and filled by the load continuation. The adapter holds this
        /// instance, and delete removes rows from it by position.
        /// </summary>
        private List<TransitionPoco> transtions = null;

        /// <summary>
        /// Shown while the transition list loads. The other dialog is shown only during a delete.
        /// </summary>
        private ProgressDialogView progress = null;
        private ProgressDialogView progressDelete = null;

        /// <summary>
        /// Deserialized from the NavToKey extra. Its jobPoco names the job to load and its
        /// viewTransitionsType controls tap behaviour.
        /// </summary>
        private ViewTransitionsParam transitionParam;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.TransitionsLayout);
        }
        protected override void Initialize()
        {
            if (this.ActionBar != null)
                AtomActionBarMethods.SetTitle(this.ActionBar, this.Resources.GetString(Resource.String.DataTransitionsActivityActionBarTitle), PlateauService.jobService.ActiveJob);

            transitionParam = JsonConvert.DeserializeObject<ViewTransitionsParam>(this.Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void DestroyEvents()
        {
            if (transitionTable != null)
            {
                transitionTable.ItemClick -= transitionTable_ItemClick;
                transitionTable.ItemLongClick -= transitionTable_ItemLongClick;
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
            transitionTable = viewList.FindViewById<ListView>(this, Resource.Id.TransitionTable);
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.ProgressDialogGetData, true, false, null, false, false);
            progressDelete = new ProgressDialogView(this, Resource.String.Traverse_Deleting, true, false, null, false, false);

            transtions = new List<TransitionPoco>();

        }

        protected override void InitConfig()
        {
            try
            {
                transtions.Clear();
                // If GetJobInfo returns null, no load starts, no dialog is shown and the list
                // stays empty.
                jobPoco = PlateauService.jobService.GetJobInfo(transitionParam.jobPoco);
                if (jobPoco != null)
                {
                    // TaskScheduler.FromCurrentSynchronizationContext is captured here on the UI
                    // thread, so the continuation can create the adapter and set it on the
                    // ListView. Show is called after the continuation is attached, and the
                    // continuation dismisses the dialog.
                    PlateauService.dataService.ListTransitionsOfJobAsync(jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs)
                        .ContinueWith(x =>
                        {
                            progress.Dismiss();
                            // Faulted or cancelled loads pass through without touching the list,
                            // apart from closing the dialog.
                            if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                            {
                                // An empty result leaves the ListView with no adapter at all, not
                                // an adapter over an empty list.
                                if (x.Result != null && x.Result.Count > 0)
                                {
                                    transtions.AddRange(x.Result);

                                    transitionTableAdapter = new ListViewTransitionListAdapter(this, transtions);
                                    transitionTable.Adapter = transitionTableAdapter;
                                }
                            }

                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    progress.Show();
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions thrown while starting the load close the dialog if it is already
                // visible, and are then logged.
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            transitionTable.ItemClick += transitionTable_ItemClick;
            transitionTable.ItemLongClick += transitionTable_ItemLongClick;
        }

        void transitionTable_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // In any other mode a tap has no effect.
            if (transitionParam.viewTransitionsType == ViewTransitionsType.ViewAndSelect)
            {
                Intent intent = new Intent(this, transitionParam.typeActivity);
                intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(transtions[e.Position]));
                this.SetResult(Result.Ok, intent);
                Close();
            }
        }


        void transitionTable_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            List<string> listItems = new List<string>()
            {
                this.Resources.GetString(Resource.String.Delete)
            };

            List<Action> listActions = new List<Action>()
            {
                () =>
                {
                    BasePopupMethods.AlertConfirm(this, Resource.String.Are_You_Sure, Resource.String.Are_you_sure_delete_transition, () =>
                    {
                        try
                        {
                            // The transition at the pressed position is deleted asynchronously.
                            // The continuation runs on the UI context, so it can change the list
                            // and adapter.
                            PlateauService.dataService.DeleteGeometryAsync(transtions[e.Position]).ContinueWith(t =>
                            {
                                progressDelete.Dismiss();
                                if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                                {
                                    // The row is removed only when the task completed and its
                                    // status reports success. A failed or faulted delete leaves
                                    // the list unchanged.
                                    if (t.Result.Status.IsSuccess())
                                    {
                                        transtions.RemoveAt(e.Position);
                                        transitionTableAdapter.NotifyDataSetChanged();
                                    }
                                }

                            }, 
                            TaskScheduler.FromCurrentSynchronizationContext());

                            progressDelete.Show();
                        }
                        catch (System.Exception ex)
                        {
                            // If starting the delete throws, the delete dialog is closed if
                            // visible and the error is logged.
                            if (progressDelete.IsShowing)
                            {
                                progressDelete.Dismiss();
                            }
                            this.Logger().Error(ex.ToString());
                        }
                        
                        // The confirm callback returns true whether or not the delete started.
                        return true;
                      
                    }, null, 0);
                }
            };

            BasePopupMethods.AlertSelect(this, listItems, listActions, this.Resources.GetString(Resource.String.Choice_title));
        }
    }
}
