/*
 * Lets the user pick one zone of the customized coordinate system and write it to a file in a
 * chosen export folder. The zone names fill a spinner through a list shared with its adapter. A
 * selection can come from the spinner or back from the coordinate system manager screen, and
 * either way it goes through SelectedCoordinateSystemItem, which keeps the spinner and the stored
 * name in step. On export, the zone's coordinate system is turned into bytes and written by the
 * import/export service, and the folder is then listed again with the scs extension. FindViews
 * must run before InitConfig and InitViews, since both use the views and adapter it sets up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using static Brimeto.Ems.Cross.Log;
using View = Android.Views.View;

namespace App.Droid.Activities
{

    [Activity(Label = "ExportCoordinateSystemActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Density | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.SmallestScreenSize)]
    public class ExportCoordinateSystemActivity : AtomBaseActivity
    {
        /// <summary>
        /// Backing list of zone names. The spinner adapter is built over this same list, so it is
        /// changed only through BaseCollectionMethods calls that also update the adapter.
        /// </summary>
        private List<string> coordinateSystemItems = new List<string>();
        private Spinner coordinateSystem;
        private ImageButton coordinateSystemList;
        private EditText fileName;
        private Button startExport;
        private ImageView exportExpand;
        private ImportExportFileListView fileList;

        /// <summary>
        /// Created in FindViews over CoordinateSystemItems; LoadCoordinateSystem needs it to exist
        /// before it clears and refills the list.
        /// </summary>
        private ArrayAdapter<string> coordinateSystemAdapter;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ExportCoordinateSystem);
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.common_export_coordinate_system), PlateauService.jobService.ActiveJob);
            }
            // Listing again on resume picks up files added or removed while another screen, such
            // as the coordinate system manager, was in front.
            fileList.ListFiles(FileExt.scs);
        }

        protected override void DestroyEvents()
        {
            // The null checks let this run even when FindViews never assigned the views.
            if (coordinateSystem != null) coordinateSystem.ItemSelected -= coordinateSystem_ItemSelected;
            if (coordinateSystemList != null) coordinateSystemList.Click -= coordinateSystemList_Click;
            if (startExport != null) startExport.Click -= startExport_Click;
            if (exportExpand != null) exportExpand.Click -= ExportExpand_Click;
        }

        protected override void DestroyObjects()
        {
        }

        protected override void FindViews()
        {
            coordinateSystem = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.CoordinateSystem);
            coordinateSystemAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerAdapter, CoordinateSystemItems);
            coordinateSystemAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownAdapter);
            coordinateSystem.Adapter = coordinateSystemAdapter;
            coordinateSystemList = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.ExportCoordinateSystemList);
            fileName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.ExportCoordinateSystemFileName);
            fileName.SetHint(Resource.String.common_file_name);
            startExport = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.ExportCoordinateSystemStart);
            exportExpand = BaseViewMethods.FindViewById<ImageView>(viewList, this, Resource.Id.ExportCoordinateSystemExpand);
            fileList = BaseViewMethods.FindViewById<ImportExportFileListView>(viewList, this, Resource.Id.ExportCoordinateSystemFileList);
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
            try
            {
                LoadCoordinateSystem();
                // Marks the file list as an export target before its first listing.
                fileList.ImportExportType = ImportExport.Export;
                fileList.ListFiles(FileExt.scs);
            }
            catch (Exception ex)
            {
                Logger<ExportCoordinateSystemActivity>(this).Error(ex.ToString());
            }
        }

        private void LoadCoordinateSystem()
        {
            BaseCollectionMethods.CollectionViewClear(CoordinateSystemItems, coordinateSystemAdapter);
            // Zone names come from the customized system only; ToList gives a new list, so entries
            // can be removed without touching the sequence the service returned.
            List<string> projList = PlateauService.coordSysService.GetZoneNamesOfSystem(PlateauService.coordSysService.CustomizedSystem).ToList();
            // The no-datum entry and every broadcast RTCM entry are dropped, so neither can be
            // picked for export.
            projList.Remove("No datum no projection");
            projList = projList.Where(x => false == x.Contains("Broadcast RTCM_")).ToList();
            BaseCollectionMethods.CollectionViewAddRange(CoordinateSystemItems, coordinateSystemAdapter, projList);
        }

        protected override void InitViews()
        {
            coordinateSystem.ItemSelected += coordinateSystem_ItemSelected;
            coordinateSystemList.Click += coordinateSystemList_Click;
            startExport.Click += startExport_Click;
            exportExpand.Click += ExportExpand_Click;
        }

        private void coordinateSystem_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Only a position that differs from the spinner's Tag is forwarded to
                // SelectedCoordinateSystemItem; any exception here is logged rather than thrown.
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedCoordinateSystemItem = CoordinateSystemItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger<ExportCoordinateSystemActivity>(this).Error(ex.ToString());
            }
        }

        private void coordinateSystemList_Click(object sender, EventArgs e)
        {
            try
            {
                // The manager screen is told it was opened from export and by which activity type;
                // its pick comes back through OnActivityResult under
                // export_coordinate_system_list.
                ManageCrsListParam param = new ManageCrsListParam();
                param.from = CrsListOpenFrom.Export;
                param.typeActivity = this.GetType();

                var intent = new Intent(this, typeof(ManageCoordSysActivity));
                // ClearTop can finish activities stacked above an existing
                // ManageCoordSysActivity.
                intent.SetFlags(ActivityFlags.ClearTop);
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                StartActivityForResult(intent, AtomRequestCode.export_coordinate_system_list);
            }
            catch (Exception ex)
            {
                Logger<ExportCoordinateSystemActivity>(this).Error(ex.ToString());
            }
        }

        private void startExport_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);
                // A blank name field falls back to the selected zone name, so exporting zone "Zone
                // A" with nothing typed names the file after "Zone A".
                string exportFileName = string.IsNullOrWhiteSpace(fileName.Text) ? SelectedCoordinateSystemItem : fileName.Text;

                // The zone check runs first, so with no zone and no name the user sees the
                // no-target message rather than the empty-name one.
                if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, SelectedCoordinateSystemItem, Resource.String.info_target_no_selected))
                {
                    return;
                }

                if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, exportFileName, Resource.String.info_cannot_empty_and_space))
                {
                    return;
                }
                // Characters listed in ConstValue.InvalidCharInFileName become '_', which also
                // covers names taken from a zone name rather than typed input.
                ConstValue.InvalidCharInFileName.ToCharArray().ToList().ForEach(x =>
                {
                    exportFileName = exportFileName.Replace(x, '_');
                });

                // Both the existing names and the new name are lowercased, so "Zone" and "ZONE"
                // count as the same file and the export stops with a popup.
                List<string> fileNameList = fileList.FileItems.Select(x => x.Name.ToLowerInvariant()).ToList();
                // The extension constant loses its first character before it is appended to the
                // name.
                string pathFileName = exportFileName + FileExt.scs.Substring(1);

                if (BaseValidateMethods.IsInputExist(this, pathFileName.ToLowerInvariant(), fileNameList))
                {
                    return;
                }
                string filePath = Path.Combine(fileList.GetPath(), pathFileName);
                // The zone is looked up by name in the customized system, turned into bytes, and
                // written into the folder the file list currently shows.
                var ret = App.Droid.Utils.PlateauService.importExportService.ExportCrs(filePath,
                    PlateauService.coordSysService.GetBytesFromCrs(
                    PlateauService.coordSysService.GetCoordSys(PlateauService.coordSysService.CustomizedSystem,
                    SelectedCoordinateSystemItem)));

                // A FileExists result from the service gets its own message; every other failure
                // gets the general one.
                if (ret.IsSuccess())
                {
                    BasePopupMethods.ToastShow(this, Resource.String.info_success, ToastLength.Short);
                    AtomMiscMethods.FourceFileVisble(this, new string[] { filePath });
                }
                else if (ret == ReturnCode.FileExists)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.info_file_exist_when_save_as);
                }
                else
                {
                    BasePopupMethods.AlertOK(this, Resource.String.info_failed);
                }
                // The list is refreshed whatever the outcome, so the duplicate check on the next
                // export sees the new file.
                fileList.ListFiles(FileExt.scs);
            }
            catch (Exception ex)
            {
                // Any exception is logged and also shown as a general failure, so the click never
                // ends without feedback.
                Logger<ExportCoordinateSystemActivity>(this).Error(ex.ToString());
                BasePopupMethods.AlertOK(this, Resource.String.info_failed);
            }
        }

        private void ExportExpand_Click(object sender, EventArgs e)
        {
            // The picked folder becomes the list's path and is listed at once, so later exports
            // and duplicate checks use it.
            AtomViewMethods.GetImportExportFileSystemInfo(this, exportExpand, (t) =>
            {
                fileList.SetPath(t);
                fileList.ListFiles(FileExt.scs);
            }, ImportExport.Export);
        }

        public List<string> CoordinateSystemItems
        {
            get { return coordinateSystemItems; }
            set { coordinateSystemItems = value; }
        }
        private string selectedCoordinateSystemItem;
        public string SelectedCoordinateSystemItem
        {
            get { return selectedCoordinateSystemItem; }
            set
            {
                // The name is stored only when SetSpinnerSelection reports success, so the field
                // and the spinner do not drift apart.
                if (BaseViewMethods.SetSpinnerSelection(coordinateSystem, BaseCollectionMethods.GetConstIndex(CoordinateSystemItems, value)))
                {
                    selectedCoordinateSystemItem = value;
                }
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.export_coordinate_system_list)
                {
                    if (resultCode == Result.Ok)
                    {
                        // The manager screen returns the chosen coordinate system as JSON; only
                        // its ZoneName is used, and it goes through the setter so the spinner
                        // follows.
                        string jsonString = data.GetStringExtra(ConstValue.NavBackKey);
                        Services.Poco.CoordSysPoco poco = JsonConvert.DeserializeObject<Services.Poco.CoordSysPoco>(jsonString);
                        SelectedCoordinateSystemItem = poco.ZoneName;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger<ExportCoordinateSystemActivity>(this).Error(ex.ToString());
            }
        }
    }
}
