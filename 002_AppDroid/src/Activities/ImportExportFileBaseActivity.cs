/*
 * Base class for screens that read or write one kind of file in a chosen folder. A subclass
 * supplies the folder type, the file pattern Ext, the title and the start action. It must call
 * FindFileViews from its FindViews, so that start, expand and fileList exist before InitViews
 * subscribes to them. The file list is refreshed during setup, on every resume and after each
 * folder change.
 */
using System;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    /// <summary>
    /// A screen that reads or writes one kind of file (Ext) in the import or export folder: the folder's
    /// files of that kind, the button that picks another folder, the button that starts (Start_Click) and the
    /// progress shown meanwhile.
    /// </summary>
    public abstract class ImportExportFileBaseActivity : AtomBaseActivity
    {
        protected Button start;
        protected ImageView expand;
        protected ImportExportFileListView fileList;
        protected ProgressDialogView progress;

        protected abstract ImportExport FileListType { get; }
        /// <summary>
        /// Passed to ListFiles as the file pattern.
        /// </summary>
        protected abstract string Ext { get; }
        protected abstract int TitleId { get; }
        protected abstract void Start_Click(object sender, EventArgs e);

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(TitleId), PlateauService.jobService.ActiveJob);
            fileList.ListFiles(Ext);
        }

        /// <summary>
        /// Must run before InitViews, which subscribes to start and expand without a null check.
        /// </summary>
        protected void FindFileViews(int startId, int expandId, int fileListId)
        {
            start = BaseViewMethods.FindViewById<Button>(viewList, this, startId);
            expand = BaseViewMethods.FindViewById<ImageView>(viewList, this, expandId);
            fileList = BaseViewMethods.FindViewById<ImportExportFileListView>(viewList, this, fileListId);
        }

        /// <summary>
        /// A subclass that overrides this must call it, or progress stays null when Start_Click
        /// uses it.
        /// </summary>
        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.ProgressWait);
        }

        protected override void InitConfig()
        {
            try
            {
                fileList.ImportExportType = FileListType;
                fileList.ListFiles(Ext);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            start.Click += Start_Click;
            expand.Click += Expand_Click;
        }

        protected override void DestroyEvents()
        {
            if (start != null) start.Click -= Start_Click;
            if (expand != null) expand.Click -= Expand_Click;
        }

        protected override void DestroyObjects()
        {
            // Dismissing here keeps the dialog from outliving the screen.
            if (progress != null) progress.Dismiss();
        }

        private void Expand_Click(object sender, EventArgs e)
        {
            // When a folder is picked, the list switches to it and relists the files with the same
            // pattern.
            AtomViewMethods.GetImportExportFileSystemInfo(this, expand, (t) =>
            {
                fileList.SetPath(t);
                fileList.ListFiles(Ext);
            }, FileListType);
        }
    }
}
