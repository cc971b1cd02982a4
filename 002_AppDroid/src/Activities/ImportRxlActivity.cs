/*
 * Imports a road alignment from an .rxl file picked in the base class's file list. Start_Click
 * checks the trial road limit and that the file exists, picks the road name and starts the
 * asynchronous import behind the progress dialog. A UI-thread continuation turns the returned
 * status into a toast or an alert. GetFailedMessage maps each failure status to its own message.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Utils;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    /// <summary>
    /// Imports a road from an RXL file under the name typed (the file's name when left empty),
    /// through IRoadService.ImportRxlRoadAsync; the trial's road limit applies as when a road is
    /// defined.
    /// </summary>
    [Activity(Label = "ImportRxlActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class ImportRxlActivity : ImportExportFileBaseActivity
    {
        /// <summary>
        /// Optional road name. When blank, the file name is used instead.
        /// </summary>
        private EditText roadName;

        protected override ImportExport FileListType => ImportExport.Import;
        protected override string Ext => FileExt.rxl;
        protected override int TitleId => Resource.String.import_rxl;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.import_rxl_activity);
        }

        protected override void FindViews()
        {
            roadName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.import_rxl_name_value);
            FindFileViews(Resource.Id.import_rxl_start_import, Resource.Id.import_rxl_import_expand, Resource.Id.import_rxl_file_list);
        }

        protected override void Start_Click(object sender, EventArgs e)
        {
            try
            {
                // The keyboard is hidden first, so it is closed whichever return path follows.
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);
                // When the limit is reached, the method returns here without showing any popup of
                // its own.
                if (AtomTrialMethods.IsRoadNumberExceed(this))
                {
                    return;
                }
                string path = fileList.GetPath();
                // The file must also exist on disk, not just be selected.
                if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.import_file_not_selected);
                    return;
                }
                // A blank or whitespace-only name falls back to the file name without its
                // extension: "/sdcard/roads/Main.rxl" gives "Main". A typed name is used exactly
                // as typed, without trimming.
                string name = string.IsNullOrWhiteSpace(roadName.Text) ? Path.GetFileNameWithoutExtension(path) : roadName.Text;
                PlateauService.roadService.ImportRxlRoadAsync(path, name).ContinueWith(x =>
                {
                    progress.Dismiss();
                    // There are three outcomes. A faulted or cancelled task gives the generic
                    // failure alert, Ok gives a toast, and any other status gives the alert chosen
                    // by GetFailedMessage.
                    if (x.Status != TaskStatus.RanToCompletion)
                        BasePopupMethods.AlertOK(this, Resource.String.import_rxl_failed);
                    else if (x.Result == ImportRXLStatus.Ok)
                        BasePopupMethods.ToastShow(this, Resource.String.import_rxl_success);
                    else
                        BasePopupMethods.AlertOK(this, GetFailedMessage(x.Result));
                }, TaskScheduler.FromCurrentSynchronizationContext());
                // The continuation is queued on the UI context, so Show always runs before the
                // continuation's Dismiss.
                progress.Show();
            }
            catch (Exception ex)
            {
                // The exception may come before Show was reached, so the dialog is dismissed only
                // if it is visible.
                if (progress.IsShowing) progress.Dismiss();
                this.Logger().Error(ex.ToString());
                BasePopupMethods.AlertOK(this, Resource.String.import_rxl_failed);
            }
        }

        /// <summary>
        /// Maps an import status to a string resource id. NotFoundHorizontal and NotFoundFile share
        /// one "not found" message. Any status not listed here, Ok included, falls back to the
        /// generic failure text.
        /// </summary>
        private static int GetFailedMessage(ImportRXLStatus status)
        {
            switch (status)
            {
                case ImportRXLStatus.Failed_NotSupportMutilTransverse: return Resource.String.import_rxl_failed_unsupport_mutil_transverse;
                case ImportRXLStatus.Failed_NotSupportSpiralType: return Resource.String.import_rxl_failed_unsupport_spiral;
                case ImportRXLStatus.Failed_NotSupportApplySuperelevation: return Resource.String.import_rxl_failed_unsupport_superelevation;
                case ImportRXLStatus.Failed_NotSupportApplyWidening: return Resource.String.import_rxl_failed_unsupport_widening;
                case ImportRXLStatus.Failed_NotSupportRoadScale: return Resource.String.import_rxl_failed_unsupport_road_scale;
                case ImportRXLStatus.Failed_TypeNotMatch: return Resource.String.import_rxl_failed_type_not_match;
                case ImportRXLStatus.Failed_NotFoundHorizontal:
                case ImportRXLStatus.Failed_NotFoundFile: return Resource.String.import_rxl_failed_not_found;
                case ImportRXLStatus.Failed_BadFile: return Resource.String.import_rxl_failed_bad_file;
                case ImportRXLStatus.Failed_ParseError: return Resource.String.import_rxl_failed_parse_error;
                default: return Resource.String.import_rxl_failed;
            }
        }
    }
}
