/*
 * Exports every point of the active job to a file whose format comes from the navigation
 * parameter: text (TXT or CSV, with a template and an angle unit), .dat, or DXF with a version.
 * FindViews reads the parameter and binds each spinner to a list through an adapter, and
 * InitFields fills those lists. InitConfig hides the controls the format does not use and sets the
 * starting selections from the stored units. Each Selected* property moves its spinner and keeps
 * the chosen item, and the spinner events write back through the same properties.
 * startExport_Click checks the name, builds an exporter with GetExporter and runs ExportToAsync,
 * showing progress until the continuation reports the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.ImportExport;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Units;
using Newtonsoft.Json;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    /// <summary>
    /// Exports the active job's points to a file in the export folder: text (TXT/CSV, with one of
    /// the import templates or the custom export template), embedded CAD 3D points (.dat) or
    /// AutoCAD DXF, as ExportSurveyDataParam.exportPointType says.
    /// </summary>
    [Activity(Label = "ExportSurveyDataActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class ExportSurveyDataActivity : ExportPointBaseActivity
    {
        /// <summary>
        /// Read once from the intent; its exportPointType drives the extension, the exporter and
        /// which controls are visible.
        /// </summary>
        private ExportSurveyDataParam param;
        private JobPoco jobPoco;
        /// <summary>
        /// Makes GetExporter choose between optical and GNSS parsers.
        /// </summary>
        private PositionInstrumentType instrumentType;

        private Spinner fileType;
        private Spinner template;
        private Spinner dxfVersion;
        private Spinner unitDistance;
        private Spinner unitAngle;
        private EditText fileName;
        private Button startExport;
        private ImageView exportExpand;
        private ImportExportFileListView fileList;
        private ArrayAdapter<string> fileTypeAdapter;
        private ArrayAdapter<string> templateAdapter;
        private ArrayAdapter<ImportExportDxfVersion> dxfVersionAdapter;
        private ArrayAdapter<string> unitDistanceAdapter;
        private ArrayAdapter<string> unitAngleAdapter;
        private ProgressDialogView progress;
        private CancellationTokenSource cancelTokenSrcExport;

        /// <summary>
        /// These lists are wrapped by the adapters created in FindViews, so they change only
        /// through the CollectionView helpers, which also update those adapters.
        /// </summary>
        public List<string> FileTypeItems { get; set; } = new List<string>();
        public List<string> TemplateItems { get; set; } = new List<string>();
        public List<ImportExportDxfVersion> DxfVersionItems { get; set; } = new List<ImportExportDxfVersion>();
        public List<string> DistanceItems { get; set; } = new List<string>();
        public List<string> AngleItems { get; set; } = new List<string>();

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.export_point_activity);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.export_point), PlateauService.jobService.ActiveJob);
            }
            // Relisting on every resume picks up files that changed while the screen was away. The
            // extension follows the current file type.
            fileList.ListFiles(GetExt());
        }

        protected override void FindViews()
        {
            // Deserialized before anything else, because GetExt, InitConfig and GetExporter all
            // read it.
            param = JsonConvert.DeserializeObject<ExportSurveyDataParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            fileType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.export_point_file_type_value);
            fileTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerAdapter, FileTypeItems);
            fileTypeAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownAdapter);
            fileType.Adapter = fileTypeAdapter;

            template = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.export_point_template_value);
            templateAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerAdapter, TemplateItems);
            templateAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownAdapter);
            template.Adapter = templateAdapter;

            dxfVersion = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.export_point_dxf_version_value);
            dxfVersionAdapter = new ArrayAdapter<ImportExportDxfVersion>(this, Resource.Layout.SpinnerAdapter, DxfVersionItems);
            dxfVersionAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownAdapter);
            dxfVersion.Adapter = dxfVersionAdapter;

            unitDistance = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.export_point_unit_distance);
            unitDistanceAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerAdapter, DistanceItems);
            unitDistanceAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownAdapter);
            unitDistance.Adapter = unitDistanceAdapter;

            unitAngle = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.export_point_unit_angle);
            unitAngleAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerAdapter, AngleItems);
            unitAngleAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownAdapter);
            unitAngle.Adapter = unitAngleAdapter;

            fileName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.export_point_file_name_value);
            startExport = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.export_point_start_export);
            exportExpand = BaseViewMethods.FindViewById<ImageView>(viewList, this, Resource.Id.export_point_export_expand);
            fileList = BaseViewMethods.FindViewById<ImportExportFileListView>(viewList, this, Resource.Id.export_point_file_list);
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.info_exporting, true, false, null, false, false, 100, 1, false);

            FileTypeItems.CollectionViewClear(fileTypeAdapter);
            // TXT is added first, so index 0, which InitConfig selects at the start, is TXT.
            FileTypeItems.CollectionViewAdd(fileTypeAdapter, Resources.GetString(Resource.String.common_recovery_txt));
            FileTypeItems.CollectionViewAdd(fileTypeAdapter, Resources.GetString(Resource.String.common_csv));

            TemplateItems.CollectionViewClear(templateAdapter);
            // GetExporter identifies these templates by comparing their localized text, so these
            // strings must stay in step with its checks.
            TemplateItems.CollectionViewAdd(templateAdapter, Resources.GetString(Resource.String.import_text_template1));
            TemplateItems.CollectionViewAdd(templateAdapter, Resources.GetString(Resource.String.import_text_template2));
            TemplateItems.CollectionViewAdd(templateAdapter, Resources.GetString(Resource.String.import_text_template3));
            TemplateItems.CollectionViewAdd(templateAdapter, Resources.GetString(Resource.String.import_text_template4));

            DxfVersionItems.CollectionViewClear(dxfVersionAdapter);
            // Every enum value becomes an item in declaration order, and the spinner shows each
            // value's ToString.
            DxfVersionItems.CollectionViewAddRange(dxfVersionAdapter, Enum.GetValues(typeof(ImportExportDxfVersion)).Cast<ImportExportDxfVersion>());

            DistanceItems.CollectionViewClear(unitDistanceAdapter);
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.unit_meter));
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.unit_feet));
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.unit_us_feet));

            AngleItems.CollectionViewClear(unitAngleAdapter);
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.unit_dms));
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.unit_deg));
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.unit_gon));
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.unit_mil));
        }

        protected override void InitConfig()
        {
            try
            {
                // Read once here; the export later uses this object's data sets and coordinate
                // system.
                jobPoco = PlateauService.jobService.GetActiveJob();
                instrumentType = PlateauService.utilService.GetInstrumentType();
                // Set before ListFiles runs below.
                fileList.ImportExportType = ImportExport.Export;

                // Only text exports choose a file type and a template; DXF alone has a version,
                // and the angle unit only matters to text.
                bool isText = !IsHideFileTypeAndTemplate(param.exportPointType);
                ((Android.Views.View)fileType.Parent).Visibility = BaseViewMethods.GetVisblility(isText);
                ((Android.Views.View)template.Parent).Visibility = BaseViewMethods.GetVisblility(isText);
                ((Android.Views.View)unitAngle.Parent).Visibility = BaseViewMethods.GetVisblility(isText);
                ((Android.Views.View)dxfVersion.Parent).Visibility = BaseViewMethods.GetVisblility(param.exportPointType == ExportSurveyData.auto_cad_dxf);

                // These assignments go through the property setters, so the spinners move as well,
                // and the file type setter also relists the files.
                SelectedFileTypeItem = FileTypeItems[0];
                SelectedTemplateItem = TemplateItems[0];
                SelectedDxfVersionItem = ImportExportDxfVersion.R12;
                var systemSettingPoco = PlateauService.systemSettingService.Open();
                // Without stored units, the distance and angle selections are not set here; stored
                // units are matched by their localized names.
                if (systemSettingPoco != null && systemSettingPoco.Unit != null)
                {
                    SelectedDistanceItem = AtomTypeParseMethods.GetLengthString(Resources, systemSettingPoco.Unit.Length);
                    SelectedAngleItem = AtomTypeParseMethods.GetAngleString(Resources, systemSettingPoco.Unit.Angle);
                }
                fileList.ListFiles(GetExt());
            }
            catch (Exception ex)
            {
                Logger<ExportSurveyDataActivity>(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            fileType.ItemSelected += fileType_ItemSelected;
            template.ItemSelected += template_ItemSelected;
            dxfVersion.ItemSelected += dxfVersion_ItemSelected;
            unitDistance.ItemSelected += unitDistance_ItemSelected;
            unitAngle.ItemSelected += unitAngle_ItemSelected;
            startExport.Click += startExport_Click;
            exportExpand.Click += ExportExpand_Click;
        }

        protected override void DestroyEvents()
        {
            // Each handler is detached only if its view was found, so teardown after a failed
            // FindViews does not throw here.
            if (fileType != null) fileType.ItemSelected -= fileType_ItemSelected;
            if (template != null) template.ItemSelected -= template_ItemSelected;
            if (dxfVersion != null) dxfVersion.ItemSelected -= dxfVersion_ItemSelected;
            if (unitDistance != null) unitDistance.ItemSelected -= unitDistance_ItemSelected;
            if (unitAngle != null) unitAngle.ItemSelected -= unitAngle_ItemSelected;
            if (startExport != null) startExport.Click -= startExport_Click;
            if (exportExpand != null) exportExpand.Click -= ExportExpand_Click;
        }

        protected override void DestroyObjects()
        {
            fileTypeAdapter.DisposeAdapter();
            templateAdapter.DisposeAdapter();
            dxfVersionAdapter.DisposeAdapter();
            unitDistanceAdapter.DisposeAdapter();
            unitAngleAdapter.DisposeAdapter();
        }

        /// <summary>
        /// Each handler indexes its backing list by the event position, so each list must match its
        /// adapter's items one for one.
        /// </summary>
        private void fileType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e) => SelectedFileTypeItem = FileTypeItems[e.Position];
        private void template_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e) => SelectedTemplateItem = TemplateItems[e.Position];
        private void dxfVersion_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e) => SelectedDxfVersionItem = DxfVersionItems[e.Position];
        private void unitDistance_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e) => SelectedDistanceItem = DistanceItems[e.Position];
        private void unitAngle_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e) => SelectedAngleItem = AngleItems[e.Position];

        private void startExport_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);
                if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, fileName.Text, Resource.String.info_cannot_empty_and_space))
                {
                    return;
                }
                // The first character of GetExt is dropped before the extension is appended to the
                // typed name. The duplicate check below ignores case.
                string name = fileName.Text + GetExt().Substring(1);
                if (BaseValidateMethods.IsInputExist(this, name.ToLowerInvariant(), fileList.FileItems.Select(x => x.Name.ToLowerInvariant()).ToList()))
                {
                    return;
                }

                // A new token source is created for each export, and its token is passed to
                // ExportToAsync.
                cancelTokenSrcExport = new CancellationTokenSource();
                string file = Path.Combine(fileList.GetPath(), name);
                // All of the job's data sets are exported. FeatureFlag.All and SolutionType.All
                // are passed as the feature and solution arguments. The length unit comes from
                // SelectedDistanceItem, not from the spinner's position.
                PlateauService.importExportService.ExportToAsync(file, jobPoco.DataSetList.ToArray(), GetJobSridExport(jobPoco), PlateauService.coordSysService.DefaultCrs, GetExporter(),
                    cancelTokenSrcExport.Token, AtomTypeParseMethods.GetLengthType(Resources, SelectedDistanceItem), FeatureFlag.All, SolutionType.All).ContinueWith(t =>
                {
                    // The continuation runs on the click's synchronization context, so it runs on
                    // the UI thread and only after progress.Show below.
                    progress.Dismiss();
                    // The status is checked before Result, so a faulted or canceled export reaches
                    // the failure toast instead of rethrowing.
                    if (t.Status == TaskStatus.RanToCompletion && t.Result.OpResult.IsSuccess())
                    {
                        BasePopupMethods.ToastShow(this, Resource.String.export_point_success, ToastLength.Short);
                        AtomMiscMethods.FourceFileVisble(this, new string[] { file });
                    }
                    else
                    {
                        BasePopupMethods.ToastShow(this, Resource.String.export_point_failed, ToastLength.Short);
                    }
                    // The folder is relisted after both success and failure.
                    fileList.ListFiles(GetExt());
                }, TaskScheduler.FromCurrentSynchronizationContext());
                progress.Show();
            }
            catch (Exception ex)
            {
                // Reached when GetExporter or the start of ExportToAsync throws before the dialog
                // is shown.
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }
                BasePopupMethods.AlertOK(this, Resource.String.error_fatal);
                Logger<ExportSurveyDataActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// DXF writes through DxfExporter in the chosen version; .dat writes name, code and grid
        /// coordinates; text uses the chosen template (the custom one with its own delimiter).
        /// </summary>
        private IExporter GetExporter()
        {
            // Only an optical instrument uses the optical parsers; every other instrument type
            // takes the GNSS ones.
            bool isOptical = instrumentType == PositionInstrumentType.OpticalInstrument;
            if (param.exportPointType == ExportSurveyData.auto_cad_dxf)
            {
                return new DxfExporter(SelectedDxfVersionItem);
            }
            if (param.exportPointType == ExportSurveyData.dat)
            {
                // .dat ignores the file type, template and angle unit, and always uses the
                // NameCodeNee parser set for the instrument kind.
                return new CustomTextPointExporter((isOptical ? ItemParserFactory.Instance.OpticalExportParserNameCodeNee : ItemParserFactory.Instance.GnssExportParserNameCodeNee).ToList());
            }

            // CSV is recognized by comparing the selected text with the localized CSV string.
            bool isCsv = SelectedFileTypeItem == Resources.GetString(Resource.String.common_csv);
            AngleType angleType = AtomTypeParseMethods.GetAngleType(Resources, SelectedAngleItem);
            IReadOnlyList<ItemParser> selectedTemplate;
            // Only the custom template can change this; it is passed by ref, so
            // GetImportExportCustomTemplate may replace it.
            string delimiter = ",";
            // Template 3 uses the GNSS NameCodeLlh parsers even for an optical instrument.
            // Template 1, and any text that matches none of the checks, falls back to the
            // instrument's default parsers.
            if (SelectedTemplateItem == Resources.GetString(Resource.String.import_text_template2))
                selectedTemplate = isOptical ? ItemParserFactory.Instance.OpticalExportParserNameCodeNee : ItemParserFactory.Instance.GnssExportParserNameCodeNee;
            else if (SelectedTemplateItem == Resources.GetString(Resource.String.import_text_template3))
                selectedTemplate = ItemParserFactory.Instance.GnssExportParserNameCodeLlh;
            else if (SelectedTemplateItem == Resources.GetString(Resource.String.import_text_template4))
                selectedTemplate = AtomMiscMethods.GetImportExportCustomTemplate(ref delimiter, false, isOptical);
            else
                selectedTemplate = isOptical ? ItemParserFactory.Instance.OpticalDefaultExportParser : ItemParserFactory.Instance.GnssDefaultExportParser;
            // The CSV flag and the angle unit are applied only here, for text exports.
            return new CustomTextPointExporter(selectedTemplate.ToList(), delimiter, null, isCsv, angleType);
        }

        private string GetExt()
        {
            // A null param gives a null switch value and falls through to the default text case.
            switch (param?.exportPointType)
            {
                case ExportSurveyData.dat:
                    return FileExt.dat;
                case ExportSurveyData.auto_cad_dxf:
                    return FileExt.dxf;
                default:
                    // For text, the extension follows the file type spinner, so choosing CSV gives
                    // FileExt.csv.
                    return SelectedFileTypeItem == Resources.GetString(Resource.String.common_csv) ? FileExt.csv : FileExt.txt;
            }
        }

        /// <summary>
        /// The job's own CRS id when it has one, the default CRS id for grid scale, else 0.
        /// </summary>
        private int GetJobSridExport(JobPoco job)
        {
            // The job's own coordinate system is checked first, so its id is used even when the
            // grid scale check would also match.
            if (AtomValidateMethods.IsCoordSysExist(job.CoordSys))
                return job.CoordSys.GetId(PlateauService.coordSysService);
            if (AtomValidateMethods.IsGridScale(job.CoordSys))
                return PlateauService.coordSysService.DefaultCrs.Id;
            return 0;
        }

        private void ExportExpand_Click(object sender, EventArgs e)
        {
            // After a folder is picked, the list switches to it and relists files with the current
            // extension.
            AtomViewMethods.GetImportExportFileSystemInfo(this, exportExpand, (t) =>
            {
                fileList.SetPath(t);
                fileList.ListFiles(GetExt());
            }, ImportExport.Export);
        }

        /// <summary>
        /// Each backing field changes only when SetSpinnerSelection returns true, so a rejected
        /// value leaves the field as it was.
        /// </summary>
        private string selectedFileTypeItem;
        public string SelectedFileTypeItem
        {
            get { return selectedFileTypeItem; }
            set
            {
                if (fileType.SetSpinnerSelection(FileTypeItems.GetConstIndex(value)))
                {
                    selectedFileTypeItem = value;
                    // Switching between TXT and CSV changes the extension, so the visible files
                    // are relisted.
                    fileList.ListFiles(GetExt());
                }
            }
        }

        private string selectedTemplateItem;
        public string SelectedTemplateItem
        {
            get { return selectedTemplateItem; }
            set
            {
                if (template.SetSpinnerSelection(TemplateItems.GetConstIndex(value)))
                    selectedTemplateItem = value;
            }
        }

        private ImportExportDxfVersion selectedDxfVersionItem;
        public ImportExportDxfVersion SelectedDxfVersionItem
        {
            get { return selectedDxfVersionItem; }
            set
            {
                if (dxfVersion.SetSpinnerSelection(DxfVersionItems.GetConstIndex(value)))
                    selectedDxfVersionItem = value;
            }
        }

        /// <summary>
        /// Read when the export starts, to choose the length unit.
        /// </summary>
        private string selectedDistanceItem;
        public string SelectedDistanceItem
        {
            get { return selectedDistanceItem; }
            set
            {
                if (unitDistance.SetSpinnerSelection(DistanceItems.GetConstIndex(value)))
                    selectedDistanceItem = value;
            }
        }

        /// <summary>
        /// Read by GetExporter for text exports only.
        /// </summary>
        private string selectedAngleItem;
        public string SelectedAngleItem
        {
            get { return selectedAngleItem; }
            set
            {
                if (unitAngle.SetSpinnerSelection(AngleItems.GetConstIndex(value)))
                    selectedAngleItem = value;
            }
        }
    }
}
