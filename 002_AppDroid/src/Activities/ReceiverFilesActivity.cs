/*
 * Lists the files stored on the connected receiver and lets the user download one, delete one or
 * delete all of them. On start, InitConfig subscribes to download progress and asks the receiver
 * service for file infos. A loading dialog shows meanwhile, and the results are bound to a
 * ListViewFileListAdapter on the UI context. A long press on a row opens a command menu whose
 * three entries map by index to three actions. Each action starts an asynchronous receiver call,
 * shows a progress dialog and reports the outcome by toast or alert when the task ends. An action
 * bar button opens the local download directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Core.Poco;
using Android.Content;
using Microsoft.AppCenter.Crashes;

namespace App.Droid.Activities
{
    [Activity(Label = "DataLinesActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class ReceiverFilesActivity : AtomBaseActivity
    {
        private ListView fileTable;
        /// <summary>
        /// Created only when a non-empty file list arrives; otherwise it stays null.
        /// </summary>
        private ListViewFileListAdapter fileTableAdapter;

        private ProgressDialogView progressLoading;
        private ProgressDialogView progressDelete;
        private ProgressDialogView progressDownload;

        /// <summary>
        /// Rows shown in fileTable; long-press positions index into this list, and the delete
        /// results update it directly.
        /// </summary>
        List<ReceiverFileInfo> files = null;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ReceiverFile);
        }

        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                // A single action bar button that opens the download folder.
                actions = new List<CustomViewAction>() { 
                    new CustomViewAction(Resource.Drawable.db_upload, ShowDownloadFolder)
                };

                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.ActionBarActionViewImageView_ImageView, actions);
            }
            base.Initialize();
        }

        private void ShowDownloadFolder(object sender, EventArgs e)
        {
            BaseFileMethods.OpenFolder(this, PlateauService.receiverService.DownloadDirectory);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.Msg_ReceiverDownload), PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        {
            if (fileTable != null)
            {
                fileTable.ItemLongClick -= FileTable_ItemLongClick;
            }
            // Matches the subscription made in InitConfig, so the service stops calling into this
            // activity after teardown.
            PlateauService.receiverService.OnDownloadFileProgress -= InstrumentService_OnDownloadFileProgress;
        }

        protected override void DestroyObjects()
        {
            if (progressLoading != null)
            {
                progressLoading.Dismiss();
            }
            if (progressDelete != null)
            {
                progressDelete.Dismiss();
            }
            if (progressDownload != null)
            {
                progressDownload.Dismiss();
            }
        }

        protected override void FindViews()
        {
            fileTable = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.receiver_File);
        }

        protected override void InitFields()
        {
            progressLoading = new ProgressDialogView(this, Resource.String.Msg_Reading, true, false, null);
            progressDelete = new ProgressDialogView(this, Resource.String.Msg_Deleting, true, false, null);
            // Only this dialog can be cancelled, and its cancel callback asks the service to stop
            // the running download.
            progressDownload = new ProgressDialogView(this, Resource.String.Msg_Downloading, true, true, (o, e) => { PlateauService.receiverService.CancelDownloadReceiverFile(); });
        }

        protected override void InitConfig()
        {
            try
            {
                PlateauService.receiverService.OnDownloadFileProgress += InstrumentService_OnDownloadFileProgress;
                // The continuation is scheduled on the calling UI thread's synchronization
                // context, so it can dismiss the dialog and set the list adapter directly.
                PlateauService.receiverService.GetReceiverFileInfos().ContinueWith((x) =>
                {
                    progressLoading.Dismiss();
                    // A faulted or cancelled task, a null result and an empty list all leave the
                    // list without an adapter; the only visible sign is that the loading dialog
                    // closes.
                    if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result != null && x.Result.Count > 0)
                    {
                        files = x.Result.ToList();
                        fileTableAdapter = new ListViewFileListAdapter(this, files);
                        fileTable.Adapter = fileTableAdapter;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
                progressLoading.Show();
            }
            catch (Exception ex)
            {
                // Reached when starting the request throws; the dialog is closed if it is showing
                // and the error is logged.
                if (progressLoading.IsShowing)
                {
                    progressLoading.Dismiss();
                }
                Log.Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Progress arrives as a percentage, possibly off the UI thread, so the update is posted to
        /// the UI thread. Only values from 1 to 100 change the text; for 42 the message becomes the
        /// downloading text followed by (42%).
        /// </summary>
        private void InstrumentService_OnDownloadFileProgress(int obj)
        {
            RunOnUiThread(() =>
            {
                if (progressDownload != null && obj > 0 && obj <= 100)
                {
                    progressDownload.SetMessage(Resources.GetString(Resource.String.Msg_Downloading) + "(" + obj + "%)");
                }
            });
        }

        protected override void InitViews()
        {
            fileTable.ItemLongClick += FileTable_ItemLongClick;
        }

        /// <summary>
        /// All three actions capture e.Position and use it to index files, both when they start and
        /// when their tasks complete.
        /// </summary>
        private void FileTable_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            ReceiverFilesActivity activity = this;

            // The menu labels and the actions list share indices: 0 downloads the file, 1 deletes
            // the pressed file and 2 deletes all files.
            List<string> alertItems = new List<string> { Resources.GetString(Resource.String.Msg_Cmd_Download), Resources.GetString(Resource.String.str_DeleteFile), Resources.GetString(Resource.String.str_DeleteAllFiles) };
            List<Action> actions = new List<Action>();
            actions.Add(() =>
            {
                try
                {
                    // Downloads the pressed row's file into the receiver service's download
                    // directory.
                    PlateauService.receiverService.DownloadReceiverFile(files[e.Position].FileName, PlateauService.receiverService.DownloadDirectory).ContinueWith((t) =>
                    {
                        progressDownload.Dismiss();
                        // A task that faulted or was cancelled gets the same failure alert as a
                        // reported failure.
                        if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                        {
                            if (t.Result.IsSuccess())
                            {
                                // Restores the plain message so the next download does not start
                                // by showing the previous percentage.
                                progressDownload.SetMessage(Resources.GetString(Resource.String.Msg_Downloading));
                                BasePopupMethods.ToastShow(this, Resource.String.Msg_DownloadReceiverFileSucceeded, ToastLength.Short);
                                // Passes the full local path of the downloaded file to
                                // FourceFileVisble.
                                AtomMiscMethods.FourceFileVisble(this, new[] { Path.Combine(PlateauService.receiverService.DownloadDirectory, files[e.Position].FileName) });
                            }
                            else
                            {
                                BasePopupMethods.AlertOK(this, Resource.String.Msg_DownloadReceiverFileFailure);
                            }
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.Msg_DownloadReceiverFileFailure);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                    // The dialog is shown after the continuation is registered, and the
                    // continuation dismisses it whatever the outcome.
                    progressDownload.Show();
                }
                catch (Exception ex)
                {
                    // Handles exceptions thrown while starting the download: it closes the dialog
                    // if it is open, logs the error and shows the failure alert.
                    if (progressDownload.IsShowing)
                    {
                        progressDownload.Dismiss();
                    }
                    Log.Logger(this).Error(ex.ToString());
                    BasePopupMethods.AlertOK(this, Resource.String.Msg_DownloadReceiverFileFailure);
                }
            });
            actions.Add(() =>
            {
                try
                {
                    PlateauService.receiverService.DeleteFile(files[e.Position].FileName).ContinueWith((t) =>
                    {
                        progressDelete.Dismiss();
                        if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                        {
                            if (t.Result.IsSuccess())
                            {
                                // Removes the deleted row from files at the captured position and
                                // tells the adapter to refresh.
                                files.RemoveAt(e.Position);
                                fileTableAdapter.NotifyDataSetChanged();
                                BasePopupMethods.ToastShow(this, Resource.String.Msg_DeleteReceiverFileSuccess, ToastLength.Short);
                            }
                            else
                            {
                                BasePopupMethods.AlertOK(this, Resource.String.Msg_DeleteReceiverFileFailed);
                            }
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.Msg_DeleteReceiverFileFailed);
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
                    Log.Logger(this).Error(ex.ToString());
                    BasePopupMethods.AlertOK(this, Resource.String.Msg_DeleteReceiverFileFailed);
                }
            });
            actions.Add(() =>
            {
                try
                {
                    // Deletes every file on the receiver; on success the local list is emptied to
                    // match.
                    PlateauService.receiverService.DeleteAllFiles().ContinueWith((t) =>
                    {
                        progressDelete.Dismiss();
                        if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                        {
                            if (t.Result.IsSuccess())
                            {
                                files.Clear();
                                fileTableAdapter.NotifyDataSetChanged();
                                BasePopupMethods.ToastShow(this, Resource.String.Msg_DeleteAllReceiverFilesSuccess, ToastLength.Short);
                            }
                            else
                            {
                                BasePopupMethods.AlertOK(this, Resource.String.Msg_DeleteAllReceiverFilesFailed);
                            }
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.Msg_DeleteAllReceiverFilesFailed);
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
                    Log.Logger(this).Error(ex.ToString());
                    BasePopupMethods.AlertOK(this, Resource.String.Msg_DeleteAllReceiverFilesFailed);
                }
            });
            // Shows the command menu under the commands title; choosing an entry runs the action
            // at the same index.
            BasePopupMethods.AlertSelect(activity, alertItems, actions, Resources.GetString(Resource.String.Msg_Commands), null);
        }
    }
}
