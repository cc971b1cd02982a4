/*
 * Imports point codes from a text file picked in the base class's file list and merges them into
 * the active job's point codes. The active job is read once in InitConfig. Start_Click checks that
 * a file is selected, starts the asynchronous read and shows the progress dialog. A continuation
 * on the UI thread then dismisses the dialog, splits the text on commas, adds only the names the
 * job lacks and writes the whole list back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    /// <summary>
    /// Reads point codes back from a text file as the point code export writes them (names
    /// joined by commas) and adds the new ones to the active job's point codes.
    /// </summary>
    [Activity(Label = "ImportPointCodeActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class ImportPointCodeActivity : ImportExportFileBaseActivity
    {
        /// <summary>
        /// Active job read in InitConfig. If there is no active job it stays null, and every import
        /// then ends in the failure alert without touching any data.
        /// </summary>
        private JobPoco jobPoco;

        protected override ImportExport FileListType => ImportExport.Import;
        protected override string Ext => FileExt.txt;
        protected override int TitleId => Resource.String.import_point_code;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.import_point_code_activity);
        }

        protected override void FindViews()
        {
            FindFileViews(Resource.Id.import_point_code_start_import, Resource.Id.import_point_code_import_expand, Resource.Id.import_point_code_file_list);
        }

        protected override void InitConfig()
        {
            base.InitConfig();
            jobPoco = PlateauService.jobService.GetActiveJob();
        }

        protected override void Start_Click(object sender, EventArgs e)
        {
            try
            {
                string path = fileList.GetPath();
                if (string.IsNullOrWhiteSpace(path))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.import_file_not_selected);
                    return;
                }
                // The continuation is scheduled on the UI synchronization context, so it may
                // dismiss the dialog and show popups. A faulted or cancelled read, or a null
                // result, goes to the failure alert.
                PlateauService.importExportService.ImportStringAsync(path).ContinueWith(x =>
                {
                    progress.Dismiss();
                    if (x.Status == TaskStatus.RanToCompletion && x.Result != null && jobPoco != null)
                    {
                        // Codes already in the job keep their use count; names are added once,
                        // compared exactly as the point code screen does.
                        var pointCodes = PlateauService.jobService.GetPointCodes(jobPoco);
                        // Example: " A, B ,,A" splits to " A", " B ", "", "A", which trims to "A",
                        // "B", "", "A". The empty piece is dropped and the second "A" is skipped
                        // because it already exists, so only A and B are added.
                        foreach (var name in x.Result.Split(',').Select(t => t.Trim()).Where(t => t.Length > 0))
                        {
                            if (!pointCodes.Exists(p => p.Name == name))
                                pointCodes.Add(new PointCode { Name = name });
                        }
                        // The list is written back even when no new name was added.
                        PlateauService.jobService.UpdatePointCodes(pointCodes, jobPoco);
                        BasePopupMethods.ToastShow(this, Resource.String.import_point_code_success);
                    }
                    else
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.import_point_code_failed);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
                // Show runs before the continuation can run, because the continuation is queued on
                // this same UI context. Dismiss therefore always follows Show.
                progress.Show();
            }
            catch (Exception ex)
            {
                // The exception may come before Show was reached, so the dialog is dismissed only
                // if it is visible.
                if (progress.IsShowing) progress.Dismiss();
                this.Logger().Error(ex.ToString());
                BasePopupMethods.AlertOK(this, Resource.String.import_point_code_failed);
            }
        }
    }
}
