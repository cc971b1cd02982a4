/*
 * Exports the road cross sections of the active job to a text or CSV file, using one of two
 * templates and a chosen distance unit. Three spinners each share a list with their adapter. Their
 * selections go through properties that move the spinner and store the value, and the file type
 * selection also decides the extension used for listing and naming files. Export runs as a task on
 * the import/export service while a progress dialog is shown; its continuation runs on the UI
 * context to dismiss the dialog, report the result and list the files again. jobPoco, loaded in
 * InitConfig, must be set before an export starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    [Android.App.Activity(Label = "ExportCrossSectionActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Density | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.SmallestScreenSize)]
    public class ExportCrossSectionActivity : AppBaseActivity
    {
        /// <summary>
        /// Display strings for the three spinners. Each adapter is built over its list in
        /// FindViews, and the lists are filled in InitFields through calls that update list and
        /// adapter together.
        /// </summary>
        private List<string> fileTypeItems = new List<string>();
        private List<string> templateItems = new List<string>();
        private List<string> distanceItems = new List<string>();
        private Spinner fileType;
        private Spinner template;
        private EditText fileName;
        private Spinner unitDistance;
        private Button startExport;
        private ImageView exportExpand;
        private ImportExportFileListView fileList;

        private ArrayAdapter<string> fileTypeAdapter;
        private ArrayAdapter<string> templateAdapter;
        private ArrayAdapter<string> unitDistanceAdapter;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ExportCrossSection);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.common_export_cross_sections), PlateauService.jobService.ActiveJob);
            }

            fileList.ListFiles(GetExt());
        }

        protected override void DestroyEvents()
        {
            if (unitDistance != null) unitDistance.ItemSelected -= unitDistance_ItemSelected;
            if (fileType != null) fileType.ItemSelected -= fileType_ItemSelected;
            if (template != null) template.ItemSelected -= template_ItemSelected;
            if (startExport != null) startExport.Click -= startExport_Click;
            if (exportExpand != null) exportExpand.Click -= ExportExpand_Click;
        }

        protected override void DestroyObjects()
        {
            // Only the adapters are released here; their spinners' handlers are removed separately
            // in DestroyEvents.
            BaseDisposeMethods.DisposeAdapter(fileTypeAdapter);
            BaseDisposeMethods.DisposeAdapter(templateAdapter);
            BaseDisposeMethods.DisposeAdapter(unitDistanceAdapter);
        }

        protected override void FindViews()
        {
            fileType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.ExportCrossSectionFileType);
            fileTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerAdapter, this.FileTypeItems);
            fileTypeAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownAdapter);
            fileType.Adapter = fileTypeAdapter;

            template = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.ExportCrossSectionTemplate);
            templateAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerAdapter, this.TemplateItems);
            templateAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownAdapter);
            template.Adapter = templateAdapter;

            unitDistance = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.ExportCrossSectionDistanceUnit);
            unitDistanceAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerAdapter, this.DistanceItems);
            unitDistanceAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownAdapter);
            unitDistance.Adapter = unitDistanceAdapter;

            fileName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.ExportCrossSectionFileName);
            startExport = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.ExportCrossSectionStart);
            exportExpand = BaseViewMethods.FindViewById<ImageView>(viewList, this, Resource.Id.ExportCrossSectionExpand);
            fileList = BaseViewMethods.FindViewById<ImportExportFileListView>(viewList, this, Resource.Id.ExportCrossSectionFileList);
        }

        /// <summary>
        /// Created once in InitFields and reused for every export. It is shown after the export
        /// task starts and dismissed in its continuation or on an exception.
        /// </summary>
        ProgressDialogView progress;
        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.info_exporting, true, false, null, false, false, 100, 1, false);

            BaseCollectionMethods.CollectionViewClear(FileTypeItems, fileTypeAdapter);
            // The order here sets spinner positions: the text entry is position 0 and CSV is 1.
            // GetExt compares against these same strings.
            BaseCollectionMethods.CollectionViewAdd(FileTypeItems, fileTypeAdapter, Resources.GetString(Resource.String.common_recovery_txt));
            BaseCollectionMethods.CollectionViewAdd(FileTypeItems, fileTypeAdapter, Resources.GetString(Resource.String.common_csv));

            BaseCollectionMethods.CollectionViewClear(TemplateItems, templateAdapter);
            // These strings are matched again in GetExporter, so a template added here needs a
            // branch there as well.
            BaseCollectionMethods.CollectionViewAdd(TemplateItems, templateAdapter, Resources.GetString(Resource.String.cross_section_coordinates));
            BaseCollectionMethods.CollectionViewAdd(TemplateItems, templateAdapter, Resources.GetString(Resource.String.cross_section_offset_elevation));

            BaseCollectionMethods.CollectionViewClear(DistanceItems, unitDistanceAdapter);
            // InitConfig selects a unit by the string GetLengthString returns, and GetLengthType
            // turns the chosen string back into a unit at export.
            BaseCollectionMethods.CollectionViewAdd(DistanceItems, unitDistanceAdapter, Resources.GetString(Resource.String.common_metres));
            BaseCollectionMethods.CollectionViewAdd(DistanceItems, unitDistanceAdapter, Resources.GetString(Resource.String.common_feet));
            BaseCollectionMethods.CollectionViewAdd(DistanceItems, unitDistanceAdapter, Resources.GetString(Resource.String.common_us_feet));
        }
        protected override void InitConfig()
        {
            try
            {
                // The active job is read once here; its data sets and coordinate system are used
                // by every later export from this screen.
                jobPoco = PlateauService.jobService.GetActiveJob();
                fileList.ImportExportType = ImportExport.Export;
                // No file type is selected yet, so GetExt falls back to the text extension for
                // this first listing.
                fileList.ListFiles(GetExt());

                //Default to select first template.
                if (TemplateItems.Count > 0)
                {
                    // Without a selected template GetExporter returns null, so a default is chosen
                    // whenever any template exists.
                    SelectedTemplateItem = TemplateItems[0];
                }

                var sytemSettingPoco = App.Droid.Utils.PlateauService.systemSettingService.Open();
                if (sytemSettingPoco != null && sytemSettingPoco.Unit != null)
                {
                    // The job-wide length unit is turned into its display string so it can be
                    // found among DistanceItems. When settings or their unit are missing, no
                    // distance unit is set here.
                    SelectedDistanceItem = AtomTypeParseMethods.GetLengthString(this.Resources, sytemSettingPoco.Unit.Length);
                }
            }
            catch (Exception ex)
            {
                Logger<ExportCrossSectionActivity>(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            fileType.ItemSelected += fileType_ItemSelected;
            template.ItemSelected += template_ItemSelected;
            unitDistance.ItemSelected += unitDistance_ItemSelected;
            startExport.Click += startExport_Click;
            exportExpand.Click += ExportExpand_Click;
        }

        /// <summary>
        /// A new source is made for each export, and its token is passed to the service.
        /// </summary>
        private CancellationTokenSource cancelTokenSrcExport;
        private Services.Poco.JobPoco jobPoco;
        /// <summary>
        /// Parser list of the template most recently built by GetExporter.
        /// </summary>
        private List<Services.ImportExport.ItemParser> selectedTemplate;


        private void fileType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Only a position that differs from the spinner's Tag is forwarded to the
                // property; any exception is logged.
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedFileTypeItem = FileTypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger<ExportCrossSectionActivity>(this).Error(ex.ToString());
            }
        }

        private void template_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Same Tag check as the file type handler.
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedTemplateItem = TemplateItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger<ExportCrossSectionActivity>(this).Error(ex.ToString());
            }
        }

        private void unitDistance_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Same Tag check as the file type handler.
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedDistanceItem = DistanceItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger<ExportCrossSectionActivity>(this).Error(ex.ToString());
            }
        }

        private void startExport_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);
                // Unlike the coordinate system export, a blank name is not replaced by a default;
                // export stops with a popup.
                if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, fileName.Text, Resource.String.info_cannot_empty_and_space))
                {
                    return;
                }
                // Existing names come from the folder as listed with the current extension. Both
                // sides are lowercased, so names that differ only in case collide.
                List<string> fileNameList = fileList.FileItems.Select(x => x.Name.ToLowerInvariant()).ToList();
                string name = GetFileNameWithExt(fileName.Text);
                if (BaseValidateMethods.IsInputExist(this, name.ToLowerInvariant(), fileNameList))
                {
                    return;
                }

                cancelTokenSrcExport = new CancellationTokenSource();
                // Only the job's data sets whose feature source type is FSCOGO_MASK_STAKE_OUT are
                // passed to the export.
                int[] roadDataSetIndex = PlateauService.dataService.GetDatasetsIdByFeatureSourceType(FeatureSourceType.FSCOGO_MASK_STAKE_OUT, jobPoco.DataSetList);
                string file = Path.Combine(fileList.GetPath(), name);

                // The export gets the job's SRID, the default CRS, the exporter for the chosen
                // template and the unit parsed from the distance spinner, with all feature flags
                // and solution types.
                PlateauService.importExportService.ExportCrossSectionAsync(file, roadDataSetIndex, GetJobSridExport(jobPoco), PlateauService.coordSysService.DefaultCrs, GetExporter(),
                    cancelTokenSrcExport.Token, AtomTypeParseMethods.GetLengthType(this.Resources, SelectedDistanceItem), FeatureFlag.ALL, SolutionType.All).ContinueWith(t =>
                {
                    // Because this continuation runs on the captured UI context, it can dismiss
                    // the dialog, show toasts and refresh the list on the UI thread.
                    progress.Dismiss();
                    if (t.Result.OpResult.IsSuccess())
                    {
                        BasePopupMethods.ToastShow(this, Resource.String.msg_cross_section_export_ok, ToastLength.Short);
                        AtomMiscMethods.FourceFileVisble(this, new string[] { file });
                    }
                    else if (t.Result.OpResult == ReturnCode.DataIsEmpty)
                    {
                        // DataIsEmpty means no cross sections were found; it is reported as a
                        // warning toast rather than a failure.
                        BasePopupMethods.ToastShow(this, Resource.String.warning_no_cross_sections_found, ToastLength.Short);
                    }
                    else
                    {
                        BasePopupMethods.ToastShow(this, Resource.String.msg_cross_section_export_failed, ToastLength.Short);
                    }
                    // The folder is listed again after every outcome, so a new file shows up and
                    // counts in the next duplicate check.
                    fileList.ListFiles(GetExt());
                }, TaskScheduler.FromCurrentSynchronizationContext());
                // The dialog is shown after the task is started. The continuation is posted to
                // this same UI context, so it cannot run until this handler returns.
                progress.Show();
            }
            catch (Exception ex)
            {
                // An exception may come before or after the dialog is shown, so it is dismissed
                // only if it is showing.
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                BasePopupMethods.AlertOK(this, Resource.String.error_fatal);
                Logger<ExportCrossSectionActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Picks the exporter by comparing the selected template with its resource string.
        /// Coordinates use a comma-separated point exporter in degrees; offset/elevation uses a
        /// cross-section exporter over the road service's cross sections in the current data order.
        /// Returns null when neither matches. Each match also stores its parser list in
        /// selectedTemplate.
        /// </summary>
        private Brimeto.Ems.Base.Interfaces.IExporter GetExporter()
        {
            if (SelectedTemplateItem == Resources.GetString(Resource.String.cross_section_coordinates))
            {
                selectedTemplate = Services.ImportExport.ItemParserFactory.Instance.GnssExportParserCrossSectionCoordinate.ToList();
                return new Services.ImportExport.CustomTextPointExporter(selectedTemplate, ",",
                    null, false, AngleType.DEGREE);
            }
            else if (SelectedTemplateItem == Resources.GetString(Resource.String.cross_section_offset_elevation))
            {
                selectedTemplate = Services.ImportExport.ItemParserFactory.Instance.GnssExportParserCrossSectionOffsetElevation.ToList();
                return new Services.ImportExport.CrossSectionExporter(PlateauService.roadService.ListCrossSection(AtomMiscMethods.IsDataOrderDesending()), selectedTemplate, ",");
            }

            return null;
        }
        /// <summary>
        /// Appends the current extension minus its first character, so the name follows the
        /// selected file type.
        /// </summary>
        private string GetFileNameWithExt(string fileName)
        {
            return fileName + GetExt().Substring(1);
        }
        /// <summary>
        /// Maps the file type string to an extension; no selection, or a string that matches
        /// neither entry, gives the text extension.
        /// </summary>
        private string GetExt()
        {
            if (SelectedFileTypeItem == Resources.GetString(Resource.String.common_recovery_txt))
            {
                return FileExt.txt;
            }
            else if (SelectedFileTypeItem == Resources.GetString(Resource.String.common_csv))
            {
                return FileExt.csv;
            }
            else
            {
                return FileExt.txt;
            }
        }

        /// <summary>
        /// Returns the id of the job's coordinate system when it exists, the default CRS id when
        /// the job uses a grid scale, and 0 otherwise.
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
            else
            {
                return 0;
            }
        }
        private void ExportExpand_Click(object sender, EventArgs e)
        {
            // The chosen folder becomes the list path and is listed with the current extension.
            AtomViewMethods.GetImportExportFileSystemInfo(this, exportExpand, (t) =>
            {
                fileList.SetPath(t);
                fileList.ListFiles(GetExt());
            }, ImportExport.Export);
        }

        public List<string> FileTypeItems
        {
            get { return fileTypeItems; }
            set { fileTypeItems = value; }
        }
        private string selectedFileTypeItem;
        public string SelectedFileTypeItem
        {
            get { return selectedFileTypeItem; }
            set
            {
                // On a successful spinner update the value is stored, and the folder is listed
                // again with the new extension. The duplicate check in startExport_Click then
                // compares against files of that type.
                if (BaseViewMethods.SetSpinnerSelection(fileType, BaseCollectionMethods.GetConstIndex(FileTypeItems, value)))
                {
                    selectedFileTypeItem = value;
                    fileList.ListFiles(GetExt());
                }
            }
        }

        public List<string> TemplateItems
        {
            get { return templateItems; }
            set { templateItems = value; }
        }
        private string selectedTemplateItem;
        public string SelectedTemplateItem
        {
            get { return selectedTemplateItem; }
            set
            {
                // Stored only when the spinner update succeeds; GetExporter reads this value.
                if (BaseViewMethods.SetSpinnerSelection(template, BaseCollectionMethods.GetConstIndex(TemplateItems, value)))
                {
                    selectedTemplateItem = value;
                }
            }
        }

        public List<string> DistanceItems
        {
            get { return distanceItems; }
            set { distanceItems = value; }
        }
        private string selectedDistanceItem;
        public string SelectedDistanceItem
        {
            get { return selectedDistanceItem; }
            set
            {
                // Stored only when the spinner update succeeds; export turns this string back into
                // a length unit with GetLengthType.
                if (BaseViewMethods.SetSpinnerSelection(unitDistance, BaseCollectionMethods.GetConstIndex(DistanceItems, value)))
                {
                    selectedDistanceItem = value;
                }
            }
        }
    }
}
