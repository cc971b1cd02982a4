/*
 * Shows the job list, lets the user create, open, modify, close or delete jobs, and goes to site
 * calibration. The job service's list is copied into two parallel lists: jobPocos holds the job
 * data and jobInfo holds the display rows bound to the adapter. The active job is kept at index 0
 * and flagged, so a list position indexes both lists alike. Creating and opening go through
 * JobActivity with request codes, and OnActivityResult then reorders both lists so the returned
 * job is first and active. Deletion runs asynchronously and removes the same position from both
 * lists.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;
using static Brimeto.Ems.Cross.Log;
using AppResult = Android.App.Result;
using AppIntent = Android.Content.Intent;
using App.Droid.Utils;

namespace App.Droid.Activities
{
    /// <summary>
    /// The activity is locked to portrait and handles the listed configuration changes itself
    /// rather than being recreated.
    /// </summary>
    [Activity(Label = "JobManageActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class JobManageActivity : AtomBaseActivity
    {
        RelativeLayout newJob;
        ListView jobs;
        RelativeLayout siteCalibration;
        protected ListViewJobAdapter jobsAdapter;
        /// <summary>
        /// Job data in display order, parallel to jobInfo: jobPocos[i] is the job shown in row i.
        /// </summary>
        protected List<NamePoco> jobPocos;
        /// <summary>
        /// Each row's items[0] is the job name and items[1] its local update time, and isActive
        /// marks the active job.
        /// </summary>
        protected List<JobListItem> jobInfo;
        /// <summary>
        /// Shown while a job's data is being deleted and dismissed by the delete continuation.
        /// </summary>
        ProgressDialogView progress;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.job_manage);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (this.ActionBar != null)
            {
                // Refreshed on every resume, so the title follows any change to the active job
                // made in another screen.
                AtomActionBarMethods.SetTitle(this.ActionBar, Resources.GetString(Resource.String.job_contractmgr), PlateauService.jobService.ActiveJob ?? null);
            }
        }

        protected override void DestroyEvents()
        {
            if (jobs != null)
            {
                jobs.ItemClick -= jobs_ItemClick;
                jobs.ItemLongClick -= jobs_ItemLongClick;
            }
        }

        protected override void DestroyObjects()
        {
            if (progress != null)
            {
                progress.Dismiss();
            }
        }

        protected override void FindViews()
        {
            newJob = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.new_job);
            jobs = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.jobs);
            siteCalibration = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.site_calibration);
            // Site calibration is not offered for a GPS instrument.
            if (PlateauService.utilService.GetInstrumentType() == Brimeto.Ems.Bsi.Sensors.PositionInstrumentType.GPS)
            {
                siteCalibration.Visibility = ViewStates.Gone;
            }
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.loading, true);
            jobPocos = new List<NamePoco>();
            jobInfo = new List<JobListItem>();
        }

        protected override void InitConfig()
        {
            try
            {
                // Relies on jobs and jobInfo being set by FindViews and InitFields; if List
                // returns null, the adapter is bound to an empty jobInfo.
                var activeJob = PlateauService.jobService.GetActiveJob();
                jobPocos = PlateauService.jobService.List();
                if (jobPocos != null)
                {
                    if (activeJob != null) // if any active job exist
                    {
                        // move active job on top of the list
                        int index = 0; // active job index
                        // Linear search by name, stopping at the first match. Example: [A, B, C]
                        // with active C gives index 2; inserting at 0 gives [C, A, B, C] and
                        // removing index 3 leaves [C, A, B].
                        for (; index < jobPocos.Count; index++)
                        {
                            if (activeJob.Name == jobPocos[index].Name)
                            {
                                break;
                            }
                        }
                        // When no name matches, index equals Count and the order is left
                        // unchanged.
                        if (index < jobPocos.Count)
                        {
                            jobPocos.Insert(0, jobPocos[index]);
                            jobPocos.RemoveAt(index + 1);
                        }
                    }

                    foreach (var job_poco in jobPocos)
                    {
                        JobListItem jobItem = new JobListItem();
                        jobItem.items.Add(job_poco.Name);
                        // Converted to local time and formatted with the invariant culture, so the
                        // text does not follow the device locale.
                        jobItem.items.Add(job_poco.UpdateTime.ToLocalTime().ToString(CultureInfo.InvariantCulture));
                        // Every row whose name equals the active job's is flagged, while only the
                        // first such entry was moved to the top.
                        if (activeJob != null && activeJob.Name == job_poco.Name)
                        {
                            jobItem.isActive = true;
                        }
                        jobInfo.Add(jobItem);
                    }
                }
                jobsAdapter = new ListViewJobAdapter(this, jobInfo);
                jobs.Adapter = jobsAdapter;
            }
            catch (Exception e)
            {
                // Any failure is only logged, and the adapter may then never be set.
                Logger<JobManageActivity>(this).Error(e.ToString());
            }
        }

        protected override void InitViews()
        {
            newJob.Click += newJob_Click;
            jobs.ItemClick += jobs_ItemClick;
            jobs.ItemLongClick += jobs_ItemLongClick;
            siteCalibration.Click += siteCalibration_Click;
        }

        /// <summary>
        /// Navigate to the site calibration screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void siteCalibration_Click(object sender, EventArgs e)
        {
            // Calibration needs an active job whose coordinate system passes one of the two checks
            // in IsGridCoordSysExist; otherwise a warning is shown and nothing opens.
            JobPoco activeJob = PlateauService.jobService.GetActiveJob();
            // If active job is null or not has a grid coord sys than need a new grid coord system
            if (activeJob == null || (activeJob != null && !IsGridCoordSysExist(activeJob)))
            {
                BasePopupMethods.AlertOK(this, Resource.String.create_new_grid_calc_warning);
                return;
            }
            AppIntent nav = new AppIntent(this, typeof(SiteCalibrationActivity));
            // With ClearTop and SingleTop, an existing instance of the target in the task is
            // reused and the activities above it are removed.
            nav.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // The target receives the caller type and a New operation as JSON under NavToKey.
            nav.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new SiteCalibrationParam() { typeActivity = this.GetType(), type = OperationType.New }));
            this.StartActivity(nav);
        }

        /// <summary>
        /// True when the coordinate system exists or is the no-datum, no-projection case.
        /// </summary>
        private bool IsGridCoordSysExist(JobPoco activeJob)
        {
            if (AtomValidateMethods.IsCoordSysExist(activeJob.CoordSys))
            {
                return true;
            }

            if (AtomValidateMethods.IsNoDatumNoProjection(activeJob.CoordSys))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Create new job.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void newJob_Click(object sender, EventArgs e)
        {
            AppIntent nav = new AppIntent(this, typeof(JobActivity));
            // 4.0 Clear Activity Stack before starting next Activity.
            nav.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            nav.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new JobParam() { operationType = JobOperationType.New, typeActivity = this.GetType() }));
            // The created job comes back through OnActivityResult under the new_job request code.
            this.StartActivityForResult(nav, AtomRequestCode.new_job);
        }

        /// <summary>
        /// Select one of the jobs to active.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void jobs_ItemClick(object sender, ListView.ItemClickEventArgs e)
        {
            AppIntent nav = new AppIntent(this, typeof(JobActivity));
            // 4.0 Clear Activity Stack before starting next Activity.
            nav.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // e.Position indexes jobPocos directly, which holds only while jobPocos and jobInfo
            // keep the same order.
            nav.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new JobParam() { operationType = JobOperationType.Open, poco = jobPocos[e.Position], typeActivity = this.GetType() }));
            this.StartActivityForResult(nav, AtomRequestCode.open_job);
        }

        private void jobs_ItemLongClick(object sender, ListView.ItemLongClickEventArgs e)
        {
            // The row's displayed name is compared with the active job's name to decide whether
            // Close is offered.
            JobPoco activeJob = PlateauService.jobService.GetActiveJob();
            // If there are any active job and the selected job is the active one, then it can also be closed
            if (activeJob != null && jobInfo[e.Position].items[0] == activeJob.Name)
            {
                // The labels and actions are matched by position, so their order must stay
                // aligned.
                BasePopupMethods.AlertSelect(this,
                    new List<string> { Resources.GetString(Resource.String.job_modify), Resources.GetString(Resource.String.job_close), Resources.GetString(Resource.String.delete) },
                    new List<Action> {
                        () => { ModifyJob(e.Position); },
                        () => { CloseJob(); },
                        () => { DeleteItem(e.Position); },
                    },
                    Resources.GetString(Resource.String.job_select),
                    null);
            }
            else
            {
                BasePopupMethods.AlertSelect(this,
                    new List<string> { Resources.GetString(Resource.String.job_modify), Resources.GetString(Resource.String.delete) },
                    new List<Action> {
                        () => { ModifyJob(e.Position); },
                        () => { DeleteItem(e.Position); },
                    },
                    Resources.GetString(Resource.String.job_select),
                    null);
            }
        }

        private void ModifyJob(int position)
        {
            AppIntent nav = new AppIntent(this, typeof(JobActivity));
            // 4.0 Clear Activity Stack before starting next Activity.
            nav.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // Started without a result, so the list is not updated when the modify screen returns.
            nav.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new JobParam() { operationType = JobOperationType.Modify, poco = jobPocos[position] }));
            this.StartActivity(nav);
        }

        private void CloseJob()
        {
            // Nothing changes unless the service reports that the job was closed.
            if (PlateauService.jobService.CloseActiveJob())
            {
                // Modify the action bar title
                if (this.ActionBar != null)
                {
                    AtomActionBarMethods.SetTitle(this.ActionBar, Resources.GetString(Resource.String.job_contractmgr), PlateauService.jobService.ActiveJob ?? null);
                }
                if (jobInfo.Count > 0)
                {
                    // Only row 0 is unflagged, which relies on the active job being kept at the
                    // top.
                    jobInfo[0].isActive = false;
                    jobsAdapter.NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// Delete a selected job and all its related tables.
        /// </summary>
        /// <param name="position"></param>
        private void DeleteItem(int position)
        {
            // Deleting asks for confirmation once, and a second time when the job matches the
            // active job by both name and Id.
            BasePopupMethods.AlertConfirm(this, Resource.String.delete, Resource.String.delete_job_msg, () =>
             {
                 try
                 {
                     // If delete active job, active job will be closed.
                     if (PlateauService.jobService.ActiveJob != null
                     && PlateauService.jobService.ActiveJob.Name == jobPocos[position].Name
                     && PlateauService.jobService.ActiveJob.Id == jobPocos[position].Id)
                     {
                         // need to warning the user that the active job will be closed,then go on to delete it
                         BasePopupMethods.AlertConfirm(this, Resource.String.delete, Resource.String.delete_active_job_msg, () =>
                           {
                               DeleteHandler(position);
                               // DeleteHandler only starts the asynchronous delete, so the job is
                               // closed before the deletion finishes.
                               this.CloseJob();
                               return true;
                           });
                     }
                     else
                     {
                         DeleteHandler(position);
                     }
                 }
                 catch (Exception e)
                 {
                     Logger<JobManageActivity>(this).Error(e.ToString());
                 }

                 return true;
             });
        }

        private void DeleteHandler(int position)
        {
            // The job's related data is deleted first, and the job record itself only if that task
            // ran to completion. The continuation runs on the UI synchronization context, so it
            // can touch the adapter and show dialogs.
            AtomDataMethods.DeleteJobData(PlateauService.jobService.GetJobInfo(jobPocos[position])).ContinueWith((t) =>
              {
                  progress.Dismiss();
                  // IsCompleted is also true for faulted or canceled tasks, so Status decides
                  // whether the data deletion succeeded.
                  if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                  {
                      if (PlateauService.jobService.Delete(jobPocos[position]))
                      {
                          // The same position is removed from both lists to keep them parallel.
                          jobInfo.RemoveAt(position);
                          jobPocos.RemoveAt(position);
                          jobsAdapter.NotifyDataSetChanged();
                      }
                      else
                      {
                          BasePopupMethods.AlertOK(this, Resource.String.delete_job_fail);
                      }
                  }
                  else
                  {
                      BasePopupMethods.AlertOK(this, Resource.String.delete_data_fail);
                  }
              }, TaskScheduler.FromCurrentSynchronizationContext());
            // Shown after the continuation is attached, and dismissed by that continuation.
            progress.Show();
        }

        protected override void OnActivityResult(int requestCode, AppResult resultCode, AppIntent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.new_job)
                {
                    if (resultCode == AppResult.Ok)
                    {
                        // The created job is read back as JSON under NavBackKey and placed at the
                        // top as the new active job.
                        NamePoco namePoco = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));

                        jobPocos.Insert(0, namePoco);
                        // The previously active row, which is kept at index 0, loses its flag.
                        if (jobInfo.Count > 0 && jobInfo[0].isActive)
                        {
                            jobInfo[0].isActive = false;
                        }
                        JobListItem jobItem = new JobListItem();
                        jobItem.items.Add(namePoco.Name);
                        jobItem.items.Add(namePoco.UpdateTime.ToLocalTime().ToString(CultureInfo.InvariantCulture));
                        jobItem.isActive = true;
                        jobInfo.Insert(0, jobItem);

                        jobsAdapter.NotifyDataSetChanged();
                    }
                }
                else if (requestCode == AtomRequestCode.open_job)
                {
                    if (resultCode == AppResult.Ok)
                    {
                        NamePoco namePoco = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));

                        // The returned job is found by name; if it is not in the list, nothing
                        // changes.
                        int index = 0;
                        for (; index < jobPocos.Count; index++)
                        {
                            if (jobPocos[index].Name == namePoco.Name)
                            {
                                break;
                            }
                        }

                        if (index >= jobPocos.Count)
                        {
                            return;
                        }

                        // Moves the entry to the top, as in InitConfig.
                        jobPocos.Insert(0, jobPocos[index]);
                        jobPocos.RemoveAt(index + 1);

                        // The old top loses its flag, then the opened row is moved to index 0 and
                        // flagged. Example: with index 2, row 2 is inserted at 0 and the old copy,
                        // now at 3, is removed. With index 0 the same row is reinserted and
                        // removed, so it stays first and active.
                        jobInfo[0].isActive = false;
                        jobInfo.Insert(0, jobInfo[index]);
                        jobInfo[0].isActive = true;
                        jobInfo.RemoveAt(index + 1);

                        jobsAdapter.NotifyDataSetChanged();
                    }
                }
            }
            catch (Exception e)
            {
                // Failures, such as missing result data, are only logged and the list is left as
                // it was.
                Logger<JobManageActivity>(this).Error(e.ToString());
            }
        }
    }
}
