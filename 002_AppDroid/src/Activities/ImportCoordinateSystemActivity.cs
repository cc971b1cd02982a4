/*
 * Imports a coordinate system from a file chosen in a file list filtered to `FileExt.scs`, and
 * saves it under a name the user types or, if that is blank, the file's base name. The names
 * already in use come from the zone names of the customized system; `LoadCoordinateSystem` loads
 * them in `InitConfig`, and each successful import appends to that list so the duplicate check
 * stays current. `FindViews` must assign the controls before `InitConfig` and `InitViews` use
 * them. `InitViews` subscribes the click handlers and `DestroyEvents` unsubscribes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Droid.Activities
{
    [Activity(Label = "ImportCoordinateSystemActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class ImportCoordinateSystemActivity : AtomBaseActivity
    {
        #region Class Member Declarations

        private EditText crsName;
        private Button startImport;
        private ImageView importExpand;
        private ImportExportFileListView fileList;
        /// <summary>
        /// Names already taken, used by the duplicate check in `startImport_Click`.
        /// </summary>
        public List<string> CoordinateSystemItems { get => coordinateSystemItems; set => coordinateSystemItems = value; }
        private List<string> coordinateSystemItems = new List<string>();

        #endregion
        #region Life Cycle

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ImportCoordinateSystemLayout);
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.importCoordinateSystem), PlateauService.jobService.ActiveJob);

            // `ListFiles` rebuilds the list, so the checked position is read first and put back
            // afterwards; -1 means nothing was checked. The position is restored, not the path, so
            // if the folder's contents changed, the same row index may now be a different file.
            int index = fileList.GetChecked();
            fileList.ListFiles(FileExt.scs);

            if (index != -1)
                fileList.SetChecked(index);
        }

        protected override void DestroyEvents()
        {
            // The null checks let teardown run even if `FindViews` never assigned these controls.
            if (startImport != null)
                startImport.Click -= startImport_Click;

            if (importExpand != null)
                importExpand.Click -= ImportExpand_Click;
        }

        protected override void DestroyObjects()
        {
        }

        protected override void FindViews()
        {
            crsName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.crsName);
            crsName.SetHint(Resource.String.importExistName);
            startImport = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.startImport);
            importExpand = BaseViewMethods.FindViewById<ImageView>(viewList, this, Resource.Id.importExpand);
            fileList = BaseViewMethods.FindViewById<ImportExportFileListView>(viewList, this, Resource.Id.importList);
        }

        protected override void InitFields()
        { 
        }

        protected override void InitConfig()
        {
            // Any exception here is only logged, so a failure in `LoadCoordinateSystem` also
            // leaves the file list unconfigured.
            try
            {
                LoadCoordinateSystem();
                fileList.ImportExportType = ImportExport.Import;
                fileList.ListFiles(FileExt.scs);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void LoadCoordinateSystem()
        {
            // Clearing first means repeated calls replace the names rather than duplicating them.
            CoordinateSystemItems.Clear();
            CoordinateSystemItems.AddRange(PlateauService.coordSysService.GetZoneNamesOfSystem(PlateauService.coordSysService.CustomizedSystem).ToList());
        }

        protected override void InitViews()
        {
            startImport.Click += startImport_Click;
            importExpand.Click += ImportExpand_Click;
        }

        private void startImport_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);

                string path = fileList.GetPath();
                if (string.IsNullOrWhiteSpace(path))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.selectFileToProcess);
                    return;
                }

                // For example, a blank box with path ".../Zone A.scs" gives the name "Zone A". The
                // duplicate check below compares the trimmed name, but the CRS and the list
                // receive `name` as it is.
                string name = string.IsNullOrWhiteSpace(crsName.Text) ? System.IO.Path.GetFileNameWithoutExtension(path) : crsName.Text;
                // Returns without importing when the name is reported as already existing.
                if (BaseValidateMethods.IsInputExist(this, name.Trim(), CoordinateSystemItems))
                    return;

                byte[] crsBytes;
                // `ImportCrs` reads the file into `crsBytes`; only on success are the bytes turned
                // into an `ICrs`, renamed and saved.
                if (PlateauService.importExportService.ImportCrs(path, out crsBytes).IsSuccess())
                {
                    ICrs crs = PlateauService.coordSysService.GetCrsFromBytes(crsBytes);
                    crs.Name = name;
                    if (PlateauService.coordSysService.SaveCoordSys(crs).IsSuccess())
                    {
                        BasePopupMethods.ToastShow(this, Resource.String.operateSucceeded, ToastLength.Short);
                        // Recording the new name means a second import with the same name in this
                        // session is rejected without reloading.
                        CoordinateSystemItems.Add(name);
                    }
                    else
                        BasePopupMethods.AlertOK(this, Resource.String.importError);
                }
                else
                    BasePopupMethods.AlertOK(this, Resource.String.importError);
            }
            catch (Exception ex)
            {
                // Any exception during the import ends in the same error alert as a failed read or
                // save.
                this.Logger().Error(ex.ToString());
                BasePopupMethods.AlertOK(this, Resource.String.importError);
            }
        }

        private void ImportExpand_Click(object sender, EventArgs e)
        {
            // The callback receives the chosen folder; checks are cleared because a checked row
            // index would refer to the previous folder's list.
            AtomViewMethods.GetImportExportFileSystemInfo(this, importExpand, t =>
            {
                fileList.SetPath(t);
                fileList.ClearChecks();
            }, ImportExport.Import);
        }

        #endregion
    }
}
