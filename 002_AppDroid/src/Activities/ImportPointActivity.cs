/*
 * Lets the user pick a point file, a column template, how coordinates are read and the distance
 * and angle units, then imports the points into a new dataset that is attached to the active job.
 * The overridden setup steps find the views, fill the spinner lists, read the active job and the
 * unit defaults, and then wire the event handlers. Each spinner handler goes through a Selected*
 * property, which moves the spinner and stores the chosen string. GetTemplateAndImporter turns
 * those strings into a parser list and an importer by comparing them with localized resource
 * strings. Import_Click creates the dataset, runs the import asynchronously and then either
 * commits the dataset to the job or deletes it. The preview and failed-line views reuse the
 * importDataLayer and importer left behind by the last import.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.License;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.ImportExport;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Droid.Activities
{
    [Activity(Label = "ImportPointActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ImportPointActivity : AtomBaseActivity
    {
        #region View

        /// <summary>
        /// The five spinners below each pair with an adapter over a string list. The position of an
        /// item in that list is the position used for spinner selection.
        /// </summary>
        private Spinner fileType;
        private Spinner template;
        private ImageButton go;
        private Spinner coordinateFromType;
        private Button import;
        private ImageView importExpand;
        private ImportExportFileListView fileList;
        private TableRow coordinateFromTableRow;
        private Spinner unitDistance;
        private Spinner unitAngle;
        private ArrayAdapter<string> fileTypeAdapter;
        private ArrayAdapter<string> templateAdapter;
        private ArrayAdapter<string> coordinateFromTypeAdapter;
        /// <summary>
        /// Backing list for the distance unit spinner. InitFields fills it in the order meter,
        /// feet, US feet.
        /// </summary>
        public List<string> DistanceItems { get; set; } = new List<string>();
        /// <summary>
        /// Backing list for the angle unit spinner. InitFields fills it in the order DMS, degrees,
        /// gon, mil.
        /// </summary>
        public List<string> AngleItems { get; set; } = new List<string>();
        private ArrayAdapter<string> unitDistanceAdapter;
        private ArrayAdapter<string> unitAngleAdapter;

        #endregion View

        #region Fields

        /// <summary>
        /// Progress dialog created once in InitFields. It is shown while an import runs and
        /// dismissed by the import continuation or by the error path.
        /// </summary>
        private ProgressDialogView progress;
        /// <summary>
        /// Active job read in InitConfig. It supplies the coordinate system, the dataset name and
        /// the trial point count, and it receives the imported dataset id on success.
        /// </summary>
        private JobPoco jobPoco;
        /// <summary>
        /// True when the job's coordinate system exists. It picks the job's own coordinate system
        /// id over the default CRS id for the new dataset.
        /// </summary>
        private bool isGridCoord;
        /// <summary>
        /// Dataset created by the latest import. It stays set after the import so the preview and
        /// rollback paths can reach it by id.
        /// </summary>
        private IDataSetMetadata importDataLayer;
        /// <summary>
        /// Importer built by GetTemplateAndImporter. checkFailed_Click reads its ErrorsInfo after
        /// an import.
        /// </summary>
        private CustomTextPointImporter importer;
        /// <summary>
        /// Parser list for the built-in templates. Go_Click sends its column names to the
        /// customization screen in View mode.
        /// </summary>
        private List<ItemParser> selectedTemplate;
        /// <summary>
        /// Parser list for the custom template, re-read from the stored customization each time it
        /// is needed.
        /// </summary>
        private List<ItemParser> customTemplate;
        /// <summary>
        /// Instrument type read once in InitConfig. It chooses between the optical and GNSS parser
        /// variants.
        /// </summary>
        private PositionInstrumentType instrumentType;

        #endregion Fields

        #region Override

        protected override void SetContentView()
        {
            //Set this view
            SetContentView(Resource.Layout.import_point);
        }

        /// <summary>
        /// Runs the base resume first, then updates the title and refreshes the file list.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            //Set Title
            if (ActionBar != null)
            {
                //Set Title
                ActionBar.SetTitle(Resources.GetString(Resource.String.activity_import), Utils.PlateauService.jobService.ActiveJob);
            }
            //Refresh file list and keep checked file
            int checkedIndex = fileList.GetChecked();
            // ListFiles rebuilds the list, so the checked index is captured before the rebuild and
            // reapplied afterwards. A value of -1 means no file was checked, and nothing is
            // restored.
            ListFiles();
            if (checkedIndex != -1)
            {
                fileList.SetChecked(checkedIndex);
            }
        }

        /// <summary>
        /// Events of view
        /// </summary>
        protected override void DestroyEvents()
        {
            //Events
            if (fileType != null)
            {
                // Each handler is removed only when its view was found, so this runs without error
                // even if FindViews did not finish.
                fileType.ItemSelected -= fileType_ItemSelected;
            }
            if (template != null)
            {
                template.ItemSelected -= template_ItemSelected;
            }
            if (go != null)
            {
                go.Click -= Go_Click;
            }
            if (coordinateFromType != null)
            {
                coordinateFromType.ItemSelected -= coordinateFromType_ItemSelected;
            }
            if (unitDistance != null)
            {
                unitDistance.ItemSelected -= unitDistance_ItemSelected;
            }
            if (unitAngle != null)
            {
                unitAngle.ItemSelected -= unitAngle_ItemSelected;
            }
            if (import != null)
            {
                import.Click -= Import_Click;
            }
            if (importExpand != null)
            {
                importExpand.Click -= ImportExpand_Click;
            }
        }

        /// <summary>
        /// Dispose objects
        /// </summary>
        protected override void DestroyObjects()
        {
            // Only the two unit adapters are disposed here. The progress dialog is dismissed so it
            // does not outlive the activity.
            unitDistanceAdapter.DisposeAdapter();
            unitAngleAdapter.DisposeAdapter();
            //Dipose progress
            if (progress != null)
            {
                progress.Dismiss();
            }
        }

        /// <summary>
        /// Find View
        /// </summary>
        protected override void FindViews()
        {
            //Import File type
            fileType = viewList.FindViewById<Spinner>(this, Resource.Id.spinnerImportDataType);
            // Every adapter is created over the live backing list, so items added later through
            // CollectionViewAdd appear in the spinner.
            fileTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.dropdown_list_item_short, FileTypeItems);
            fileTypeAdapter.SetDropDownViewResource(Resource.Layout.dropdown_list_item);
            fileType.Adapter = fileTypeAdapter;
            //Import Template
            template = viewList.FindViewById<Spinner>(this, Resource.Id.spinnerImportTemplate);
            templateAdapter = new ArrayAdapter<string>(this, Resource.Layout.dropdown_list_item_short, TemplateItems);
            templateAdapter.SetDropDownViewResource(Resource.Layout.dropdown_list_item);
            template.Adapter = templateAdapter;
            //Import Button
            go = viewList.FindViewById<ImageButton>(this, Resource.Id.buttonImportGo);
            //Coordinate From Type
            coordinateFromType = viewList.FindViewById<Spinner>(this, Resource.Id.spinnerCoordinateFromType);
            // Holds the two ways of reading coordinates, local NEE and local grid scale. This
            // spinner matters only for templates 1 and 4.
            coordinateFromTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.dropdown_list_item_short, CoordinateFromTypeItems);
            coordinateFromTypeAdapter.SetDropDownViewResource(Resource.Layout.dropdown_list_item);
            coordinateFromType.Adapter = coordinateFromTypeAdapter;
            //Coordinate From TableRow
            coordinateFromTableRow = viewList.FindViewById<TableRow>(this, Resource.Id.tableRowCoordinateFrom);
            //Unit Distance 
            unitDistance = viewList.FindViewById<Spinner>(this, Resource.Id.spinnerUnitDistance);
            unitDistanceAdapter = new ArrayAdapter<string>(this, Resource.Layout.dropdown_list_item_short, DistanceItems);
            unitDistanceAdapter.SetDropDownViewResource(Resource.Layout.dropdown_list_item);
            unitDistance.Adapter = unitDistanceAdapter;
            //Unit Angle
            unitAngle = viewList.FindViewById<Spinner>(this, Resource.Id.spinnerUnitAngle);
            // The angle adapter wraps AngleItems, which InitFields fills after this method has
            // run.
            unitAngleAdapter = new ArrayAdapter<string>(this, Resource.Layout.dropdown_list_item_short, AngleItems);
            unitAngleAdapter.SetDropDownViewResource(Resource.Layout.dropdown_list_item);
            unitAngle.Adapter = unitAngleAdapter;
            //Import Button
            import = viewList.FindViewById<Button>(this, Resource.Id.buttonImport);
            //Import Expand
            importExpand = viewList.FindViewById<ImageView>(this, Resource.Id.importExpand);
            //Import List
            fileList = viewList.FindViewById<ImportExportFileListView>(this, Resource.Id.viewImportFileList);
        }

        /// <summary>
        /// Init fields
        /// </summary>
        protected override void InitFields()
        {
            //Init Progress
            progress = new ProgressDialogView(this, Resource.String.operation_import, true, false, null, false, false, 100, 1, false);
            //Clear
            FileTypeItems.CollectionViewClear(fileTypeAdapter);
            // File type positions are fixed: 0 is the NMEA or name text file, 1 is CSV. ListFiles
            // and GetTemplateAndImporter match on these strings.
            FileTypeItems.CollectionViewAdd(fileTypeAdapter, Resources.GetString(Resource.String.import_file_type_nameNmeaFile));
            FileTypeItems.CollectionViewAdd(fileTypeAdapter, Resources.GetString(Resource.String.import_file_type_csvFile));
            DistanceItems.CollectionViewClear(unitDistanceAdapter);
            // The unit strings added here must match the strings that GetLengthString and
            // GetAngleString return, or the system-setting defaults in InitConfig will not select
            // anything.
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.unit_meter));
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.unit_feet));
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.unit_us_feet));
            AngleItems.CollectionViewClear(unitAngleAdapter);
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.unit_dms));
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.unit_deg));
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.unit_gon));
            AngleItems.CollectionViewAdd(unitAngleAdapter, Resources.GetString(Resource.String.unit_mil));
        }

        /// <summary>
        /// Init configurable variables
        /// </summary>
        protected override void InitConfig()
        {
            // Any exception is logged and the remaining steps are skipped. For example, a null job
            // stops execution before the templates are filled.
            try
            {
                //Init Base object
                jobPoco = PlateauService.jobService.GetActiveJob();
                //Init List View
                fileList.ImportExportType = ImportExport.Import;
                // The coordinate system check is done once. A change to the job's coordinate
                // system after the activity starts is not seen until InitConfig runs again.
                isGridCoord = AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys);
                instrumentType = PlateauService.utilService.GetInstrumentType();
                //Init Template
                TemplateItems.CollectionViewClear(templateAdapter);
                // The four template strings are also the keys compared in GetTemplateAndImporter,
                // IsLLH and SelectedTemplateItem. Templates 1 to 3 are built in and template 4 is
                // the custom one.
                TemplateItems.CollectionViewAdd(templateAdapter, Resources.GetString(Resource.String.import_text_template1));
                TemplateItems.CollectionViewAdd(templateAdapter, Resources.GetString(Resource.String.import_text_template2));
                TemplateItems.CollectionViewAdd(templateAdapter, Resources.GetString(Resource.String.import_text_template3));
                TemplateItems.CollectionViewAdd(templateAdapter, Resources.GetString(Resource.String.import_text_template4));
                //Coordinate From Type
                CoordinateFromTypeItems.CollectionViewClear(coordinateFromTypeAdapter);
                CoordinateFromTypeItems.CollectionViewAdd(coordinateFromTypeAdapter, Resources.GetString(Resource.String.point_local_nee));
                CoordinateFromTypeItems.CollectionViewAdd(coordinateFromTypeAdapter, Resources.GetString(Resource.String.point_local_gridscale));
                //Read System Setting
                var systemSettingPoco = PlateauService.systemSettingService.Open();
                // When no system setting or unit is stored, the unit spinners keep whatever
                // selection they already have.
                if (systemSettingPoco != null && systemSettingPoco.Unit != null)
                {
                    //Dinstance
                    SelectedDistanceItem = systemSettingPoco.Unit.Length.GetLengthString(Resources);
                    //Angle
                    SelectedAngleItem = systemSettingPoco.Unit.Angle.GetAngleString(Resources);
                }
            }
            catch (Exception exc)
            {
                this.Logger().Error(exc.ToString());
            }
        }

        /// <summary>
        /// Init Views
        /// </summary>
        protected override void InitViews()
        {
            //View Events
            fileType.ItemSelected += fileType_ItemSelected;
            // Handlers are attached only after the lists are filled and the defaults are set,
            // which keeps the unit defaults from passing through the handlers.
            template.ItemSelected += template_ItemSelected;
            go.Click += Go_Click;
            coordinateFromType.ItemSelected += coordinateFromType_ItemSelected;
            unitDistance.ItemSelected += unitDistance_ItemSelected;
            unitAngle.ItemSelected += unitAngle_ItemSelected;
            import.Click += Import_Click;
            importExpand.Click += ImportExpand_Click;
        }

        /// <summary>
        /// Import File type dialog item selected event
        /// </summary>
        private void fileType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Any exception, including a failed cast of the spinner Tag, is caught and logged, and
            // the selection is not stored.
            try
            {
                //Texting Changing When is not user opertation
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    // The setter moves the spinner, stores the string and lists the files for the
                    // new type.
                    SelectedFileTypeItem = FileTypeItems[e.Position];
                }
            }
            catch (Exception exc)
            {
                this.Logger().Error(exc.ToString());
            }
        }

        /// <summary>
        /// Import Template dialog item selected event
        /// </summary>
        private void template_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                //Texting Changing When is not user opertation
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    // Goes through the SelectedTemplateItem setter, which also shows or hides the
                    // coordinate-from row and, for the custom template, picks the coordinate type.
                    SelectedTemplateItem = TemplateItems[e.Position];
                }
            }
            catch (Exception exc)
            {
                this.Logger().Error(exc.ToString());
            }
        }

        /// <summary>
        /// Go Button Click event
        /// </summary>
        private void Go_Click(object sender, EventArgs e)
        {
            try
            {
                //Navigate to ImportCustomization
                Intent nav_importPoint;
                // Opens the customization screen. ClearTop and SingleTop reuse an existing
                // instance instead of stacking a new one.
                nav_importPoint = new Intent(this, typeof(ImportExportCustomizationActivity));
                nav_importPoint.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                // Builds the template first, so that for templates 1 to 3 selectedTemplate matches
                // the current spinner choices before its names are sent.
                GetTemplateAndImporter();
                // The custom template opens in Edit mode with Readonly false and sends no column
                // list. Every other template opens in View mode with its column names and Readonly
                // true.
                if (selectedTemplateItem == Resources.GetString(Resource.String.import_text_template4))
                {
                    nav_importPoint.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ImportExportCustomizationParam
                    {
                        type = OperationType.Edit,
                        importExport = ImportExport.Import,
                        typeActivity = GetType()
                    }));
                    nav_importPoint.PutExtra(ConstValue.Readonly, false.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    nav_importPoint.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ImportExportCustomizationParam
                    {
                        type = OperationType.View,
                        template = selectedTemplate.Select(t => t.Name).ToList(),
                        importExport = ImportExport.Import,
                        typeActivity = GetType()
                    }));
                    nav_importPoint.PutExtra(ConstValue.Readonly, true.ToString(CultureInfo.InvariantCulture));
                }
                // The result comes back in OnActivityResult under this request code.
                StartActivityForResult(nav_importPoint, AtomRequestCode.import_customization);
            }
            catch (Exception exc)
            {
                this.Logger().Error(exc.ToString());
            }
        }

        /// <summary>
        /// Coordinate type from which the points view was modified based on what is entered in the Import Template field.
        /// </summary>
        private void coordinateFromType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                //Texting Changing When is not user opertation
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedCoordinateFromTypeItem = CoordinateFromTypeItems[e.Position];
                }
            }
            catch (Exception exc)
            {
                this.Logger().Error(exc.ToString());
            }
        }

        /// <summary>
        /// Distance Unit Ietm Selected
        /// </summary>
        private void unitDistance_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                //Texting Changing When is not user opertation
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedDistanceItem = DistanceItems[e.Position];
                }
            }
            catch (Exception exc)
            {
                this.Logger().Error(exc.ToString());
            }
        }

        /// <summary>
        /// Angel Unit Item Selected
        /// </summary>
        private void unitAngle_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                //Texting Changing When is not user opertation
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedAngleItem = AngleItems[e.Position];
                }
            }
            catch (Exception exc)
            {
                this.Logger().Error(exc.ToString());
            }
        }

        /// <summary>
        /// Import Button Click event
        /// </summary>
        private void Import_Click(object sender, EventArgs e)
        {
            try
            {
                //Trial Point Number Validate
                if (AtomTrialMethods.IsPointNumberExceed(this, jobPoco))
                {
                    return;
                }
                //File Validate
                string path = fileList.GetPath();
                // An empty or whitespace path means no file is checked, so the user is alerted and
                // nothing is created.
                if (string.IsNullOrWhiteSpace(path))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.import_file_not_selected);
                    return;
                }
                //Vars
                var ctSource = new CancellationTokenSource();
                // Cleared first so that a failure before the new dataset exists does not make
                // ImportFailedHandler delete the dataset from an earlier import.
                importDataLayer = null;
                // The job's coordinate system id is used when it exists, and the default CRS id is
                // used otherwise. The same id goes to the dataset and to the import call.
                int jobCoordSysTransId = isGridCoord ? jobPoco.CoordSys.GetId(PlateauService.coordSysService) : PlateauService.coordSysService.DefaultCrs.Id;
                //Create Data Layer
                importDataLayer = PlateauService.dataService.CreateDataSet($"{jobPoco.Name}{ConfigTags.ConfigSeparator}{FeatureSourceType.Imported.Name()}{"_"}{DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture)}", jobCoordSysTransId, DataSetType.StandardPoint);
                if (importDataLayer == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.import_failed);
                    return;
                }
                else
                {
                    // Rebuilds the importer from the current spinner choices just before
                    // importing, so the importer always matches what is on screen.
                    GetTemplateAndImporter();
                    //Import 
                    PlateauService.importExportService.ImportFromAsync(
                        path,
                        importDataLayer,
                        jobCoordSysTransId,
                        !isGridCoord && !AtomValidateMethods.IsGridScale(jobPoco.CoordSys),
                        IsLLH(),
                        importer,
                        ctSource.Token,
                        SelectedDistanceItem.GetLengthType(Resources),
                        SelectedAngleItem.GetAngleType(Resources)).ContinueWith(x =>
                        {
                            // The continuation is scheduled on the UI synchronization context, so
                            // it can safely dismiss the dialog and inflate views.
                            if (progress.IsShowing) { progress.Dismiss(); }
                            // Only a task that ran to completion with a successful OpResult
                            // reaches the result dialog. Faulted, cancelled and unsuccessful runs
                            // all roll back through ImportFailedHandler.
                            if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                            {
                                if (x.Result.OpResult.IsSuccess())
                                {
                                    //Create Result Dialog
                                    var customView = LayoutInflater.Inflate(Resource.Layout.view_import_export_success_data, null);
                                    var successText = customView.FindViewById<TextView>(Resource.Id.importExportSuccessView);
                                    var checkFailedText = customView.FindViewById<TextView>(Resource.Id.importCheckFailedView);
                                    var previewSuccessText = customView.FindViewById<TextView>(Resource.Id.importPreviewSuccessView);
                                    // Shows two lines, the success label with CorrectCount and the
                                    // fail label with ErrorCount.
                                    successText.Text = $"{Resources.GetString(Resource.String.import_success_description)}:{x.Result.CorrectCount}" +
                                                       "\n" +
                                                       $"{Resources.GetString(Resource.String.import_fail_description)}:{x.Result.ErrorCount}";
                                    //Events
                                    checkFailedText.Click += checkFailed_Click;
                                    // The two links lead to the failed line numbers and to a
                                    // preview of the imported dataset.
                                    previewSuccessText.Click += previewSuccess_Click;
                                    BasePopupMethods.AlertCustomView(this,
                                        Resource.String.import_completed,
                                           customView,
                                           () =>
                                           {
                                               // In trial mode the check adds the job's current
                                               // point count to CorrectCount. For example, 80
                                               // existing points plus 30 imported points is 110,
                                               // which is rejected if the limit is 100.
                                               var isTrialLoseValidate = LicenseManager.Instance().IsTrialMode
                                                       && (PlateauService.dataService.GetPointsNumberOfJob(jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs) + x.Result.CorrectCount) > TrialVersionLimitation.PointNumberInJob;
                                               // When the trial limit would be exceeded, the user
                                               // is told and the new dataset is deleted, so the job
                                               // never references it.
                                               if (isTrialLoseValidate)
                                               {
                                                   AtomTrialMethods.ShowPointNumberExceed(this);
                                                   //rollback
                                                   PlateauService.dataService.DeleteDataSetWithFeatures(importDataLayer.Id);
                                               }
                                               else
                                               {
                                                   //History record add
                                                   jobPoco.DataSetList.Add(importDataLayer.Id);
                                                   // The dataset id is added to the job and saved even
                                                   // when CorrectCount is 0. The toast is shown only
                                                   // when at least one point was imported.
                                                   PlateauService.jobService.Save(jobPoco);
                                                   if (x.Result.CorrectCount > 0)
                                                   {
                                                       BasePopupMethods.ToastShow(this, Resource.String.import_file_completed, ToastLength.Short);
                                                   }
                                               }
                                               // The confirm callback returns true to the dialog
                                               // helper in both branches.
                                               return true;
                                           },
                                           null,
                                           0,
                                           (st, et) => { PlateauService.dataService.DeleteDataSetWithFeatures(importDataLayer.Id); },
                                           true);
                                    // The success path returns here so that it never falls through
                                    // to the rollback below.
                                    return;
                                }
                                else
                                {
                                    //Rollback
                                    ImportFailedHandler();
                                    return;
                                }
                            }
                            else
                            {
                                //Rollback
                                ImportFailedHandler();
                                return;
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    // Shown after the async call has started. The continuation dismisses the
                    // dialog once the import finishes.
                    progress.Show();
                }
            }
            catch (Exception exc)
            {
                // An exception during setup dismisses the progress dialog, removes any dataset
                // already created and alerts the user before logging.
                if (progress.IsShowing) { progress.Dismiss(); }
                ImportFailedHandler();
                this.Logger().Error(exc.ToString());
            }
        }

        /// <summary>
        /// Import Error Handler
        /// </summary>
        private void ImportFailedHandler()
        {
            // Null when the failure came before dataset creation, in which case only the alert is
            // shown.
            if (importDataLayer != null)
            {
                PlateauService.dataService.DeleteDataSetWithFeatures(importDataLayer.Id);
            }
            BasePopupMethods.AlertOK(this, Resource.String.import_file_failed);
        }

        /// <summary>
        /// Is NEE or LLH
        /// </summary>
        private bool IsLLH()
        {
            // && binds tighter than ||, so this is template 3, or template 1 or 4 with grid scale
            // selected. For example, template 1 with local NEE gives false, and template 3 gives
            // true whatever the coordinate type.
            return selectedTemplateItem == Resources.GetString(Resource.String.import_text_template3) ||
                    (selectedTemplateItem == Resources.GetString(Resource.String.import_text_template1) ||
                    selectedTemplateItem == Resources.GetString(Resource.String.import_text_template4)) &&
                    selectedCoordinateFromTypeItem == Resources.GetString(Resource.String.point_local_gridscale);
        }

        /// <summary>
        /// Get Template and get importer
        /// </summary>
        private void GetTemplateAndImporter()
        {
            // A header line is expected only for CSV files. The NMEA or name text type parses from
            // the first line.
            bool headerLineExist = false;
            if (selectedFileTypeItem == Resources.GetString(Resource.String.import_file_type_csvFile))
            {
                headerLineExist = true;
            }
            if (selectedTemplateItem == Resources.GetString(Resource.String.import_text_template1)) //Text file with name, code, & NEE or LLH
            {
                // Template 1 picks the NEE parser only when the coordinate type is exactly local
                // NEE. Any other value, including none, picks the LLH parser. All three built-in
                // templates split on a comma.
                if (instrumentType == PositionInstrumentType.OpticalInstrument)
                {
                    selectedTemplate = selectedCoordinateFromTypeItem == Resources.GetString(Resource.String.point_local_nee) ?
                                            ItemParserFactory.Instance.OpticalDefaultImportParserNee.ToList() :
                                            ItemParserFactory.Instance.OpticalDefaultImportParserLlh.ToList();
                }
                else
                {
                    selectedTemplate = selectedCoordinateFromTypeItem == Resources.GetString(Resource.String.point_local_nee) ?
                                            ItemParserFactory.Instance.GnssDefaultImportParserNee.ToList() :
                                            ItemParserFactory.Instance.GnssDefaultImportParserLlh.ToList();
                }
                // The factory list is copied with ToList, so the template keeps its own list.
                importer = new CustomTextPointImporter(selectedTemplate, ",", headerLineExist);
            }
            else if (selectedTemplateItem == Resources.GetString(Resource.String.import_text_template3)) //Text file with name, attribute, & LLH 
            {
                if (instrumentType == PositionInstrumentType.OpticalInstrument)
                {
                    selectedTemplate = ItemParserFactory.Instance.OpticalImportParserNameCodeLlh.ToList();
                }
                else
                {
                    selectedTemplate = ItemParserFactory.Instance.GnssImportParserNameCodeLlh.ToList();
                }
                importer = new CustomTextPointImporter(selectedTemplate, ",", headerLineExist);
            }
            else if (selectedTemplateItem == Resources.GetString(Resource.String.import_text_template2)) //Text file with name, attribute, & NEE
            {
                if (instrumentType == PositionInstrumentType.OpticalInstrument)
                {
                    selectedTemplate = ItemParserFactory.Instance.OpticalImportParserNameCodeNee.ToList();
                }
                else
                {
                    selectedTemplate = ItemParserFactory.Instance.GnssImportParserNameCodeNee.ToList();
                }
                importer = new CustomTextPointImporter(selectedTemplate, ",", headerLineExist);
            }
            else if (selectedTemplateItem == Resources.GetString(Resource.String.import_text_template4)) //Custom template
            {
                // The separator is filled in by reference from the stored custom template and
                // replaces the comma used by the built-in templates.
                string seperator = string.Empty;
                customTemplate = AtomMiscMethods.GetImportExportCustomTemplate(ref seperator, true, instrumentType == PositionInstrumentType.OpticalInstrument);
                // Only customTemplate is set here, so selectedTemplate keeps its earlier value. If
                // no template string matches at all, the importer also stays as it was.
                importer = new CustomTextPointImporter(customTemplate, seperator, headerLineExist);
            }
        }

        /// <summary>
        /// Preveiw data success click event
        /// </summary>
        private void previewSuccess_Click(object sender, EventArgs e)
        {
            // Relies on importDataLayer from the last import. The preview screen receives only the
            // dataset id and this activity's type.
            PreviewPointsParam previewPointsParam = new PreviewPointsParam();
            previewPointsParam.layerId = importDataLayer.Id;
            previewPointsParam.typeActivity = GetType();
            Intent importExportResultPreview = new Intent(this, typeof(ImportPointPreviewActivity));
            importExportResultPreview.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            importExportResultPreview.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(previewPointsParam));
            StartActivity(importExportResultPreview);
        }

        /// <summary>
        /// Check Failed Lines click event
        /// </summary>
        private void checkFailed_Click(object sender, EventArgs e)
        {
            TextView view = new TextView(this);
            view.Text = string.Join(",", this.importer.ErrorsInfo.Select(x => (x.Line + 1).ToString(CultureInfo.InvariantCulture)));
            // With no errors the joined text is empty, so the "no" string is shown instead of an
            // empty view.
            if (string.IsNullOrWhiteSpace(view.Text)) //Avoid mistake.Load a file to has no error on import.
            {
                view.Text = Resources.GetString(Resource.String.operation_no);
            }
            BasePopupMethods.AlertCustomLayout(this, view);
        }

        /// <summary>
        /// Import Expand Button Click event
        /// </summary>
        private void ImportExpand_Click(object sender, EventArgs e)
        {
            // The callback receives the folder the user picked. It switches the list to that
            // folder and clears the check, so no file from the old folder stays selected.
            AtomViewMethods.GetImportExportFileSystemInfo(this, importExpand, (t) =>
            {
                //Reset file list view
                fileList.SetPath(t);
                fileList.ClearChecks();
            }, ImportExport.Import);
        }
        #endregion Override

        #region Property

        public List<string> FileTypeItems
        {
            get
            {
                return fileTypeItems;
            }
            set
            {
                fileTypeItems = value;
            }
        }

        /// <summary>
        /// Selected str of File Type
        /// </summary>
        public string SelectedFileTypeItem
        {
            get
            {
                return selectedFileTypeItem;
            }
            set
            {
                // The backing field changes only if the spinner accepts the index found for the
                // value. An unknown string leaves both the spinner and the field unchanged.
                if (fileType.SetSpinnerSelection(FileTypeItems.GetConstIndex(value)))
                {
                    selectedFileTypeItem = value;
                    //List Files
                    ListFiles();
                }
            }
        }
        /// <summary>
        /// List files
        /// </summary>
        private void ListFiles()
        {
            // A file type that matches neither string, such as none selected, lists no files.
            if (selectedFileTypeItem == Resources.GetString(Resource.String.import_file_type_nameNmeaFile))
            {
                fileList.ListFiles(FileExt.txt);
            }
            else if (selectedFileTypeItem == Resources.GetString(Resource.String.import_file_type_csvFile))
            {
                fileList.ListFiles(FileExt.csv);
            }
        }
        public List<string> TemplateItems
        {
            get
            {
                return templateItems;
            }
            set
            {
                templateItems = value;
            }
        }

        /// <summary>
        /// Selected str of Template
        /// </summary>
        public string SelectedTemplateItem
        {
            get
            {
                return selectedTemplateItem;
            }
            set
            {
                // Same rule as the other setters: the string is stored only after the spinner
                // selection succeeds.
                if (template.SetSpinnerSelection(TemplateItems.GetConstIndex(value)))
                {
                    selectedTemplateItem = value;
                    //Hide Coordinate From
                    coordinateFromTableRow.Visibility = (selectedTemplateItem == Resources.GetString(Resource.String.import_text_template1) || selectedTemplateItem == Resources.GetString(Resource.String.import_text_template4)) ? ViewStates.Visible : ViewStates.Gone;
                    if (selectedTemplateItem == Resources.GetString(Resource.String.import_text_template4)) //Customization logic
                    {
                        // For the custom template the coordinate type is derived from its columns
                        // rather than left to the user.
                        SetCoordinateFrom();
                    }
                }
            }
        }
        /// <summary>
        /// Set coordinate from type by custom template
        /// </summary>
        private void SetCoordinateFrom()
        {
            string seperator = string.Empty;
            // Re-reads the stored custom template, so changes saved on the customization screen
            // are picked up.
            customTemplate = AtomMiscMethods.GetImportExportCustomTemplate(ref seperator, true, instrumentType == PositionInstrumentType.OpticalInstrument);
            var templateStrs = customTemplate.Select(x => x.Name);
            // All three NEE columns without all three LLH columns selects local NEE, and the
            // reverse selects grid scale. If both or neither set is complete, the selection is
            // left unchanged.
            if (IsContainsNEE(templateStrs) && !IsContainsLLH(templateStrs))
            {
                SelectedCoordinateFromTypeItem = Resources.GetString(Resource.String.point_local_nee);
            }
            else if (!IsContainsNEE(templateStrs) && IsContainsLLH(templateStrs))
            {
                SelectedCoordinateFromTypeItem = Resources.GetString(Resource.String.point_local_gridscale);
            }
        }

        /// <summary>
        /// Check Text whether contains NEE Address
        /// </summary>
        private bool IsContainsNEE(IEnumerable<string> templateStrs)
        {
            // Requires all three columns. For example, a template with North and East but no
            // Elevation does not count as NEE.
            return templateStrs.Contains(ImportExportColName.North) && templateStrs.Contains(ImportExportColName.East) && templateStrs.Contains(ImportExportColName.Elevation);
        }

        /// <summary>
        /// Check Text whether contains LLH Address
        /// </summary>
        private bool IsContainsLLH(IEnumerable<string> templateStrs)
        {
            return templateStrs.Contains(ImportExportColName.Latitude) && templateStrs.Contains(ImportExportColName.Longitude) && templateStrs.Contains(ImportExportColName.Height);
        }

        public List<string> CoordinateFromTypeItems
        {
            get
            {
                return coordinateFromTypeItems;
            }
            set
            {
                coordinateFromTypeItems = value;
            }
        }

        /// <summary>
        /// Selected str of Coordinate From Type
        /// </summary>
        public string SelectedCoordinateFromTypeItem
        {
            get
            {
                return selectedCoordinateFromTypeItem;
            }
            set
            {
                // Moves the spinner first and stores the string only on success. IsLLH and
                // GetTemplateAndImporter read the stored string.
                if (coordinateFromType.SetSpinnerSelection(CoordinateFromTypeItems.GetConstIndex(value)))
                {
                    selectedCoordinateFromTypeItem = value;
                }
            }
        }
        #region Unit

        /// <summary>
        /// Selected str of Distance
        /// </summary>
        public string SelectedDistanceItem
        {
            get
            {
                return selectedDistanceItem;
            }
            set
            {
                // The stored string is turned into a length type by GetLengthType when an import
                // starts.
                if (unitDistance.SetSpinnerSelection(DistanceItems.GetConstIndex(value)))
                {
                    selectedDistanceItem = value;
                }
            }
        }

        /// <summary>
        /// Selected str of Angle
        /// </summary>
        public string SelectedAngleItem
        {
            get
            {
                return selectedAngleItem;
            }
            set
            {
                // The stored string is turned into an angle type by GetAngleType when an import
                // starts.
                if (unitAngle.SetSpinnerSelection(AngleItems.GetConstIndex(value)))
                {
                    selectedAngleItem = value;
                }
            }
        }
        #endregion Unit
        #endregion Property

        #region Variable
        /// <summary>
        /// Backing lists shared with the adapters created in FindViews, so they must be the same
        /// instances the adapters wrap.
        /// </summary>
        private List<string> fileTypeItems = new List<string>();
        private List<string> templateItems = new List<string>();
        private List<string> coordinateFromTypeItems = new List<string>();
        /// <summary>
        /// Selected strings are compared with resource strings everywhere in this activity. They
        /// stay null until a setter succeeds.
        /// </summary>
        private string selectedFileTypeItem;
        private string selectedTemplateItem;
        private string selectedCoordinateFromTypeItem;
        private string selectedDistanceItem;
        private string selectedAngleItem;
        #endregion Variable

        #region Callback
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // The base runs first. Only an Ok result from the customization screen re-derives the
            // coordinate type from the possibly edited custom template.
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.import_customization && resultCode == Result.Ok)
                {
                    // This runs whatever template is selected, so returning Ok can change the
                    // coordinate-from spinner even when the row is hidden.
                    SetCoordinateFrom();
                }
            }
            catch (Exception exc)
            {
                this.Logger().Error(exc.ToString());
            }
        }
        #endregion Callback

    }
}
