/*
 * Imports a DXF file into a newly created data set of the active job, using a distance unit chosen
 * from a spinner. `Initialize` reads the navigation parameter from the intent. `FindViews` binds
 * the spinner adapter to `DistanceItems`, and `InitFields` then fills it with meter, US foot and
 * international foot. `InitConfig` lists DXF files, loads the active job and preselects the
 * system-setting unit. `startImport_Click` validates the job, the trial limit, the file and the
 * name, creates the data set and starts an asynchronous import behind a progress dialog. On
 * success, the continuation either saves a `DxfConfiguration` into the job or opens the properties
 * editor; on cancel or failure, it deletes the new data set. `OnActivityResult` takes back the
 * edited configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.V7.App;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.ImportExport;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;

namespace App.Droid.Activities
{
    [Activity(Label = "ImportDxfActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class ImportDxfActivity : AtomBaseActivity
    {
        #region Class Member Declarations

        private EditText dxfName;
        private Spinner unitDistance;
        private Button startImport;
        private ImageView importExpand;
        private ImportExportFileListView fileList;
        private ProgressDialogView progress;
        /// <summary>
        /// Active job loaded in `InitConfig`; it stays null if loading fails, and a null job makes
        /// `startImport_Click` refuse to import.
        /// </summary>
        private JobPoco jobPoco;
        /// <summary>
        /// Navigation parameter from the intent; its `isNeedResult` decides whether a saved
        /// configuration is returned to the caller and this activity closes.
        /// </summary>
        private ImportDxfParam importDxfParam;
        /// <summary>
        /// Created anew for each import, then filled and used by the confirm callbacks and replaced
        /// by `OnActivityResult` after an edit.
        /// </summary>
        private DxfConfiguration dxfConfig;
        public List<string> DistanceItems { get; set; } = new List<string>();
        private ArrayAdapter<string> unitDistanceAdapter;
        private string selectedDistanceItem; public string SelectedDistanceItem
        {
            get { return selectedDistanceItem; }
            // The value is stored only when `SetSpinnerSelection` reports success for the index
            // `GetConstIndex` finds in `DistanceItems`. This keeps `selectedDistanceItem` in step
            // with what the spinner shows.
            set { if (BaseViewMethods.SetSpinnerSelection(unitDistance, BaseCollectionMethods.GetConstIndex(DistanceItems, value))) selectedDistanceItem = value; }
        }

        #endregion
        #region Life Cycle

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ImportDxfLayout);
        }

        protected override void Initialize()
        {
            // Deserialized before `base.Initialize` so the parameter is already set when the base
            // initialization runs.
            importDxfParam = JsonConvert.DeserializeObject<ImportDxfParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.platform_svy_importhydo_title), PlateauService.jobService.ActiveJob);

            // The checked row is saved before relisting and restored by position afterwards; -1
            // means none was checked.
            int index = fileList.GetChecked();
            fileList.ListFiles(FileExt.dxf);

            if (index != -1)
                fileList.SetChecked(index);
        }

        protected override void DestroyEvents()
        {
            // Both unsubscribe steps are null-guarded so teardown works even when `FindViews` did
            // not assign the controls.
            if (unitDistance != null)
                unitDistance.ItemSelected -= unitDistance_ItemSelected;

            if (startImport != null)
                startImport.Click -= startImport_Click;

            if (unitDistance != null)
                unitDistance.ItemSelected -= unitDistance_ItemSelected;

            if (importExpand != null)
                importExpand.Click -= ImportExpand_Click;
        }

        protected override void DestroyObjects()
        {
            // Disposes the spinner adapter and dismisses the progress dialog if it still exists.
            BaseDisposeMethods.DisposeAdapter(unitDistanceAdapter);

            if (progress != null)
                progress.Dismiss();
        }

        protected override void FindViews()
        {
            dxfName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.dxfName);
            dxfName.SetHint(Resource.String.platform_svy_import_layer_hydo);
            unitDistance = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.unitDistance);
            // The adapter wraps `DistanceItems` itself, so `InitFields` must run after this to
            // fill the list through `CollectionViewAdd`.
            unitDistanceAdapter = new ArrayAdapter<string>(this, Resource.Layout.expanded_spinner_atom_node, DistanceItems);
            unitDistanceAdapter.SetDropDownViewResource(Resource.Layout.collapsed_spinner_atom_node);
            unitDistance.Adapter = unitDistanceAdapter;
            startImport = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.startImport);
            importExpand = BaseViewMethods.FindViewById<ImageView>(viewList, this, Resource.Id.importExpand);
            fileList = BaseViewMethods.FindViewById<ImportExportFileListView>(viewList, this, Resource.Id.importList);
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.platform_common_adding_data,
                true, false, null, false);
            // Cleared and refilled in a fixed order: index 0 is meter, 1 is US foot and 2 is
            // international foot. `SelectedDistanceItem` and `unitDistance_ItemSelected` find
            // positions in this list.
            BaseCollectionMethods.CollectionViewClear(DistanceItems, unitDistanceAdapter);
            BaseCollectionMethods.CollectionViewAdd(DistanceItems, unitDistanceAdapter, Resources.GetString(Resource.String.platform_unit_meter));
            BaseCollectionMethods.CollectionViewAdd(DistanceItems, unitDistanceAdapter, Resources.GetString(Resource.String.platform_unit_us_foot));
            BaseCollectionMethods.CollectionViewAdd(DistanceItems, unitDistanceAdapter, Resources.GetString(Resource.String.platform_unit_int_foot));
        }

        protected override void InitConfig()
        {
            try
            {
                fileList.ImportExportType = ImportExport.Import;
                fileList.ListFiles(FileExt.dxf);

                // An exception here is only logged, leaving `jobPoco` null and the unit
                // unselected.
                jobPoco = PlateauService.jobService.GetActiveJob();

                SystemSettingPoco systemSettingPoco = PlateauService.systemSettingService.Open();
                if (systemSettingPoco != null)
                {
                    if (systemSettingPoco.Unit != null)
                        SelectedDistanceItem = AtomTypeParseMethods.GetLengthString(Resources, systemSettingPoco.Unit.Length);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            unitDistance.ItemSelected += unitDistance_ItemSelected;
            startImport.Click += startImport_Click;
            importExpand.Click += ImportExpand_Click;
        }

        private void unitDistance_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The handler acts only when the spinner's `Tag` is null or differs from the
                // chosen position, so a selection whose position already matches the tag is not
                // reapplied.
                if ((sender as Spinner).Tag == null || (Int32)(sender as Spinner).Tag != e.Position)
                    SelectedDistanceItem = DistanceItems[e.Position];
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void startImport_Click(object sender, EventArgs e)
        {
            try
            {
                // The import is blocked when there is no job, or when the job's coordinate system
                // neither exists nor is a grid scale. A job whose system is only a grid scale
                // passes this check.
                if (jobPoco == null || (jobPoco != null && !AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys) && !AtomValidateMethods.IsGridScale(jobPoco.CoordSys)))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.platform_gps_ELOct);
                    return;
                }

                BaseMiscMethods.HideKeyboard(this, CurrentFocus);

                // Returns when the trial DXF limit check reports that the limit has been exceeded.
                if (AtomTrialMethods.IsDxfNumberExceed(this, jobPoco))
                    return;

                string path = fileList.GetPath();
                if (string.IsNullOrWhiteSpace(path))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.selectFileToProcess);
                    return;
                }

                // A blank name box falls back to the file's base name.
                string name = string.IsNullOrWhiteSpace(dxfName.Text) ? System.IO.Path.GetFileNameWithoutExtension(path) : dxfName.Text;

                // Matching uses substrings, so a name like "site" also collides with an existing
                // set named, for example, "JobA…_site2" when that name also contains the job name.
                foreach (IDataSetMetadata item in PlateauService.dataService.ListDxfSets())
                {
                    if (item.Name.Contains(name) && item.Name.Contains(jobPoco.Name))
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.platform_common_dxfDuplicate);
                        return;
                    }
                }

                IDataSetMetadata importDataLayer = null;

                try
                {
                    CancellationTokenSource cancelSource = new CancellationTokenSource();
                    // The data set name is job name, separator, imported source type name, "_" and
                    // the chosen name. A null result is reported as repeated data.
                    importDataLayer = PlateauService.dataService.CreateDataSet(jobPoco.Name + ConfigTags.ConfigSeparator +
                                                                FeatureSourceType.Imported.Name() + "_" + name, jobPoco.CoordSys.GetId(PlateauService.coordSysService), default(DataSetType));
                    if (importDataLayer == null)
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.dataRepeat);
                        return;
                    }

                    dxfConfig = new DxfConfiguration();
                    // The job's coordinate system id is used when it exists; otherwise, the job
                    // passed only as a grid scale, and the default CRS id is used. The length unit
                    // comes from the spinner and the angle type is left at its default.
                    PlateauService.importExportService.ImportFromAsync(path, importDataLayer, AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys) ? jobPoco.CoordSys.GetId(PlateauService.coordSysService) : PlateauService.coordSysService.DefaultCrs.Id, false, false, new DxfImporter(), cancelSource.Token, AtomTypeParseMethods.GetLengthType(Resources, SelectedDistanceItem), default(AngleType))
                        .ContinueWith(x =>
                        {
                            // The continuation runs on the UI context, and the dialog is dismissed
                            // first whatever the outcome.
                            if (progress.IsShowing)
                                progress.Dismiss();

                            // Only a task that ran to completion is inspected; faulted or
                            // cancelled tasks go to `ImportFailedHandler`, which deletes the new
                            // data set.
                            if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                            {
                                if (x.Result.OpResult.IsSuccess())
                                {
                                    // The first callback saves the configuration into the job; the
                                    // second opens the properties editor. The cancel handler
                                    // deletes the imported data set with its features.
                                    BasePopupMethods.AlertConfirm(this, Resource.String.platform_hyper_dir_succeeed, Resource.String.platform_common_inputAttribute,
                                            () =>
                                            {
                                                dxfConfig.dataSetId = importDataLayer.Id;
                                                dxfConfig.name = name + FileExt.dxf.Substring(1).ToUpperInvariant();
                                                dxfConfig.distanceUnit = AtomTypeParseMethods.GetLengthType(Resources, SelectedDistanceItem);
                                                jobPoco.DxfConfigurations.Add(dxfConfig);
                                                PlateauService.jobService.Save(jobPoco);

                                                // A nonzero ErrorCount shows a partial-failure
                                                // toast after the configuration is saved.
                                                if (x.Result.ErrorCount > 0)
                                                    BasePopupMethods.ToastShow(this, Resource.String.platform_common_dxfPartFailed, ToastLength.Short);

                                                // When the caller asked for a result, the serialized
                                                // configuration goes back with `Result.Ok` and this
                                                // activity closes.
                                                if (importDxfParam.isNeedResult)
                                                {
                                                    Intent local = new Intent(this, importDxfParam.typeActivity);
                                                    local.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(dxfConfig));
                                                    SetResult(Result.Ok, local); Close();
                                                }

                                                return true;
                                            },
                                            () =>
                                            {
                                                // `SingleTop` with `ClearTop` reuses an existing
                                                // editor instance. The editor gets an `Edit`
                                                // parameter with this activity's type, and its
                                                // result comes back to `OnActivityResult` under
                                                // `import_dxf_edit`.
                                                Intent intent = new Intent(this, typeof(DxfPropertiesActivity));
                                                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                                                dxfConfig.dataSetId = importDataLayer.Id;
                                                dxfConfig.name = name + FileExt.dxf.Substring(1).ToUpperInvariant();
                                                dxfConfig.distanceUnit = AtomTypeParseMethods.GetLengthType(Resources, SelectedDistanceItem);
                                                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new DxfPropertiesParam() { type = OperationType.Edit, dxfConfiguration = dxfConfig, typeActivity = GetType() }));
                                                this.StartActivityForResult(intent, AtomRequestCode.import_dxf_edit);
                                                return false;
                                            },
                                            Resource.String.platform_nav_cancel,
                                            new EventHandler((st, et) => { PlateauService.dataService.DeleteDataSetWithFeatures(importDataLayer.Id); }));
                                    return;
                                }
                                else
                                    ImportFailedHandler(importDataLayer);
                            }
                            else
                                ImportFailedHandler(importDataLayer);
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    // The continuation is posted to this UI context, which is busy running this
                    // handler, so `Show` happens before the continuation can dismiss the dialog.
                    progress.Show();
                }
                catch (Exception ex)
                {
                    // A synchronous failure while creating or starting the import dismisses the
                    // dialog and removes the data set through `ImportFailedHandler`.
                    if (progress.IsShowing)
                        progress.Dismiss();

                    ImportFailedHandler(importDataLayer);
                    this.Logger().Error(ex.ToString());
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void ImportFailedHandler(IDataSetMetadata importDataLayer)
        {
            // Deleting the data set with its features keeps a failed import from leaving a partial
            // or empty layer.
            PlateauService.dataService.DeleteDataSetWithFeatures(importDataLayer.Id);
            BasePopupMethods.AlertOK(this, Resource.String.platform_hyper_dir_failedxf);
        }

        private void ImportExpand_Click(object sender, EventArgs e)
        {
            // The chosen folder replaces the listing, and checks are cleared because an old row
            // index no longer applies.
            AtomViewMethods.GetImportExportFileSystemInfo(this, importExpand, t =>
            {
                fileList.SetPath(t);
                fileList.ClearChecks();
            }, ImportExport.Import);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                // Only an `Ok` result from the edit request replaces `dxfConfig`; nothing is saved
                // to the job here.
                if (requestCode == AtomRequestCode.import_dxf_edit && resultCode == Result.Ok)
                    this.dxfConfig = JsonConvert.DeserializeObject<DxfConfiguration>(data.GetStringExtra(ConstValue.NavBackKey));
            }
            catch (Exception ex)
            {
                if (progress.IsShowing)
                    progress.Dismiss();

                this.Logger().Error(ex.ToString());
            }
        }

        #endregion
    }
}
