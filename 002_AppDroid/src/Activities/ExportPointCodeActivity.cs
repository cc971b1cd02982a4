/*
 * An Android screen that writes the names of the active job's point codes, joined by commas, into
 * a text file in a folder the user can pick. The base-class hooks find the views, create a
 * progress dialog, put the file list into export mode and read the active job once. The export
 * button checks the name and then checks it case-insensitively against the listed files. It starts
 * the asynchronous write behind the progress dialog. A continuation on the UI context then reports
 * the result, makes the new file visible and relists the folder.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace App.Droid.Activities
{
    [Activity(Label = "ExportPointcodeActivity"
        , Icon = "@drawable/ic_action_atom"
        , ScreenOrientation = ScreenOrientation.Portrait
        , ConfigurationChanges = ConfigChanges.Orientation
        | ConfigChanges.KeyboardHidden
        | ConfigChanges.ScreenSize
        | ConfigChanges.Locale
        | ConfigChanges.LayoutDirection)]
    public class ExportPointCodeActivity : AtomBaseActivity
    {
        private EditText fileName;
        private Button startExport;
        private ImageView exportExpand;
        private ImportExportFileListView fileList;

        /// <summary>
        /// Read once in InitConfig and used by GetPointCodeStr; if that read throws, the error is
        /// only logged and this stays null.
        /// </summary>
        private JobPoco jobPoco;
        
        private ProgressDialogView progress;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ExportPointCode);
        }

        /// <summary>
        /// Relists on every resume so that files added or removed while the screen was away show
        /// up; this relies on fileList having been assigned by FindViews.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null) ActionBar.SetTitle(Resources.GetString(Resource.String.ActionBarTitlePointcode), PlateauService.jobService.ActiveJob);
            fileList.ListFiles(FileExt.txt);
        }

        protected override void DestroyEvents()
        {
            if (startExport != null) startExport.Click -= startExport_Click;
            if (exportExpand != null) exportExpand.Click -= ExportExpand_Click;
        }

        /// <summary>
        /// Dismisses the dialog so it does not outlive the activity if an export is still running.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (progress != null) progress.Dismiss();
        }

        protected override void FindViews()
        {
            fileName = BaseViewMethods.FindViewById<EditText>(viewList,this,Resource.Id.Name);
            startExport = BaseViewMethods.FindViewById<Button>(viewList,this,Resource.Id.StartExport);
            exportExpand = BaseViewMethods.FindViewById<ImageView>(viewList,this,Resource.Id.ExportExpand);
            fileList = BaseViewMethods.FindViewById<ImportExportFileListView>(viewList,this,Resource.Id.FileList);
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.ProgressWait);
        }

        protected override void InitConfig()
        {
            try
            {
                fileList.ImportExportType = ImportExport.Export;
                fileList.ListFiles(FileExt.txt);
                jobPoco = PlateauService.jobService.GetActiveJob();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            startExport.Click += startExport_Click;
            exportExpand.Click += ExportExpand_Click;
        }

        #region Events
        /// <summary>
        /// Returning early on an empty name or a name clash leaves the progress dialog hidden and
        /// starts no export.
        /// </summary>
        private void startExport_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);

                // Rejects a name that is empty or only spaces; the text is not trimmed afterwards,
                // so leading or trailing spaces stay in the file name.
                if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, fileName.Text, Resource.String.EmptyFileName))
                    return;

                var exportName = fileName.Text;
                // Both sides are lower-cased, so "Codes" clashes with an existing "codes" file
                // with the same extension.
                var fileNames = fileList.FileItems.Select(x => x.Name.ToLowerInvariant()).ToList();
                // Drops the first character of FileExt.txt before appending it to the typed name.
                var exportFileName = exportName + FileExt.txt.Substring(1);
                if (BaseValidateMethods.IsInputExist(this, exportFileName.ToLowerInvariant(), fileNames)) return;
                var fileIe = Path.Combine(fileList.GetPath(), exportFileName);
                // GetPointCodeStr runs here, on the UI thread, before the asynchronous write
                // begins.
                PlateauService.importExportService.ExportStringAsync(fileIe, GetPointCodeStr())
                    .ContinueWith(x =>
                    {
                        progress.Dismiss();
                        // A faulted or cancelled task goes to the failure alert without touching
                        // Result, which would throw in those states.
                        if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                        {
                            if (x.Result.IsSuccess())
                            {
                                BasePopupMethods.ToastShow(this, Resource.String.Exported);
                                AtomMiscMethods.FourceFileVisble(this, fileIe);
                            }
                            else BasePopupMethods.AlertOK(this, Resource.String.ExportFailure);
                        }
                        else BasePopupMethods.AlertOK(this, Resource.String.ExportFailure);

                        fileList.ListFiles(FileExt.txt);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                // Shown after the continuation is attached; the dialog is dismissed when the
                // continuation runs, or in the catch block below.
                progress.Show();
            }
            catch (Exception ex)
            {
                if (progress.IsShowing) progress.Dismiss();
                this.Logger().Error(ex.ToString());
                
                BasePopupMethods.AlertOK(this, Resource.String.ExportFailure);
            }
        }

        /// <summary>
        /// Joins the point code names in the order the service returns them; for names "A1" and
        /// "B2" the result is "A1,B2", and for no point codes it is an empty string.
        /// </summary>
        private string GetPointCodeStr()
        {
            var pointCodes = PlateauService.jobService.GetPointCodes(jobPoco);
            return string.Join(",", pointCodes.Select(x => x.Name));
        }

        private void ExportExpand_Click(object sender, EventArgs e)
        {
            // The callback receives the chosen location, makes it the list's path and relists the
            // text files there.
            AtomViewMethods.GetImportExportFileSystemInfo(this, (ImageView)sender, (t) =>
            {
                fileList.SetPath(t);
                fileList.ListFiles(FileExt.txt);
            }, ImportExport.Export);
        }
        #endregion

    }
}
