/*
 * Exports the active job to a jxl file in a folder the user chooses. The setup hooks bind the
 * views, build the progress dialog, put the list into export mode and load the active job into
 * jobPoco, which every helper here reads. The click handler builds a unique file name and fills a
 * JxlExportInfo using GetCrsId and GetCoordinateSystemType. It hands that info,
 * GetDataEnvironment's records and the CopyRtdFile callback to the asynchronous export service. A
 * UI-thread continuation then reports the result and, for a broadcast RTCM system, also reveals
 * the copied RTD file; ExportExpand_Click sets the folder that both the export path and
 * CopyRtdFile use.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    [Activity(Label = "ExportJxlActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Locked, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    public class ExportJxlActivity : AtomBaseActivity
    {
        private EditText fileName;
        private Button startExport;
        private ImageView exportExpand;
        private ImportExportFileListView fileList;
        /// <summary>
        /// Loaded in InitConfig; GetCrsId, GetCoordinateSystemType, GetDataEnvironment and the
        /// click handler each read it without a null check, so an export needs a loaded job.
        /// </summary>
        private JobPoco jobPoco;
        private ProgressDialogView progress;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ExportJxl);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.jxl_export_title), PlateauService.jobService.ActiveJob);
            }
            // Relists on every resume, so the listing reflects files changed while another screen
            // was in front.
            fileList.ListFiles(FileExt.jxl);
        }

        protected override void DestroyEvents()
        {
            // The null checks let teardown run even when FindViews never assigned these views.
            if (startExport != null)
            {
                startExport.Click -= startExport_Click;
            }
            if (exportExpand != null)
            {
                exportExpand.Click -= ExportExpand_Click;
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
            fileName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.export_jxl_name);
            fileName.SetHint(Resource.String.hint_file);

            startExport = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.export_jxl_start);

            exportExpand = BaseViewMethods.FindViewById<ImageView>(viewList, this, Resource.Id.export_jxl_expand);

            fileList = BaseViewMethods.FindViewById<ImportExportFileListView>(viewList, this, Resource.Id.export_jxl_list);
        }

        protected override void InitFields()
        {
            // Built once and reused: each export shows it, and the continuation or the error
            // handler dismisses it.
            progress = new ProgressDialogView(this, Resource.String.reading_data, true, false, null, false, false,
                (int)ProgressDialogStyle.Horizontal, 1, false);
        }

        protected override void InitConfig()
        {
            try
            {
                fileList.ImportExportType = ImportExport.Export;
                fileList.ListFiles(FileExt.jxl);

                jobPoco = PlateauService.jobService.GetActiveJob();
            }
            catch (Exception ex)
            {
                // Errors are only logged and the screen still opens; on any exception here jobPoco
                // is not assigned.
                Logger<ExportJxlActivity>(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            startExport.Click += startExport_Click;
            exportExpand.Click += ExportExpand_Click;
        }

        private void startExport_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);

                // A blank or whitespace-only entry falls back to the job's name.
                var given_file_name = string.IsNullOrWhiteSpace(fileName.Text) ? jobPoco.Name : fileName.Text;
                // Both sides are lowercased, so an existing "JOB1.abc" blocks a new "job1.abc";
                // when the name is found, nothing is exported.
                var infoList = fileList.FileItems.Select(x => x.Name.ToLowerInvariant()).ToList();

                // Drops the first character of the extension constant; for instance, "Job1" with a
                // constant "*.abc" gives "Job1.abc".
                var filename = $"{given_file_name}{FileExt.jxl.Substring(1)}";
                if (BaseValidateMethods.IsInputExist(this, filename.ToLowerInvariant(), infoList))
                {
                    return;
                }

                // Product name is the app label, and the version comes from the package version
                // name. TimeZoneHoursToUTC keeps only the whole-hour part of the current offset,
                // so +5:30 gives 5 and -3:30 gives -3. RtdFileName is empty when the job has no
                // broadcast RTCM info.
                var jxlExportInfo = new JxlExportInfo()
                {
                    JobName = jobPoco.Name,
                    ProductName = PackageManager.GetApplicationLabel(PackageManager.GetApplicationInfo(ApplicationInfo.PackageName, 0)),
                    ProductVersion = AtomLicenseMethod.GetVersionNameFromPackage(PackageManager.GetPackageInfo(PackageName, 0).VersionName),
                    TimeZoneName = System.TimeZone.CurrentTimeZone.StandardName,
                    TimeZoneHoursToUTC = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours,
                    crsId = GetCrsId(),
                    crsDefaultId = PlateauService.coordSysService.DefaultCrs.Id,
                    DatasetIds = jobPoco.DataSetList.ToArray(),
                    IsSouthAzimuthGridOnly = jobPoco.IsSouthAzimuth,
                    CoordinateSystemType = GetCoordinateSystemType(),
                    RtdFileName = (jobPoco.BroadcastRtcmInfo == null) ? string.Empty : jobPoco.BroadcastRtcmInfo.RtdFileName,
                };

                // Uses the same folder that CopyRtdFile copies into, so the jxl and RTD files land
                // side by side.
                string path = System.IO.Path.Combine(fileList.GetPath(), filename);
                // CopyRtdFile is passed to the service as a callback; the task's result carries
                // the return code checked below.
                PlateauService.importExportService.ExportJobXMLAsync(path, jxlExportInfo, GetDataEnvironment(), CopyRtdFile)
                    .ContinueWith(x =>
                    {
                        progress.Dismiss();
                        // Result is read only after the task ran to completion, so a faulted or
                        // cancelled task goes to the failure alert without touching Result.
                        if ((x.IsCompleted) && (x.Status == System.Threading.Tasks.TaskStatus.RanToCompletion))
                        {
                            if (x.Result.IsSuccess())
                            {
                                this.ToastShow(Resource.String.initial_export_success);
                                this.FourceFileVisble(path);

                                // A broadcast RTCM job also needs its RTD file made visible next
                                // to the jxl file.
                                if (jxlExportInfo.CoordinateSystemType == CoordinateSystemType.BroadcastRtcm)
                                {
                                    // This path uses the chosen folder, the same folder that
                                    // CopyRtdFile writes to.
                                    this.FourceFileVisble(System.IO.Path.Combine(fileList.GetPath(), jxlExportInfo.RtdFileName));
                                }
                            }
                            else
                            {
                                this.AlertOK(Resource.String.initial_export_failed);
                            }
                        }
                        else
                        {
                            this.AlertOK(Resource.String.initial_export_failed);
                        }
                        // Relists after every outcome, so a newly written file appears at once.
                        fileList.ListFiles(FileExt.jxl);
                    }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

                // Shown after the task has been started; the continuation dismisses it.
                progress.Show();
            }
            catch (Exception ex)
            {
                // Dismissed only if showing, since the exception may occur before Show is reached.
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }

                Logger<ExportJxlActivity>(this).Error(ex.ToString());
                this.AlertOK(Resource.String.initial_export_failed);
            }
        }

        /// <summary>
        /// Returns the job's coordinate system id when that system exists or has no datum and no
        /// projection, otherwise 0; unlike ExportFileActivity.GetJobSridExport, a grid-scale system
        /// gets 0 here instead of the default CRS id.
        /// </summary>
        private int GetCrsId()
        {
            if (AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys) || AtomValidateMethods.IsNoDatumNoProjection(jobPoco.CoordSys))
            {
                return jobPoco.CoordSys.GetId(PlateauService.coordSysService);
            }
            return 0;
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins. An existing system becomes
        /// BroadcastRtcm or LatLong according to its flag; then come no datum/no projection and
        /// grid scale, and anything else becomes Xyz.
        /// </summary>
        private CoordinateSystemType GetCoordinateSystemType()
        {
            if (AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys))
            {
                if (jobPoco.CoordSys.IsBroadcastRtcm)
                {
                    return CoordinateSystemType.BroadcastRtcm;
                }
                else
                {
                    return CoordinateSystemType.LatLong;
                }
            }
            else if (AtomValidateMethods.IsNoDatumNoProjection(jobPoco.CoordSys))
            {
                return CoordinateSystemType.NoDatumNoProjection;
            }
            else if (AtomValidateMethods.IsGridScale(jobPoco.CoordSys))
            {
                return CoordinateSystemType.Grid;
            }
            return CoordinateSystemType.Xyz;
        }

        /// <summary>
        /// Receiver and total-station records are listed without the job; every other list is
        /// fetched for jobPoco.
        /// </summary>
        private DataEnvironment GetDataEnvironment()
        {
            DataEnvironment dataEnvironment = new DataEnvironment
            {
                ReferenceStations = PlateauService.dataEnvironmentService.ListReferenceStation(jobPoco),
                ReceiverRecords = PlateauService.dataEnvironmentService.ListReceiverRecords(),
                AntennaRecords = PlateauService.dataEnvironmentService.ListAntennaRecords(jobPoco),
                BaseAntennaRecords = PlateauService.dataEnvironmentService.ListBaseAntennaRecords(jobPoco),
                TotalStationRecords = PlateauService.dataEnvironmentService.ListTotalStationRecords(),
                StationRecords = PlateauService.dataEnvironmentService.ListStationRecords(jobPoco),
                TargetRecords = PlateauService.dataEnvironmentService.ListTargetRecords(jobPoco),
            };
            return dataEnvironment;
        }

        /// <summary>
        /// Copies the RTD file from the geodata directory into the chosen export folder, overwriting
        /// any existing copy. Errors are logged and reported as false, never thrown.
        /// </summary>
        private bool CopyRtdFile(string rtdFileName)
        {
            try
            {
                var geodataDirPath = PlateauService.coordSysService.GeodataDirPath;
                File.Copy(Path.Combine(geodataDirPath, rtdFileName), Path.Combine(fileList.GetPath(), rtdFileName), true);
                return true;
            }
            catch (Exception ex)
            {
                Logger<ExportJxlActivity>(this).Error(ex.ToString());
                return false;
            }
        }

        private void ExportExpand_Click(object sender, EventArgs e)
        {
            // Opens the folder picker anchored on the expand icon; the callback moves the list to
            // the chosen folder and relists jxl files, and both the export path and CopyRtdFile
            // then use that folder.
            AtomViewMethods.GetImportExportFileSystemInfo(this, exportExpand, (t) =>
            {
                fileList.SetPath(t);
                fileList.ListFiles(FileExt.jxl);
            }, ImportExport.Export);
        }
    }
}
