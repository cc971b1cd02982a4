/*
 * Lets the user export the active job to a tender_2020 file in a folder they choose. The base
 * activity's setup hooks bind the views, build the progress dialog, put the file list into export
 * mode and load the active job into jobPoco. The Export click handler builds a file name, stops if
 * that name is already listed, gathers the job's reference records and starts the asynchronous
 * export. A continuation on the UI thread closes the dialog, reports the outcome and refreshes the
 * listing, while Expand changes the folder that later exports write to.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    [Activity(Label = "ExportFileActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Locked, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    public class ExportFileActivity : AtomBaseActivity
    {
        private EditText fileName;
        private Button startExport;
        private ImageView expandView;
        private ImportExportFileListView fileList;
        /// <summary>
        /// Active job loaded in InitConfig; Export reads only its Name and fetches the job again
        /// for the export itself.
        /// </summary>
        private Services.Poco.JobPoco jobPoco;
        private ProgressDialogView progress;

        /// <summary>
        /// A new source is created for every export, and its token is handed to the export service.
        /// </summary>
        private CancellationTokenSource cancelTokenSrcExport;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ExportFile);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.tender_2020_export), PlateauService.jobService.ActiveJob);
            }
            // Relists on every resume, so the listing shows files that were created or removed
            // while another screen was in front.
            fileList.ListFiles(FileExt.tender_2020);
        }

        protected override void DestroyEvents()
        {
            // The null checks let teardown run even when FindViews never assigned these views.
            if (startExport != null)
            {
                startExport.Click -= Export;
            }
            if (expandView != null)
            {
                expandView.Click -= Expand;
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
            fileName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.export_file_name);
            fileName.SetHint(Resource.String.hint_file);

            startExport = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.start_survey);

            expandView = BaseViewMethods.FindViewById<ImageView>(viewList, this, Resource.Id.export_file_expand);

            fileList = BaseViewMethods.FindViewById<ImportExportFileListView>(viewList, this, Resource.Id.export_file_list);
        }

        protected override void InitFields()
        {
            // Built once and reused: each export shows it, and either the continuation or the
            // error handler dismisses it.
            progress = new ProgressDialogView(this, Resource.String.reading_data, true, false, null, false, false,
                (int)ProgressDialogStyle.Horizontal, 1, false);
        }

        protected override void InitConfig()
        {
            try
            {
                fileList.ImportExportType = ImportExport.Export;
                fileList.ListFiles(FileExt.tender_2020);

                jobPoco = PlateauService.jobService.GetActiveJob();
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the screen still opens; on any exception here jobPoco
                // is not assigned.
                Logger<ExportFileActivity>(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            startExport.Click += Export;
            expandView.Click += Expand;
        }

        /// <summary>
        /// Returns the job's own coordinate system id when it exists, the default CRS id for a
        /// grid-scale system, and 0 otherwise; the first check that passes wins, so a system
        /// passing both returns its own id.
        /// </summary>
        private int GetJobSridExport(Services.Poco.JobPoco jobPoco)
        {
            if (AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys))
            {
                return jobPoco.CoordSys.GetId(PlateauService.coordSysService);
            }
            else if (AtomValidateMethods.IsGridScale(jobPoco.CoordSys))
            {
                return PlateauService.coordSysService.DefaultCrs.Id;
            }
            return 0;
        }

        private void Export(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);

                var given_file_name = string.IsNullOrWhiteSpace(fileName.Text) ? jobPoco.Name : fileName.Text;
                // Both sides are lowercased, so an existing "JOB1.abc" blocks a new "job1.abc".
                var infoList = fileList.FileItems.Select(x => x.Name.ToLowerInvariant()).ToList();

                // Drops the first character of the extension constant; for instance, the name
                // "Job1" with a constant "*.abc" gives "Job1.abc".
                var filename = $"{given_file_name}{FileExt.tender_2020.Substring(1)}";
                if (BaseValidateMethods.IsInputExist(this, filename.ToLowerInvariant(), infoList))
                {
                    return;
                }

                string path = System.IO.Path.Combine(fileList.GetPath(), filename);
                var job = PlateauService.jobService.GetActiveJob();

                cancelTokenSrcExport = new CancellationTokenSource();
                // Receiver and total-station records are listed without the job; every other list
                // is fetched for this job.
                Services.Utils.DataEnvironment dataEnvironment = new Services.Utils.DataEnvironment
                {
                    ReferenceStations = PlateauService.dataEnvironmentService.ListReferenceStation(job),
                    ReceiverRecords = PlateauService.dataEnvironmentService.ListReceiverRecords(),
                    AntennaRecords = PlateauService.dataEnvironmentService.ListAntennaRecords(job),
                    BaseAntennaRecords = PlateauService.dataEnvironmentService.ListBaseAntennaRecords(job),
                    TotalStationRecords = PlateauService.dataEnvironmentService.ListTotalStationRecords(),
                    StationRecords = PlateauService.dataEnvironmentService.ListStationRecords(job),
                    TargetRecords = PlateauService.dataEnvironmentService.ListTargetRecords(job),
                };

                // Passes the SRID from GetJobSridExport together with the default CRS, and reports
                // distances in meters.
                PlateauService.importExportService.ExportForTender2020Async(path, job.Name, dataEnvironment, job.DataSetList.ToArray(),
                    GetJobSridExport(job), PlateauService.coordSysService.DefaultCrs, cancelTokenSrcExport.Token, Brimeto.Ems.Units.DistanceType.Meter).ContinueWith(t =>
                    {
                        // The continuation runs on the captured UI context, so it may dismiss the
                        // dialog, show toasts and relist files.
                        progress.Dismiss();

                        // Success shows a toast and makes the new file visible; both failure
                        // branches, including ExportHasNoTargets, show the same failed toast.
                        if (t.Result.OpResult.IsSuccess())
                        {
                            this.ToastShow(Resource.String.initialize_success);
                            this.FourceFileVisble(path);
                        }
                        else if (t.Result.OpResult == ReturnCode.ExportHasNoTargets)
                        {
                            this.ToastShow(Resource.String.initialize_failed);
                        }
                        else
                        {
                            this.ToastShow(Resource.String.initialize_failed);
                        }
                        fileList.ListFiles(FileExt.tender_2020);
                    }, TaskScheduler.FromCurrentSynchronizationContext());

                // Shown after the task has been started; the continuation dismisses it once the
                // export ends.
                progress.Show();
            }
            catch (Exception ex)
            {
                // Dismissed only if it is showing, because the exception may occur before Show is
                // reached.
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }

                Logger<ExportFileActivity>(this).Error(ex.ToString());
                this.AlertOK(Resource.String.initialize_failed);
            }
        }

        private void Expand(object sender, EventArgs e)
        {
            // Opens the folder picker anchored on the expand icon; the callback moves the list to
            // the chosen folder and relists it, and later exports use that folder through
            // fileList.GetPath().
            AtomViewMethods.GetImportExportFileSystemInfo(this, expandView, (t) =>
            {
                fileList.SetPath(t);
                fileList.ListFiles(FileExt.tender_2020);
            }, ImportExport.Export);
        }
    }
}
