/*
 * Imports a job file, picked from a file list, as a new job under a job name the user enters. The
 * import button checks the trial job limit, the name and the chosen file. It then reads the file's
 * coordinate system, downloads any missing geofiles and re-reads it, saves it when it can
 * transform, imports the data into a new data set and creates the job. If any step fails, the data
 * sets and coordinate system already stored are rolled back. The progress dialog is shared by the
 * click handler, the download callback and the import steps. jobList is loaded when the screen is
 * configured and grows with each job created here.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Brimeto.Ems.Cross;
using App.Services.Poco;
using App.Droid.Utils;
using App.Droid.Methods;
using App.Droid.CustomViews;
using Brimeto.Ems.Lsi;
using App.Services.Utils;
using System;
using System.Collections.Generic;
using System.Text;
using Brimeto.Ems.Definition;
using Android.Content;
using System.Threading.Tasks;
using System.Globalization;
using App.Droid.License;

namespace App.Droid.Activities
{
    [Activity(Label = "ImportJxlActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait,
          ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize)]
    public class ImportJxlActivity : AtomBaseActivity
    {
        EditText jobName;

        Button startImport;
        ImageView importExpand;

        ImportExportFileListView fileList;

        /// <summary>
        /// Existing jobs, loaded in InitConfig and used to reject duplicate names. Each job created
        /// here is appended, so a second import under the same name is refused without reloading
        /// the list.
        /// </summary>
        List<NamePoco> jobList;

        /// <summary>
        /// Shared by startImport_Click, the geofile download callback and JudgeCrsBeforeImportData.
        /// It is dismissed in DestroyObjects so it does not outlive the activity.
        /// </summary>
        ProgressDialogView progress;
        //------------------------------------------
        // Configuration & View & Event
        //------------------------------------------

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ImportJxl);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, this.Resources.GetString(Resource.String.stringImportJobFromFile), PlateauService.jobService.ActiveJob);
            }
            // ListFiles rebuilds the list, so the checked position is saved first and restored
            // afterwards; -1 means nothing was checked. The check is restored by position, not by
            // file.
            int pos = fileList.GetChecked();
            fileList.ListFiles(FileExt.jxl);
            if (pos != -1)
            {
                fileList.SetChecked(pos);
            }
        }

        protected override void DestroyEvents()
        {
            if (startImport != null)
            {
                startImport.Click -= startImport_Click;
            }
            if (importExpand != null)
            {
                importExpand.Click -= ImportExpand_Click;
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
            jobName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.editTextImportNameValue);

            startImport = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.buttonStartImport);
            importExpand = BaseViewMethods.FindViewById<ImageView>(viewList, this, Resource.Id.expandButton);

            fileList = BaseViewMethods.FindViewById<ImportExportFileListView>(viewList, this, Resource.Id.importexportfilelist);
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.stringImporting, true, false, null, false, false, 100, 1, false);
        }

        protected override void InitConfig()
        {
            try
            {
                fileList.ImportExportType = ImportExport.Import;
                fileList.ListFiles(FileExt.jxl);

                // If listing or the job query throws, the error is only logged and jobList stays
                // null, which skips the duplicate-name check in startImport_Click.
                jobList = PlateauService.jobService.List();
            }
            catch (Exception ex)
            {
                Log.Logger<ImportJxlActivity>(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            startImport.Click += startImport_Click;

            importExpand.Click += ImportExpand_Click;
        }
        //------------------------------------------
        // Events
        //------------------------------------------
        private async void startImport_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);
                // The trial job-count limit is checked before any input validation. If it is
                // exceeded, the handler stops without its own alert.
                if (AtomTrialMethods.IsJobNumberExceed(this))
                {
                    return;
                }

                if (String.IsNullOrWhiteSpace(jobName.Text))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.stringJobNameNull);
                    return;
                }
                if (jobList != null)
                {
                    // Duplicate names are found by exact, case-sensitive string equality against
                    // every existing job.
                    foreach (NamePoco job in jobList)
                    {
                        if (job.Name == jobName.Text)
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.stringJobAlreadyExist);
                            return;
                        }
                    }
                }

                string path = fileList.GetPath();
                if (String.IsNullOrWhiteSpace(path))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.stringFileNull);
                    return;
                }
                // For a job named "Site" this gives "Site", the config separator, the raw source
                // type name, "_" and the current tick count. Two imports under one name therefore
                // get distinct layer names. The invariant format keeps culture-specific characters
                // out of the digits.
                string dataLayerName = jobName.Text + ConfigTags.ConfigSeparator + FeatureSourceType.Raw.Name() + "_" + DateTime.Now.Ticks.ToString(NumberFormatInfo.InvariantInfo);

                progress.Show();
                // The first pass reads only the coordinate system from the file; a null result
                // means the file could not be parsed.
                ICrs crs = await PlateauService.importExportService.ImportJobXMLCrsAsync(path);

                if (crs != null)
                {
                    if (crs.CanShowOrEdit == false)
                    {
                        progress.Dismiss();
                        BasePopupMethods.AlertOK(this, Resource.String.stringParseCRSFailed);
                        return;
                    }

                    List<string> files = new List<string>();
                    // A system that cannot transform may depend on predefined geofiles. Only those
                    // not already present locally are collected; the lambda's return just moves to
                    // the next name.
                    if (crs.CanTransform == false)
                    {
                        crs.PreDefinedGeofiles.ForEach(x =>
                        {
                            if (!PlateauService.coordSysService.GeofileExists(x))
                            {
                                files.Add(x);
                            }
                            return;
                        });

                        if (files.Count > 0)
                        {
                            progress.Dismiss();
                            // The missing files are downloaded, then the system is read again from
                            // the same file, because the downloaded files can change the result.
                            // The return below means the import only continues from this callback.
                            AtomMiscMethods.DownloadGeoFiles(this, files, async () =>
                            {
                                progress.Show();
                                crs = await PlateauService.importExportService.ImportJobXMLCrsAsync(path);
                                //RTI file may be downloaded.
                                JudgeCrsBeforeImportData(crs, path, dataLayerName);
                            }, null);
                            return;
                        }
                    }
                    JudgeCrsBeforeImportData(crs, path, dataLayerName);
                }
                else
                {
                    progress.Dismiss();
                    BasePopupMethods.AlertOK(this, Resource.String.stringParseJxlDataFailed);
                }
            }
            catch (Exception ex)
            {
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                Log.Logger<ImportJxlActivity>(this).Error(ex.ToString());
            }
        }


        /// <summary>
        /// Saves a transformable coordinate system under "&lt;job name&gt;_Crs" before importing,
        /// and gives up with an alert if the save fails. As an async void method it catches its own
        /// exceptions and dismisses the progress dialog on every outcome.
        /// </summary>
        private async void JudgeCrsBeforeImportData(ICrs crs, string path, string dataLayerName)
        {
            try
            {
                if (crs.CanTransform)
                {
                    crs.Name = this.jobName.Text + "_Crs";
                    if (!PlateauService.coordSysService.SaveCoordSys(crs).IsSuccess())
                    {
                        progress.Dismiss();
                        BasePopupMethods.AlertOK(this, Resource.String.stringParseJxlDataFailed);
                        return;
                    }
                }
                await ImportJxlData(path, crs, dataLayerName);
                progress.Dismiss();
            }
            catch (Exception ex)
            {
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                Log.Logger<ImportJxlActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Imports the file's data into a new data set and builds the job around it. It returns
        /// false on early failures and true once job creation has been attempted, whether or not
        /// that succeeded.
        /// </summary>
        private async Task<bool> ImportJxlData(string path, ICrs crs, string dataLayerName)
        {
            // These values are read before the import call receives crs, and they are used later
            // to build the job's coordinate system and for rollback.
            string crs_sysname = crs.SystemName;
            string crs_name = crs.Name;
            int crs_id = crs.Id;
            bool crs_saved = crs.CanTransform;

            ImportJxlResult result = await PlateauService.importExportService.ImportJobXMLDataAsync(path, crs, PlateauService.coordSysService.DefaultCrs, dataLayerName);
            
            //If new dataset has no valid stake or new feature, delete it.
            //If trial verison limitation number exceed, delete it.
            if (!result.isSuccess || (result.isSuccess && this.IsPointNumberExceedInTrialVersion(result)))
            {
                // On failure, or when the trial point limit is exceeded, the partly created data
                // set and any coordinate system saved earlier are deleted before the alert.
                if (result.dataSet != null)
                {
                    PlateauService.dataService.DeleteDataSet(result.dataSet.Id);
                }
                if (crs_saved)
                {
                    PlateauService.coordSysService.DeleteCoordSysByName(crs_name);
                }
                BasePopupMethods.AlertOK(this, Resource.String.stringParseJxlDataFailed);
                return false;
            }

            IDataSetMetadata mData = result.dataSet;
            JobPoco jobPoco = new JobPoco();
            jobPoco.Name = this.jobName.Text;
            jobPoco.UpdateTime = DateTime.UtcNow;
            
            // A system with no transform and no projection gets the customized system. It is
            // labelled by whether the imported coordinates came from a grid.
            if (crs.CanTransform == false && crs.Projection == null)
            {
                if (result.CoordinateFromGrid)
                {
                    jobPoco.CoordSys = new CoordSysPoco(PlateauService.coordSysService.CustomizedSystem, "Grid scale 1.0", null, false);
                }
                else
                {
                    jobPoco.CoordSys = new CoordSysPoco(PlateauService.coordSysService.CustomizedSystem, "No datum no projection", null, false);
                }
            }
            else
            {
                jobPoco.CoordSys = new CoordSysPoco(crs_sysname, crs_name, PlateauService.coordSysService);
            }
                

            // The job's other data sets are looked up by job name and coordinate system id. If
            // there are none, only the imported data set is deleted and the import fails.
            List<int> datasetList = AtomDataMethods.GetJobDataSets(jobPoco.Name, crs_id);
            if (datasetList == null || datasetList.Count == 0)
            {
                PlateauService.dataService.DeleteDataSet(mData.Id);

                BasePopupMethods.AlertOK(this, Resource.String.stringParseJxlDataFailed);
                return false;
            }
            jobPoco.DataSetList.AddRange(datasetList);

            // The imported data set is tagged with the coordinate system id and added after the
            // data sets that were looked up.
            mData.Srid = crs_id;

            jobPoco.DataSetList.Add(mData.Id);

            if (PlateauService.jobService.Create(jobPoco, true).Status.IsSuccess())
            {
                BasePopupMethods.ToastShow(this, Resource.String.stringResultImportJobSuccess, ToastLength.Short);

                jobList.Add(jobPoco);
            }
            else
            {
                // Rolls back every data set in the job, features included, plus the saved
                // coordinate system.
                foreach (int id in jobPoco.DataSetList)
                {
                    PlateauService.dataService.DeleteDataSetWithFeatures(id);
                }
                if (crs_saved)
                {
                    PlateauService.coordSysService.DeleteCoordSysByName(crs_name);
                }

                BasePopupMethods.AlertOK(this, Resource.String.stringParseJxlDataFailed);
            }

            return true;
        }

        /// <summary>
        /// Judge whether point number exceed when import file in trial version
        /// </summary>
        /// <param name="result"></param>
        /// <returns>
        /// True: Point number exceed. So we should prohbit importing.
        /// False: Otherwise
        /// </returns>
        private bool IsPointNumberExceedInTrialVersion(ImportJxlResult result)
        {
            //If import points number exceed trial version limitation, alert and return
            if (LicenseManager.Instance().IsTrialMode && result.correctPointCount > TrialVersionLimitation.PointNumberInJob)
            {
                // Shows the limit message as a side effect, so the caller's generic failure alert
                // follows it. The check only applies in trial mode and only when the count is
                // strictly above the limit.
                AtomTrialMethods.ShowPointNumberExceed(this);
                return true;
            }

            return false;
        }

        private void ImportExpand_Click(object sender, EventArgs e)
        {
            // The chosen folder replaces the list's folder, and the checks are cleared so no file
            // from the old folder stays selected.
            AtomViewMethods.GetImportExportFileSystemInfo(this, importExpand, new Action<string>(t =>
            {
                fileList.SetPath(t);
                fileList.ClearChecks();
            }), ImportExport.Import);
        }
    }

}
