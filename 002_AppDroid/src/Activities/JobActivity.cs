/*
 * Drives the Android screen where a job is created, edited or opened, together with the coordinate
 * system, zone, geoid, shift grid and azimuth settings stored with it. The launching activity
 * passes a serialized JobParam, and its operation type (New, Modify or Open) decides which fields
 * can be edited and which button is shown. Spinner choices go through property setters that move
 * the spinner, record the chosen string and, for the coordinate system, rebuild the rows that
 * depend on it. The OK button runs a chain (ok_Click, Accept, AcceptAfterCoords, AcceptPreCheck,
 * AcceptConfirmClose, AcceptConfirm) that builds or picks a coordinate system, creates or saves
 * the job and returns it to the caller. The Open button checks the job's geo files before opening
 * the stored job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Newtonsoft.Json;
using Brimeto.Ssi.Core;
using Brimeto.Ssi.Core.Geodesy;
using Brimeto.Ssi.Core.Geodesy.Globals;
using Brimeto.Ssi.Core.Geodesy.Units;
using Brimeto.Ssi.Core.Interfaces;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ems.Base;
using Brimeto.Ems.Bsi;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using static Brimeto.Ems.Cross.Log;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Interface;
using App.Services.Poco;

namespace App.Droid.Activities
{
    /// <summary>
    /// The screen is locked to portrait, and the listed configuration changes are declared as
    /// handled by the activity. Android therefore does not recreate it for a keyboard, locale,
    /// orientation, size or layout direction change, and the spinner lists and selections held in
    /// fields are kept.
    /// </summary>
    [Activity(Label = "JobActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class JobActivity : AtomBaseActivity
    {
        #region Fields    
        
        private EditText jobName;
        private TableRow broadcastRtcmRow;
        private CheckBox broadcastRtcm;
        private TableRow crsRow;
        private Spinner coordSys;
        private ImageButton coordSysNew;
        private TableRow zoneRow;
        private Spinner zone;
        private TableRow geoidTypeRow;
        private Spinner geoidType;
        private ImageButton uploadGeoid;
        private TableRow shiftGridTypeRow;
        private Spinner shiftGridType;
        private ImageButton uploadShiftGrid;
        private TableRow azimuthTypeRow;
        private Spinner azimuthType;
        private TableRow gridDirectionRow;
        private Spinner gridDirection;
        /// <summary>
        /// ok is shown for New and Modify; InitJob hides it and shows open instead when the job is
        /// only being opened.
        /// </summary>
        private Button ok;
        private Button open;

        /// <summary>
        /// Each adapter wraps the matching *Items list. In this class every change to those lists
        /// goes through a CollectionView helper call that is handed the matching adapter.
        /// </summary>
        private ArrayAdapter<String> coordSysAdapter;
        private ArrayAdapter<String> zoneAdapter;
        private ArrayAdapter<String> geoidTypeAdatper;
        private ArrayAdapter<String> shiftGridTypeAdatper;
        private ArrayAdapter<String> azimuthTypeAdatper;
        private ArrayAdapter<String> gridDirectionAdatper;
        
        /// <summary>
        /// Deserialized from the launching intent in Initialize. Its operationType, poco and
        /// typeActivity steer InitJob, the name checks, the save path and the activity the result
        /// intent targets.
        /// </summary>
        private JobParam jobParam;

        /// <summary>
        /// The job being worked on. It is loaded from jobParam.poco for Open and Modify, built
        /// fresh in AcceptConfirm for New, and is the object that is saved, opened or sent back.
        /// </summary>
        private JobPoco jobPoco;
        /// <summary>
        /// Existing jobs, read once in InitConfig; their names are used to reject a duplicate name
        /// for a new job in both ok_Click and AcceptConfirm.
        /// </summary>
        private List<NamePoco> jobList;

        private List<NamePoco> coors = new List<NamePoco>();
        /// <summary>
        /// Names of the standard systems. SetSelectedCoordSysItem uses membership in this list to
        /// choose between the standard path, which shows the zone row, and the customized path.
        /// </summary>
        private List<string> coorStandardSys;
        /// <summary>
        /// Zone names of the customized system without the broadcast entries, with No datum no
        /// projection kept last. Accept also uses it to reject a clashing name when a standard
        /// system is copied.
        /// </summary>
        private List<string> coorsCustomizedSys;

        /// <summary>
        /// Geoid models from the service. The spinner shows their names from the second entry on,
        /// behind a blank first row, and GetGeoidModel maps a selected name back to a model in this
        /// list.
        /// </summary>
        private List<GeoidModel> geoidSupported;
        private List<ShiftGrid> shiftGridSupported;

        /// <summary>
        /// True while the selected coordinate system is in coorStandardSys. Only
        /// SetSelectedCoordSysItem sets it. When a CoordSysPoco is built it decides whether the
        /// selection is a system name paired with a zone, or a zone name of the customized system.
        /// </summary>
        private bool useStandard;

        /// <summary>
        /// Created in InitFields; it is dismissed in DestroyObjects and in the catch block of
        /// SetSelectedCoordSysItem.
        /// </summary>
        private ProgressDialogView progress;

        /// <summary>
        /// Read from the util service in InitConfig, before the coordinate system lists are built.
        /// </summary>
        private PositionInstrumentType instrumentType;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The coordinate system list starts with one blank entry. InitCoordinateSystem fills the
        /// list only while that blank is the sole entry. The blank stays at index 0 as the
        /// no-selection choice that ok_Click and Accept test for.
        /// </summary>
        private List<string> coordSysItems = new List<string>() { string.Empty };
        /// <summary>
        /// Each selected* field is written only after the matching spinner accepted the new
        /// position, so it holds the string that spinner shows.
        /// </summary>
        private string selectedCoordSysItem;

        /// <summary>
        /// Zone, azimuth and grid direction lists start empty. SetSelectedCoordSysItem fills the
        /// zones, and InitFields fills azimuth and grid direction.
        /// </summary>
        private List<string> zoneItems = new List<string>();
        private string selectedZoneItem;

        /// <summary>
        /// The geoid and shift grid lists also start with a blank row, which stands for the first
        /// supported model.
        /// </summary>
        private List<string> geoidTypeItems = new List<string>() { string.Empty };
        private string selectedGeoidTypeItem;

        private List<string> shiftGridTypeItems = new List<string>() { string.Empty };
        private string selectedShiftGridTypeItem;

        private List<string> azimuthTypeItems = new List<string>();
        private string selectedAzimuthTypeItem;

        private List<string> gridDirectionItems = new List<string>();
        private string selectedGridDirectionItem;

        #endregion Properties

        #region Overrides

        protected override void SetContentView()
        {
            // Inflates the Job layout whose view ids FindViews looks up.
            this.SetContentView(Resource.Layout.Job);
        }

        protected override void Initialize()
        {
            // jobParam is read from the NavToKey extra before base.Initialize is called, so it is
            // already set for anything the base class does during that call.
            jobParam = JsonConvert.DeserializeObject<JobParam>(this.Intent.GetStringExtra(Droid.Utils.ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                // Runs on every resume, so the title shows the job that is active in the service
                // at that moment.
                AtomActionBarMethods.SetTitle(this.ActionBar, this.Resources.GetString(Resource.String.atom_title_job), PlateauService.jobService.ActiveJob ?? null);
            }
        }

        protected override void DestroyEvents()
        {
            // Each view is null-checked because FindViews catches and logs its own exceptions, and
            // a failure there can leave the later views unassigned.
            if (coordSys != null)
            {
                coordSys.ItemSelected -= coordSys_ItemSelected;
                coordSys.LongClick -= coordSys_LongClick;
            }
            if (zone != null)
            {
                zone.ItemSelected -= zone_ItemSelected;
            }
            if (coordSysNew != null)
            {
                coordSysNew.Click -= coordSysNew_Click;
                coordSysNew.LongClick -= coordSysNew_LongClick;
            }
            if (ok != null)
            {
                ok.Click -= ok_Click;
            }
            if (open != null)
            {
                open.Click -= open_Click;
            }
            if (uploadGeoid != null)
            {
                uploadGeoid.Click -= UploadGeoid_Click;
            }
            if (uploadShiftGrid != null)
            {
                uploadShiftGrid.Click -= UploadShiftGrid_Click;
            }
        }

        protected override void DestroyObjects()
        {
            // Releases the coordinate system and zone adapters, and dismisses the progress dialog
            // if InitFields created it.
            coordSysAdapter.DisposeAdapter();
            zoneAdapter.DisposeAdapter();
            if (progress != null)
            {
                progress.Dismiss();
            }
        }

        protected override void FindViews()
        {
            try
            {
                // Job Name: EditText
                jobName = viewList.FindViewById<EditText>(this, Resource.Id.jobName);

                // Broadcast RTCM: TableRow and CheckBox
                broadcastRtcmRow = viewList.FindViewById<TableRow>(this, Resource.Id.broadcastRtcmRow);
                broadcastRtcm = viewList.FindViewById<CheckBox>(this, Resource.Id.broadcastRtcm);

                // Coord System: TableRow and Spinner and Button
                crsRow = viewList.FindViewById<TableRow>(this, Resource.Id.crsRow);
                coordSys = viewList.FindViewById<Spinner>(this, Resource.Id.coordSys);
                // Every spinner follows the same steps: look up the view, build an ArrayAdapter
                // over its backing *Items property, set the drop-down layout and attach the
                // adapter.
                coordSysAdapter = new ArrayAdapter<string>(this, Resource.Layout.simple_spinner_item, CoordSysItems);
                coordSysAdapter.SetDropDownViewResource(Resource.Layout.simple_spinner_dropdown_item);
                coordSys.Adapter = coordSysAdapter;
                coordSysNew = viewList.FindViewById<ImageButton>(this, Resource.Id.coordSysNew);

                // Zone: TableRow and Spinner
                zoneRow = viewList.FindViewById<TableRow>(this, Resource.Id.zoneRow);
                zone = viewList.FindViewById<Spinner>(this, Resource.Id.zone);
                zoneAdapter = new ArrayAdapter<string>(this, Resource.Layout.simple_spinner_item, ZoneItems);
                zoneAdapter.SetDropDownViewResource(Resource.Layout.simple_spinner_dropdown_item);
                zone.Adapter = zoneAdapter;

                // Geoid: TableRow and Spinner and Button
                geoidTypeRow = viewList.FindViewById<TableRow>(this, Resource.Id.geoidTypeRow);
                geoidType = viewList.FindViewById<Spinner>(this, Resource.Id.geoidType);
                geoidTypeAdatper = new ArrayAdapter<string>(this, Resource.Layout.simple_spinner_item, GeoidTypeItems);
                geoidTypeAdatper.SetDropDownViewResource(Resource.Layout.simple_spinner_dropdown_item);
                geoidType.Adapter = geoidTypeAdatper;
                uploadGeoid = viewList.FindViewById<ImageButton>(this, Resource.Id.uploadGeoid);

                // Shift Grid: TableRow and Spinner and Button
                shiftGridTypeRow = viewList.FindViewById<TableRow>(this, Resource.Id.shiftGridTypeRow);
                shiftGridType = viewList.FindViewById<Spinner>(this, Resource.Id.shiftGridType);
                shiftGridTypeAdatper = new ArrayAdapter<string>(this, Resource.Layout.simple_spinner_item, ShiftGridTypeItems);
                shiftGridTypeAdatper.SetDropDownViewResource(Resource.Layout.simple_spinner_dropdown_item);
                shiftGridType.Adapter = shiftGridTypeAdatper;
                uploadShiftGrid = viewList.FindViewById<ImageButton>(this, Resource.Id.uploadShiftGrid);

                // Azimuth type: TableRow and Spinner
                azimuthTypeRow = viewList.FindViewById<TableRow>(this, Resource.Id.azimuthTypeRow);
                azimuthType = viewList.FindViewById<Spinner>(this, Resource.Id.azimuthType);
                azimuthTypeAdatper = new ArrayAdapter<string>(this, Resource.Layout.simple_spinner_item, AzimuthTypeItems);
                azimuthTypeAdatper.SetDropDownViewResource(Resource.Layout.simple_spinner_dropdown_item);
                azimuthType.Adapter = azimuthTypeAdatper;

                // Grid direction: TableRow and Spinner
                gridDirectionRow = viewList.FindViewById<TableRow>(this, Resource.Id.gridDirectionRow);
                gridDirection = viewList.FindViewById<Spinner>(this, Resource.Id.gridDirection);
                // Grid direction is disabled here and not re-enabled anywhere in this class. Its
                // value only follows SelectedAzimuthTypeItem, whose setter picks grid north or
                // grid south to match.
                gridDirection.Enabled = false;
                gridDirectionAdatper = new ArrayAdapter<string>(this, Resource.Layout.simple_spinner_item, GridDirectionItems);
                gridDirectionAdatper.SetDropDownViewResource(Resource.Layout.simple_spinner_dropdown_item);
                gridDirection.Adapter = gridDirectionAdatper;

                // OK or Open: Button
                ok = viewList.FindViewById<Button>(this, Resource.Id.ok);
                open = viewList.FindViewById<Button>(this, Resource.Id.open);

                // Runs once all rows are found. It starts the geoid, shift grid, azimuth and grid
                // direction rows hidden, and a later coordinate system selection shows the ones it
                // needs.
                InitVisibility();
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        protected override void InitFields()
        {
            try
            {
                // Must run after FindViews, because the CollectionView calls below need
                // azimuthTypeAdatper and gridDirectionAdatper to exist.
                coors = new List<NamePoco>();
                coorStandardSys = new List<string>();
                
                progress = new ProgressDialogView(this, Resource.String.atom_title_creating_transformer);

                // Azimuth items are north then south, and grid direction items are grid north then
                // grid south. The azimuth setter compares against these same resource strings when
                // it keeps grid direction in step.
                AzimuthTypeItems.CollectionViewClear(azimuthTypeAdatper);
                AzimuthTypeItems.CollectionViewAdd(azimuthTypeAdatper, this.Resources.GetString(Resource.String.atom_title_north_azimuth));
                AzimuthTypeItems.CollectionViewAdd(azimuthTypeAdatper, this.Resources.GetString(Resource.String.atom_title_south_azimuth));
                GridDirectionItems.CollectionViewClear(gridDirectionAdatper);
                GridDirectionItems.CollectionViewAdd(gridDirectionAdatper, this.Resources.GetString(Resource.String.atom_title_grid_north));
                GridDirectionItems.CollectionViewAdd(gridDirectionAdatper, this.Resources.GetString(Resource.String.atom_title_grid_south));
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        protected override void InitConfig()
        {
            try
            {
                // Job list
                jobList = PlateauService.jobService.List();

                // Instrument type should be known in advance
                instrumentType = PlateauService.utilService.GetInstrumentType();
                // The three lists are built before InitJob, because InitJob loads stored settings
                // whose setters look the names up in CoordSysItems, geoidSupported and
                // shiftGridSupported.
                InitCoordinateSystem();
                InitGeoid();
                InitShiftGrid();

                // Actions when a new job is added or open or modify an exsit one.
                InitJob();
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Gets the standard and customized system names and makes sure No datum no projection
        /// exists and sits last among the customized names. It then fills the spinner once, in this
        /// order: blank, the display name for Grid scale 1.0, the customized names in display form,
        /// then the standard names.
        /// </summary>
        private void InitCoordinateSystem()
        {
            // Standard CoordSys
            coorStandardSys = PlateauService.coordSysService.ListCoordSys(false);
            
            // Customized CoordSys
            coorsCustomizedSys = PlateauService.coordSysService.GetZoneNamesOfSystem(PlateauService.coordSysService.CustomizedSystem).ToList();
            // Customized zones whose name contains Broadcast RTCM_ are left out of the spinner and
            // of the name-clash list.
            coorsCustomizedSys = coorsCustomizedSys.Where(x => !x.Contains("Broadcast RTCM_")).ToList();
            // A missing No datum no projection is created. If that fails a toast is shown and the
            // name is not listed; otherwise it is appended. When it already exists, the Remove and
            // Add pair moves it to the end, for example [A, No datum no projection, B] becomes [A,
            // B, No datum no projection].
            if (coorsCustomizedSys.Contains("No datum no projection") == false)
            {
                if (CreateNoDatumNoProjection() == null)
                {
                    BasePopupMethods.ToastShow(this, Resource.String.atom_title_failed_no_datum, ToastLength.Short);
                }
                else
                {
                    coorsCustomizedSys.Add("No datum no projection");
                }
            }
            else
            {
                coorsCustomizedSys.Remove("No datum no projection");
                coorsCustomizedSys.Add("No datum no projection");
            }

            // Filling only while the list is still the single blank entry keeps a repeated
            // InitConfig from adding every item twice.
            if (CoordSysItems.Count == 1 && CoordSysItems[0] == string.Empty)
            {
                CoordSysItems.CollectionViewAdd(coordSysAdapter, AtomTypeParseMethods.GetCoordSysShowName(Resources, "Grid scale 1.0"));

                CoordSysItems.CollectionViewAddRange(coordSysAdapter, coorsCustomizedSys.Select(x => AtomTypeParseMethods.GetCoordSysShowName(Resources, x)).ToList());
                CoordSysItems.CollectionViewAddRange(coordSysAdapter, coorStandardSys);
            }
        }

        /// <summary>
        /// Rebuilds the geoid spinner as a blank row followed by every supported geoid name except
        /// the first. For supported [N, G1, G2] the items become [blank, G1, G2], so the blank row
        /// stands for entry N. UploadGeoid_Click calls this again after new files are loaded.
        /// </summary>
        private void InitGeoid()
        {
            GeoidTypeItems.CollectionViewClear(geoidTypeAdatper);
            GeoidTypeItems.CollectionViewAdd(geoidTypeAdatper, string.Empty);

            // Initialize supported geoids and store their short name.
            geoidSupported = PlateauService.coordSysService.SupportedGeoids.ToList();
            var geoidTypeTemp = geoidSupported.Select(x => x.Name).ToList();
            if (geoidTypeTemp.Count > 0)
            {
                geoidTypeTemp.RemoveAt(0);
            }

            if (GeoidTypeItems.Count == 1)
            {
                GeoidTypeItems.CollectionViewAddRange(geoidTypeAdatper, geoidTypeTemp);
            }
        }

        /// <summary>
        /// Builds the shift grid spinner in the same way as InitGeoid: a blank row for entry 0,
        /// then the names of entries 1 onward. UploadShiftGrid_Click calls it again after new files
        /// are loaded.
        /// </summary>
        private void InitShiftGrid()
        {
            ShiftGridTypeItems.CollectionViewClear(shiftGridTypeAdatper);
            ShiftGridTypeItems.CollectionViewAdd(shiftGridTypeAdatper, string.Empty);

            // Initialize supported datum grid and store their names.
            shiftGridSupported = PlateauService.coordSysService.SupportedShiftGrids.ToList();
            var shiftGridTypeTemp = shiftGridSupported.Select(x => x.Name).ToList();
            if (shiftGridTypeTemp.Count > 0)
            {
                shiftGridTypeTemp.RemoveAt(0);
            }

            if (ShiftGridTypeItems.Count == 1)
            {
                ShiftGridTypeItems.CollectionViewAddRange(shiftGridTypeAdatper, shiftGridTypeTemp);
            }
        }

        /// <summary>
        /// ClearAllJobSetting runs first, so every mode starts with an unchecked broadcast box and
        /// a blank system and zone. Open and Modify load the stored job and lock the name, and Open
        /// also locks every setting and swaps OK for Open. New copies the settings of the last
        /// opened job, if there is one, but not its name.
        /// </summary>
        private void InitJob()
        {
            ClearAllJobSetting();
            if (jobParam.operationType == JobOperationType.Open || jobParam.operationType == JobOperationType.Modify)
            {
                // Load job
                jobPoco = PlateauService.jobService.GetJobInfo(jobParam.poco);
                LoadJobSetting(jobPoco);
                jobName.SetViewEditable(false);
                if (jobParam.operationType == JobOperationType.Open)
                {
                    broadcastRtcm.SetViewEditable(false);
                    crsRow.SetViewGroupEditable(false);
                    zoneRow.SetViewGroupEditable(false);
                    geoidTypeRow.SetViewGroupEditable(false);
                    shiftGridTypeRow.SetViewGroupEditable(false);
                    azimuthType.SetViewEditable(false);
                    gridDirection.SetViewEditable(false);
                    ok.Visibility = ViewStates.Gone;
                    open.Visibility = ViewStates.Visible;
                }
            }
            else if (jobParam.operationType == JobOperationType.New)
            {
                // Load job_settings
                var tempJobNamePoco = PlateauService.jobService.GetJobLastOpened();
                if (!tempJobNamePoco.IsNullNamePoco())
                {
                    var tempJobPoco = PlateauService.jobService.GetJobInfo(tempJobNamePoco);    // Idea ways is to get last opened job.   
                    LoadJobSetting(tempJobPoco, false);
                }
            }
        }

        /// <summary>
        /// The broadcast RTCM row is hidden only for the FccV2ip instrument type. The four
        /// dependent rows are always hidden at start.
        /// </summary>
        private void InitVisibility()
        {
            if (PlateauService.utilService.GetInstrumentType() == PositionInstrumentType.FccV2ip)
            {
                broadcastRtcmRow.Visibility = ViewStates.Gone;
            }
            geoidTypeRow.Visibility = ViewStates.Gone;
            shiftGridTypeRow.Visibility = ViewStates.Gone;
            azimuthTypeRow.Visibility = ViewStates.Gone;
            gridDirectionRow.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Returns the customized system named No datum no projection. When it is absent it is
        /// created with the WGS84 datum, the first supported geoid and shift grid, and a Grid
        /// projection with default parameter values. For a New job any existing entry is deleted
        /// before the lookup. Any exception is logged and gives null, which InitCoordinateSystem
        /// reports with a toast.
        /// </summary>
        private ICrs CreateNoDatumNoProjection()
        {
            try
            {
                // If the Job was new, we should remove old 'No datum no prejection' first. 
                if (jobParam.operationType == JobOperationType.New)
                {
                    PlateauService.coordSysService.DeleteCoordSysByName("No datum no projection");
                }

                // Create
                var ret = PlateauService.coordSysService.GetCoordSys(
                      PlateauService.coordSysService.CustomizedSystem,
                      "No datum no projection");
                if (ret == null)
                {
                    var defaultParamDescsTemp = PlateauService.coordSysService.GetParamDescsByType(ProjectionTypes.Grid);
                    var defaultParamValuesTemp = PlateauService.coordSysService.GetDefaultParamValue(defaultParamDescsTemp);
                    ret = PlateauService.coordSysService.CreateCoordSys(
                        "No datum no projection",
                        PlateauService.coordSysService.Wgs84Datum,
                        PlateauService.coordSysService.SupportedGeoids[0],       /* CrsTypeConst.none*/
                        PlateauService.coordSysService.SupportedShiftGrids[0],   /* CrsTypeConst.none*/
                        new Projection(ProjectionTypes.Grid, defaultParamDescsTemp, defaultParamValuesTemp),
                        HorizontalAdjustment.None,
                        VerticalAdjustment.None);
                }
                return ret;
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Only when single mode and no grid scale 1.0, the method can be used.
        /// </summary>
        private bool UpdateNoDatumNoProjection(GeoidModel geoid, bool isSouthAzimuth)
        {
            // If the system is not found, the method returns false and changes nothing.
            var ret = PlateauService.coordSysService.GetCoordSys(
                   PlateauService.coordSysService.CustomizedSystem,
                   "No datum no projection");
            if (ret == null)
            {
                return false;
            }
            // The projection is rebuilt from default parameter values, so earlier changes to other
            // parameters are replaced; only indices 5, 6 and 7 follow the azimuth choice. With
            // isSouthAzimuth true they become true, false, false; with false they become false,
            // true, true. SetSelectedCoordSysItem later reads index 5 back to preselect the
            // azimuth.
            var defaultParamDescsTemp = PlateauService.coordSysService.GetParamDescsByType(ProjectionTypes.Grid);
            var defaultParamValuesTemp = PlateauService.coordSysService.GetDefaultParamValue(defaultParamDescsTemp);
            // Involves modify coord azimuth bit.
            defaultParamValuesTemp[5] = isSouthAzimuth;
            defaultParamValuesTemp[6] = !isSouthAzimuth;
            defaultParamValuesTemp[7] = !isSouthAzimuth;
            // The geoid comes from the caller, while the shift grid is reset to the first
            // supported entry.
            ret = PlateauService.coordSysService.UpdateCoordSys(
                "No datum no projection",
                PlateauService.coordSysService.Wgs84Datum,
                geoid,
                PlateauService.coordSysService.SupportedShiftGrids[0],
                new Projection(ProjectionTypes.Grid, defaultParamDescsTemp, defaultParamValuesTemp),
                HorizontalAdjustment.None,
                VerticalAdjustment.None);

            // After a successful update, every stored job whose system is this customized zone is
            // pointed to the updated Id, gets its data set SRID refreshed, and is saved. This
            // reads the info of every job, so the cost grows with the number of jobs. The local
            // jobList hides the field with the same name.
            if (ret != null)
            {
                // Job list
                var jobList = PlateauService.jobService.List();
                foreach (var item in jobList)
                {
                    var jobInfo = PlateauService.jobService.GetJobInfo(item);
                    if (jobInfo != null && jobInfo.CoordSys != null)
                    {
                        if (jobInfo.CoordSys.SystemName == PlateauService.coordSysService.CustomizedSystem && (jobInfo.CoordSys.ZoneName == "No datum no projection"))
                        {
                            jobInfo.CoordSys.Id = ret.Id;
                            jobInfo.UpdateDataSetSrid();
                            PlateauService.jobService.Save(jobInfo);
                        }
                    }
                }
            }

            return (ret != null);
        }

        #endregion Overrides

        #region Events Binding

        /// <summary>
        /// Subscribes every handler. It must run after FindViews, since it uses the views without
        /// null checks; if an exception occurs, the remaining subscriptions are skipped after it is
        /// logged.
        /// </summary>
        protected override void InitViews()
        {
            try
            {
                // Broadcast RTCM: OnClick, OnLongClick
                broadcastRtcmRow.Click += BroadcastRtcmRow_Click;

                // Coord System: OnitemSelected, OnClick, OnLongClick 
                coordSys.ItemSelected += coordSys_ItemSelected;
                coordSys.LongClick += coordSys_LongClick;
                zone.ItemSelected += zone_ItemSelected;
                coordSysNew.Click += coordSysNew_Click;
                coordSysNew.LongClick += coordSysNew_LongClick;

                // Geoid type
                geoidType.ItemSelected += geoidType_ItemSelected;
                uploadGeoid.Click += UploadGeoid_Click;

                // Grid type
                shiftGridType.ItemSelected += ShiftGridType_ItemSelected;

                // Grid direction
                azimuthType.ItemSelected += AzimuthType_ItemSelected;
                uploadShiftGrid.Click += UploadShiftGrid_Click;
                gridDirection.ItemSelected += GridDirection_ItemSelected;

                // OK or Open
                ok.Click += ok_Click;
                open.Click += open_Click;
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void BroadcastRtcmRow_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A click anywhere on the row toggles the check box, not just a click on the box
                // itself.
                broadcastRtcm.Checked = !broadcastRtcm.Checked;
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void coordSys_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The handler acts only when the spinner's Tag differs from the chosen position or
                // Tag is null. The property setter then runs the whole SetSelectedCoordSysItem
                // path, which refills zones and shows or hides the dependent rows.
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedCoordSysItem = CoordSysItems[e.Position];
                }
            }
            catch (System.Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void coordSys_LongClick(object sender, View.LongClickEventArgs e)
        {
            try
            {
                // Opens CoordSysActivity in Edit mode for the current selection without waiting
                // for a result. A standard system is passed as system name plus real zone name,
                // and a customized one as the customized system plus the real name behind the
                // display text. No datum no projection cannot be edited, so for it the handler
                // returns before navigating.
                var param = new CoordSysParam()
                {
                    type = OperationType.Edit,
                };
                if (useStandard)
                {
                    param.coordSysPoco = new CoordSysPoco(SelectedCoordSysItem, AtomTypeParseMethods.GetZoneRealName(this.Resources, SelectedZoneItem), PlateauService.coordSysService, false);
                }
                else
                {
                    if (AtomTypeParseMethods.GetCoordSysRealName(this.Resources, SelectedCoordSysItem) == "No datum no projection")
                    {
                        return;
                    }
                    param.coordSysPoco = new CoordSysPoco(PlateauService.coordSysService.CustomizedSystem, AtomTypeParseMethods.GetCoordSysRealName(this.Resources, SelectedCoordSysItem), PlateauService.coordSysService, false);
                }
                param.typeActivity = this.GetType();

                var intent = new Intent(this, typeof(CoordSysActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                intent.PutExtra(Droid.Utils.ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void zone_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Uses the same Tag guard as the coordinate system spinner; the zone setter moves
                // the spinner and stores the name only when the selection is accepted.
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedZoneItem = ZoneItems[e.Position];
                }
            }
            catch (System.Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void coordSysNew_Click(object sender, System.EventArgs e)
        {
            try
            {
                // With no selection a blank New form opens. Otherwise the current system seeds a
                // NewFromExist form, built the same way as in coordSys_LongClick. No datum no
                // projection is never used as a seed.
                if (string.IsNullOrWhiteSpace(SelectedCoordSysItem))
                {
                    StartCreateCoordSys();
                }
                else
                {
                    CoordSysPoco coordSysPoco;
                    if (useStandard)
                    {
                        coordSysPoco = new CoordSysPoco(SelectedCoordSysItem, AtomTypeParseMethods.GetZoneRealName(this.Resources, SelectedZoneItem), PlateauService.coordSysService, false);
                    }
                    else
                    {
                        if (AtomTypeParseMethods.GetCoordSysRealName(this.Resources, SelectedCoordSysItem) == "No datum no projection")
                        {
                            return;
                        }
                        coordSysPoco = new CoordSysPoco(PlateauService.coordSysService.CustomizedSystem, AtomTypeParseMethods.GetCoordSysRealName(this.Resources, SelectedCoordSysItem), PlateauService.coordSysService, false);
                    }
                    StartCreateCoordSys(coordSysPoco);
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// For multi usage, we extract the common method.
        /// </summary>
        private void StartCreateCoordSys(CoordSysPoco coordSysPoco = null)
        {
            try
            {
                // The result comes back through OnActivityResult under
                // AtomRequestCode.job_coordinate_system, where the returned system is added with
                // NewCoordSys and selected. A null argument changes the type from NewFromExist to
                // New.
                var intent = new Intent(this, typeof(CoordSysActivity));
                var param = new CoordSysParam()
                {
                    type = OperationType.NewFromExist,
                    coordSysPoco = coordSysPoco,
                    typeActivity = this.GetType(),
                };
                if (coordSysPoco == null)
                {
                    param.type = OperationType.New;
                }

                // With ClearTop and SingleTop, an instance of CoordSysActivity already in the task
                // is brought forward with the activities above it removed, rather than a second
                // one being stacked.
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                intent.PutExtra(Droid.Utils.ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                StartActivityForResult(intent, AtomRequestCode.job_coordinate_system);
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void coordSysNew_LongClick(object sender, View.LongClickEventArgs e)
        {
            // A long click always opens a blank New form, whatever is selected.
            StartCreateCoordSys();
        }

        private void geoidType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The choice goes through SelectedGeoidTypeItem, which may download a predefined geoid
            // file before the selection takes effect.
            if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
            {
                SelectedGeoidTypeItem = GeoidTypeItems[e.Position];
            }
        }

        private void UploadGeoid_Click(object sender, System.EventArgs e)
        {
            // LoadGeoFiles hands a name to the callback. InitGeoid rebuilds the spinner list
            // first, so that name is already in GeoidTypeItems when the setter looks up its index.
            AtomMiscMethods.LoadGeoFiles(this, x =>
            {
                InitGeoid();
                SelectedGeoidTypeItem = x;
            });
        }

        private void ShiftGridType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
            {
                SelectedShiftGridTypeItem = ShiftGridTypeItems[e.Position];
            }
        }

        private void AzimuthType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
            {
                SelectedAzimuthTypeItem = AzimuthTypeItems[e.Position];
            }
        }

        private void UploadShiftGrid_Click(object sender, System.EventArgs e)
        {
            // Works like UploadGeoid_Click: the shift grid list is rebuilt before the returned
            // name is selected, so the setter can find it.
            AtomMiscMethods.LoadGeoFiles(this, x =>
            {
                InitShiftGrid();
                SelectedShiftGridTypeItem = x;
            });
        }

        private void GridDirection_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
            {
                SelectedGridDirectionItem = GridDirectionItems[e.Position];
            }
        }

        #endregion Events Binding

        #region Overload Methods

        private void ClearAllJobSetting()
        {
            try
            {
                // Only the broadcast box, system and zone are reset. Setting the system to blank
                // goes through SetSelectedCoordSysItem like any other selection.
                broadcastRtcm.Checked = false;
                SelectedCoordSysItem = string.Empty;
                SelectedZoneItem = string.Empty;
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        private void LoadJobSetting(JobPoco poco, bool includeJobName = true)
        {
            try
            {
                // Nothing is loaded unless the stored job's status reports success. A job with no
                // coordinate system gets only its name filled in.
                if (poco.Status.IsSuccess())
                {
                    if (includeJobName)
                    {
                        jobName.Text = poco.Name;
                    }
                    if (poco.CoordSys == null)
                    {
                        return;
                    }
                    broadcastRtcm.Checked = poco.CoordSys.IsBroadcastRtcm;
                    // A broadcast RTCM job is shown with its broadcast system and zone names.
                    // Otherwise the regular system and zone are used when the system exists or is
                    // No datum no projection or Grid scale. In every other case the selection is
                    // left blank for the user to choose.
                    if (poco.CoordSys.IsBroadcastRtcm)
                    {
                        // A customized system is listed under its zone's display name, so only the
                        // system spinner is set. A standard system is set together with the zone
                        // display name, which SetSelectedCoordSysItem applies after refilling the
                        // zone list.
                        if (poco.CoordSys.SystemNameBroadcastRtcm == PlateauService.coordSysService.CustomizedSystem)
                        {
                            SelectedCoordSysItem = AtomTypeParseMethods.GetCoordSysShowName(this.Resources, poco.CoordSys.ZoneNameBroadcastRtcm);    // Configured in JobActivity
                        }
                        else
                        {
                            SetSelectedCoordSysItem(poco.CoordSys.SystemNameBroadcastRtcm, AtomTypeParseMethods.GetZoneShowName(this.Resources, poco.CoordSys.ZoneNameBroadcastRtcm)); // Configured to Run
                        }
                    }
                    else if (poco.CoordSys.IsCoordSysExist() || poco.CoordSys.IsNoDatumNoProjection() || poco.CoordSys.IsGridScale())
                    {
                        if (poco.CoordSys.SystemName == PlateauService.coordSysService.CustomizedSystem)
                        {
                            SelectedCoordSysItem = AtomTypeParseMethods.GetCoordSysShowName(this.Resources, poco.CoordSys.ZoneName);          // Configured in JobActivity
                        }
                        else
                        {
                            SetSelectedCoordSysItem(poco.CoordSys.SystemName, AtomTypeParseMethods.GetZoneShowName(this.Resources, poco.CoordSys.ZoneName));        // Configured to Run
                        }
                    }
                    else
                    {
                        SelectedCoordSysItem = string.Empty;        // Set as space value, user need to select one.            
                    }
                    // Geoid and shift grid are set after the system, because
                    // SetSelectedCoordSysItem overwrites both selections on a standard system;
                    // applying the stored broadcast values last keeps them.
                    if (poco.CoordSys.IsBroadcastRtcm)
                    {
                        SelectedGeoidTypeItem = poco.BroadcastRtcmInfo.Geoid.Name;
                        SelectedShiftGridTypeItem = poco.BroadcastRtcmInfo.ShiftGrid.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        #endregion Overload Methods

        #region ButtonHandler

        private void ok_Click(object sender, EventArgs e)
        {
            // The trial limit and the name checks apply only to New, since Modify and Open keep
            // the stored name locked.
            if (jobParam.operationType == JobOperationType.New)
            {
                //Trial Mode check number of Jobs and if current number > reserved number , enable popup and warning user

                if (AtomTrialMethods.IsJobNumberExceed(this))
                {
                    return;
                }

                // Job Name
                if (string.IsNullOrWhiteSpace(jobName.Text))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.atom_title_null_job_name);
                    return;
                }

                if (jobList != null)
                {
                    if (BaseValidateMethods.IsInputExist(this, jobName.Text, jobList.Select(x => x.Name).ToList()))
                    {
                        return;
                    }
                }
            }
            var coordSysName = AtomTypeParseMethods.GetCoordSysRealName(this.Resources, SelectedCoordSysItem);
            // Broadcast RTCM needs a real system. A blank selection, Grid scale or No datum no
            // projection is refused with an alert before Accept runs.
            if (broadcastRtcm.Checked)
            {
                // Null
                if (string.IsNullOrWhiteSpace(SelectedCoordSysItem) || PlateauService.coordSysService.CustomizedSystem.IsGridScale(coordSysName) || PlateauService.coordSysService.CustomizedSystem.IsNoDatumNoProjection(coordSysName))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.atom_title_error_broadcast_rtcm);
                    return;
                }
            }
            Accept();
        }

        private void open_Click(object sender, EventArgs e)
        {
            try
            {
                // Geo files are checked only for a job whose system has a nonzero Id that the
                // service says cannot transform. A lost customized file stops the open and names
                // the first lost file. Files to download are fetched, and the job then opens
                // inside the callback if the transformer is rebuilt. In every other case the job
                // opens directly.
                if (jobPoco != null)
                {
                    if (jobPoco.CoordSys != null)
                    {
                        var crsId = jobPoco.CoordSys.GetId(PlateauService.coordSysService);
                        if (crsId != 0 && !PlateauService.coordSysService.CheckCrsCanTransform(crsId))
                        {
                            var lostList = PlateauService.coordSysService.CustomizedGeoFileLostList(crsId);
                            if (lostList.Count > 0)
                            {
                                // The template's ConstValue.StringReplaceX placeholder is replaced
                                // with the first entry of the lost list only.
                                BasePopupMethods.AlertOK(this, GetString(Resource.String.atom_title_geofile_lost_can_not_ba_used).Replace(ConstValue.StringReplaceX, lostList[0]));
                                return;
                            }

                            var downloadList = PlateauService.coordSysService.GeoFileDowloadListByCrs(crsId);
                            if (downloadList.Count > 0)
                            {
                                AtomMiscMethods.DownloadGeoFiles(this, downloadList,
                                    () =>
                                    {
                                        if (PlateauService.coordSysService.GetCrsInfoById(crsId).RecreateTransformer())
                                        {
                                            OpenJob(jobPoco);
                                        }
                                    });
                                return;
                            }
                        }
                    }

                    OpenJob(jobPoco);
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the job in the service, applies the spatial reference from the jobPoco field, and
        /// returns poco as JSON under NavBackKey with Result.Ok to jobParam.typeActivity. A null
        /// poco closes the screen without result data.
        /// </summary>
        private void OpenJob(NamePoco poco)
        {
            if (poco != null)
            {
                PlateauService.jobService.Open(poco);
                AtomMiscMethods.SetSpatialReferenceWhenLoadJob(jobPoco);

                Intent data = new Intent(this, jobParam.typeActivity);
                data.PutExtra(Droid.Utils.ConstValue.NavBackKey, JsonConvert.SerializeObject(poco));
                this.SetResult(Result.Ok, data);
            }
            Close();
        }

        #endregion ButtonHandler

        #region Properties

        public List<string> CoordSysItems
        {
            get
            {
                return coordSysItems;
            }
            set
            {
                coordSysItems = value;
            }
        }

        /// <summary>
        /// Assigning calls SetSelectedCoordSysItem with no zone name, so a standard system ends up
        /// on its first zone.
        /// </summary>
        public string SelectedCoordSysItem
        {
            get
            {
                return selectedCoordSysItem;
            }
            set
            {
                SetSelectedCoordSysItem(value);
            }
        }

        /// <summary>
        /// Operaiton for SelectedCoordSysItem
        /// </summary>
        private void SetSelectedCoordSysItem(string value, string zoneShowName = "")
        {
            try
            {
                // Everything below runs only when SetSpinnerSelection reports success for the
                // index that GetConstIndex gives for value. Otherwise the stored name and the rows
                // stay as they were.
                if (coordSys.SetSpinnerSelection(CoordSysItems.GetConstIndex(value)))
                {
                    selectedCoordSysItem = value;

                    // Update the zone and update geoid and shift grid and azimuth type.
                    if (coorStandardSys.Contains(selectedCoordSysItem))
                    {
                        // Standard path: shows zone, geoid and shift grid, hides azimuth and grid
                        // direction, and refills the zones in display form, selecting the first
                        // one or zoneShowName when given. Geoid and shift grid reset to the first
                        // item and then switch to the system's own model when it is not none. The
                        // switch is skipped only when the loaded job is broadcast RTCM with none
                        // stored for that model.
                        useStandard = true;
                        // Keep the coordinate system visable
                        zoneRow.Visibility = ViewStates.Visible;
                        geoidTypeRow.Visibility = ViewStates.Visible;
                        shiftGridTypeRow.Visibility = ViewStates.Visible;

                        // Avoid NPE
                        ZoneItems.CollectionViewClear(zoneAdapter);

                        ZoneItems.CollectionViewAddRange(zoneAdapter, PlateauService.coordSysService.GetZoneNamesOfSystem(selectedCoordSysItem).Select(x => AtomTypeParseMethods.GetZoneShowName(this.Resources, x)).ToList());
                        if (ZoneItems.Count > 0)
                        {
                            SelectedZoneItem = ZoneItems[0];
                        }

                        // Set default zone name is given
                        if (!string.IsNullOrWhiteSpace(zoneShowName))
                        {
                            SelectedZoneItem = zoneShowName;
                        }

                        geoidTypeRow.Visibility = ViewStates.Visible;
                        shiftGridTypeRow.Visibility = ViewStates.Visible;
                        azimuthTypeRow.Visibility = ViewStates.Gone;
                        gridDirectionRow.Visibility = ViewStates.Gone;

                        // SupportedGeoids and SupportedShiftGrids
                        var crsTemp = PlateauService.coordSysService.GetCoordSys(selectedCoordSysItem, AtomTypeParseMethods.GetZoneRealName(this.Resources, ZoneItems[0]));
                        if (crsTemp.Geoid != null && crsTemp.Geoid.Name != CrsTypeConst.none)
                        {
                            // A model the system uses that is not yet in geoidSupported, matched
                            // by file name, is inserted at index 1. Entry 0 stays the fallback
                            // that GetGeoidModel returns, and the setter can find the new model by
                            // name.
                            if (!geoidSupported.Exists(x => x.Filename.Equals(crsTemp.Geoid.Filename)))
                            {
                                geoidSupported.Insert(1, crsTemp.Geoid);
                            }
                        }
                        if (GeoidTypeItems.Count > 0)
                        {
                            SelectedGeoidTypeItem = GeoidTypeItems[0];
                        }
                        if (crsTemp.Geoid != null && crsTemp.Geoid.Name != CrsTypeConst.none)
                        {
                            if (jobPoco == null || jobPoco.CoordSys == null || !jobPoco.CoordSys.IsBroadcastRtcm || jobPoco.BroadcastRtcmInfo == null || (jobPoco.BroadcastRtcmInfo.Geoid.Name != CrsTypeConst.none))
                            {
                                SelectedGeoidTypeItem = crsTemp.Geoid.Name;
                            }
                        }

                        // Shift Grid
                        if (crsTemp.ShiftGrid != null && crsTemp.ShiftGrid.Name != CrsTypeConst.none)
                        {
                            if (!shiftGridSupported.Exists(x => x.Filename.Equals(crsTemp.ShiftGrid.Filename)))
                            {
                                shiftGridSupported.Insert(1, crsTemp.ShiftGrid);
                            }
                        }
                        if (ShiftGridTypeItems.Count > 0)
                        {
                            SelectedShiftGridTypeItem = ShiftGridTypeItems[0];
                        }
                        if (crsTemp.ShiftGrid != null && crsTemp.ShiftGrid.Name != CrsTypeConst.none)
                        {
                            if (jobPoco == null || jobPoco.CoordSys == null || !jobPoco.CoordSys.IsBroadcastRtcm || jobPoco.BroadcastRtcmInfo == null || (jobPoco.BroadcastRtcmInfo.ShiftGrid.Name != CrsTypeConst.none))
                            {
                                SelectedShiftGridTypeItem = crsTemp.ShiftGrid.Name;
                            }
                        }
                    }
                    else
                    {
                        // Customized path: the zone row is hidden and emptied. No datum no
                        // projection shows geoid, azimuth and grid direction, Grid scale shows
                        // only azimuth and grid direction, and any other customized system hides
                        // all four rows.
                        useStandard = false;
                        // Hide the zone
                        zoneRow.Visibility = ViewStates.Gone;
                        ZoneItems.CollectionViewClear(zoneAdapter);
                        SelectedZoneItem = string.Empty;

                        if (PlateauService.coordSysService.CustomizedSystem.IsNoDatumNoProjection(AtomTypeParseMethods.GetCoordSysRealName(this.Resources, selectedCoordSysItem)))
                        {
                            geoidTypeRow.Visibility = ViewStates.Visible;
                            shiftGridTypeRow.Visibility = ViewStates.Gone;
                            azimuthTypeRow.Visibility = ViewStates.Visible;
                            gridDirectionRow.Visibility = ViewStates.Visible;

                            // Add ctl(m) support
                            var crsTemp = PlateauService.coordSysService.GetCoordSys(PlateauService.coordSysService.CustomizedSystem, "No datum no projection");
                            // Index 5 holds the south flag written by UpdateNoDatumNoProjection.
                            // True selects south azimuth and false selects north, and the azimuth
                            // setter then moves grid direction to match.
                            var editorTemp = (bool)(crsTemp.Projection.ParamValues[5]);
                            SelectedAzimuthTypeItem = (editorTemp) ? this.Resources.GetString(Resource.String.atom_title_south_azimuth) : this.Resources.GetString(Resource.String.atom_title_north_azimuth);

                            // SupportedGeoids
                            if (crsTemp.Geoid != null && crsTemp.Geoid.Name != CrsTypeConst.none)
                            {
                                if (!geoidSupported.Exists(x => x.Filename.Equals(crsTemp.Geoid.Filename)))
                                {
                                    geoidSupported.Insert(1, crsTemp.Geoid);
                                }
                            }
                            if (GeoidTypeItems.Count > 0)
                            {
                                SelectedGeoidTypeItem = GeoidTypeItems[0];
                            }
                            if (crsTemp.Geoid != null && (crsTemp.Geoid.Name != CrsTypeConst.none))
                            {
                                SelectedGeoidTypeItem = crsTemp.Geoid.Name;
                            }

                        }
                        else if (PlateauService.coordSysService.CustomizedSystem.IsGridScale(AtomTypeParseMethods.GetCoordSysRealName(this.Resources, selectedCoordSysItem)))
                        {
                            geoidTypeRow.Visibility = ViewStates.Gone;
                            shiftGridTypeRow.Visibility = ViewStates.Gone;
                            azimuthTypeRow.Visibility = ViewStates.Visible;
                            gridDirectionRow.Visibility = ViewStates.Visible;
                            // For Grid scale the azimuth is kept on the job, not on a system. A
                            // new job copies it from the last opened job, or uses north when there
                            // is none; Open and Modify read it from jobPoco.
                            if (jobParam.operationType == JobOperationType.New)
                            {
                                // Defaut: north azimuth 
                                var tempJobNamePoco = PlateauService.jobService.GetJobLastOpened();
                                if (tempJobNamePoco.IsNullNamePoco())
                                {
                                    SelectedAzimuthTypeItem = this.Resources.GetString(Resource.String.atom_title_north_azimuth);
                                }
                                else
                                {
                                    var tempJobPoco = PlateauService.jobService.GetJobInfo(tempJobNamePoco);
                                    SelectedAzimuthTypeItem = (tempJobPoco.IsSouthAzimuth) ? this.Resources.GetString(Resource.String.atom_title_south_azimuth) : this.Resources.GetString(Resource.String.atom_title_north_azimuth);
                                }
                            }
                            else
                            {
                                SelectedAzimuthTypeItem = (jobPoco.IsSouthAzimuth) ? this.Resources.GetString(Resource.String.atom_title_south_azimuth) : this.Resources.GetString(Resource.String.atom_title_north_azimuth);
                            }
                        }
                        else
                        {
                            geoidTypeRow.Visibility = ViewStates.Gone;
                            shiftGridTypeRow.Visibility = ViewStates.Gone;
                            azimuthTypeRow.Visibility = ViewStates.Gone;
                            gridDirectionRow.Visibility = ViewStates.Gone;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the progress dialog is dismissed if it was created, and the
                // exception is logged.
                if (progress != null)
                {
                    progress.Dismiss();
                }
                Logger(this).Error(ex.ToString());
            }
        }

        public List<string> ZoneItems
        {
            get
            {
                return zoneItems;
            }
            set
            {
                zoneItems = value;
            }
        }

        public string SelectedZoneItem
        {
            get
            {
                return selectedZoneItem;
            }
            set
            {
                // The stored zone name changes only when the spinner accepts the index
                // GetConstIndex finds for value.
                if (zone.SetSpinnerSelection(ZoneItems.GetConstIndex(value)))
                {
                    selectedZoneItem = value;
                }
            }
        }

        public List<string> GeoidTypeItems
        {
            get
            {
                return geoidTypeItems;
            }
            set
            {
                geoidTypeItems = value;
            }
        }

        public string SelectedGeoidTypeItem
        {
            get
            {
                return selectedGeoidTypeItem;
            }
            set
            {
                // Looks up the model by name; a blank value has no model. For a predefined model
                // whose file is absent, the file is downloaded first: the first callback moves the
                // spinner and stores the name, and the second puts the spinner back on the
                // previously stored item. In every other case the selection applies at once. For
                // example, choosing G with its file missing leaves selectedGeoidTypeItem on the
                // old name until the download callback runs.
                GeoidModel f = null;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    f = geoidSupported.Find(x => x.Name.Equals(value));
                }
                if (f != null && !PlateauService.coordSysService.GeofileExists(f.Filename) && f.IsPredefined)
                {
                    AtomMiscMethods.DownloadGeoFiles(this, new List<string> { f.Filename },
                        () =>
                        {
                            if (geoidType.SetSpinnerSelection(GeoidTypeItems.GetConstIndex(value)))
                            {
                                selectedGeoidTypeItem = value;
                            }
                        },
                        () =>
                        {
                            geoidType.SetSpinnerSelection(GeoidTypeItems.GetConstIndex(selectedGeoidTypeItem));
                        });
                }
                else
                {
                    if (geoidType.SetSpinnerSelection(GeoidTypeItems.GetConstIndex(value)))
                    {
                        selectedGeoidTypeItem = value;
                    }
                }
            }
        }

        public List<string> ShiftGridTypeItems
        {
            get
            {
                return shiftGridTypeItems;
            }
            set
            {
                shiftGridTypeItems = value;
            }
        }

        public string SelectedShiftGridTypeItem
        {
            get
            {
                return selectedShiftGridTypeItem;
            }
            set
            {
                // Follows the same rule as the geoid setter: a predefined grid whose file is
                // missing is downloaded before the selection is stored, and the spinner goes back
                // to the stored item through the second callback.
                ShiftGrid f = null;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    f = shiftGridSupported.Find(x => x.Name.Equals(value));
                }
                if (f != null && !PlateauService.coordSysService.GeofileExists(f.Filename) && f.IsPredefined)
                {
                    AtomMiscMethods.DownloadGeoFiles(this, new List<string> { f.Filename },
                        () =>
                        {
                            if (shiftGridType.SetSpinnerSelection(ShiftGridTypeItems.GetConstIndex(value)))
                            {
                                selectedShiftGridTypeItem = value;
                            }
                        },
                        () =>
                        {
                            shiftGridType.SetSpinnerSelection(ShiftGridTypeItems.GetConstIndex(selectedShiftGridTypeItem));
                        });
                }
                else
                {
                    if (shiftGridType.SetSpinnerSelection(ShiftGridTypeItems.GetConstIndex(value)))
                    {
                        selectedShiftGridTypeItem = value;
                    }
                }
            }
        }

        public List<string> AzimuthTypeItems
        {
            get
            {
                return azimuthTypeItems;
            }
            set
            {
                azimuthTypeItems = value;
            }
        }

        public string SelectedAzimuthTypeItem
        {
            get
            {
                return selectedAzimuthTypeItem;
            }
            set
            {
                // Grid direction follows only the two known azimuth strings: north azimuth selects
                // grid north, and south azimuth selects grid south. Any other accepted value
                // leaves grid direction as it was.
                if (azimuthType.SetSpinnerSelection(AzimuthTypeItems.GetConstIndex(value)))
                {
                    selectedAzimuthTypeItem = value;
                    // Synchronize grid direction
                    if (selectedAzimuthTypeItem == this.Resources.GetString(Resource.String.atom_title_north_azimuth))
                    {
                        SelectedGridDirectionItem = this.Resources.GetString(Resource.String.atom_title_grid_north);
                    }
                    else if (selectedAzimuthTypeItem == this.Resources.GetString(Resource.String.atom_title_south_azimuth))
                    {
                        SelectedGridDirectionItem = this.Resources.GetString(Resource.String.atom_title_grid_south);
                    }
                }
            }
        }

        public List<string> GridDirectionItems
        {
            get
            {
                return gridDirectionItems;
            }
            set
            {
                gridDirectionItems = value;
            }
        }

        public string SelectedGridDirectionItem
        {
            get
            {
                return selectedGridDirectionItem;
            }
            set
            {
                // Only SelectedAzimuthTypeItem sets this, because the spinner itself is disabled.
                if (gridDirection.SetSpinnerSelection(GridDirectionItems.GetConstIndex(value)))
                {
                    selectedGridDirectionItem = value;
                }
            }
        }

        #endregion Properties

        #region Method
        /// <summary>
        /// Adds the zone name of a newly created customized system to the customized name list and
        /// the spinner, then selects it. With more than one customized name it goes in at index 1
        /// of both lists, which in CoordSysItems is straight after the blank entry; otherwise it is
        /// appended to both. For example, customized [A, No datum no projection] gives [A, new, No
        /// datum no projection], and CoordSysItems starts [blank, new, Grid scale display name,
        /// ...].
        /// </summary>
        public void NewCoordSys(CoordSysPoco poco)
        {
            if (coorsCustomizedSys.Count > 1)
            {
                coorsCustomizedSys.Insert(1, poco.ZoneName);
                CoordSysItems.CollectionViewInsert(coordSysAdapter, poco.ZoneName, 1);
            }
            else
            {
                coorsCustomizedSys.Add(poco.ZoneName);
                CoordSysItems.CollectionViewAdd(coordSysAdapter, poco.ZoneName);
            }
            // The raw zone name just inserted is what gets selected, so SetSelectedCoordSysItem
            // takes the customized path unless that name is also a standard name.
            SelectedCoordSysItem = poco.ZoneName;
        }

        /// <summary>
        /// Turns the current selection into a CoordSysPoco and hands it to AcceptAfterCoords. The
        /// cases are tried in order: broadcast RTCM, blank selection, Grid scale, a standard system
        /// (copied to a new customized system under a name the user gives) and any other customized
        /// system (No datum no projection is updated first).
        /// </summary>
        public void Accept()
        {
            try
            {
                CoordSysPoco coordSysPoco = null;
                var shortName = AtomTypeParseMethods.GetCoordSysRealName(this.Resources, SelectedCoordSysItem);
                // Broadcast and Grid scale pocos get Id 0, which makes AcceptAfterCoords skip its
                // geo file and datum checks.
                if (broadcastRtcm.Checked)
                {
                    // Database only supports GridScale and NoDatumNoProjection. If not in these two mode, the user should Edit.
                    coordSysPoco = useStandard ? new CoordSysPoco(shortName, AtomTypeParseMethods.GetZoneRealName(this.Resources, SelectedZoneItem), PlateauService.coordSysService, true)
                        : new CoordSysPoco(PlateauService.coordSysService.CustomizedSystem, shortName, PlateauService.coordSysService, true);
                    coordSysPoco.Id = 0;
                    AcceptAfterCoords(coordSysPoco);
                }
                else if (string.IsNullOrWhiteSpace(SelectedCoordSysItem)) 
                {
                    coordSysPoco = null;
                    AcceptAfterCoords(coordSysPoco);
                }
                else if (PlateauService.coordSysService.CustomizedSystem.IsGridScale(shortName))
                {
                    coordSysPoco = new CoordSysPoco(PlateauService.coordSysService.CustomizedSystem, shortName, null, false);
                    coordSysPoco.Id = 0;
                    AcceptAfterCoords(coordSysPoco);
                }
                else if (useStandard)
                {
                    // New  and override old job coordinate system ids
                    var coordSysTemp = PlateauService.coordSysService.GetCoordSys(SelectedCoordSysItem, AtomTypeParseMethods.GetZoneRealName(this.Resources, SelectedZoneItem));
                    // Edit text
                    var editText = (EditText)this.LayoutInflater.Inflate(Resource.Layout.editview, null);
                    // The name field allows up to 200 characters and can wrap over several lines.
                    editText.SetFilters(new Android.Text.IInputFilter[] { new Android.Text.InputFilterLengthFilter(200) });
                    editText.SetSingleLine(false);
                    // A standard system is not attached directly. Its projection and adjustments
                    // are copied into a new customized system with the chosen geoid and shift
                    // grid. The prefilled name is system_zone, followed by _geoid and _shiftgrid
                    // when those are set; for example, system S, zone Z, geoid G and a blank grid
                    // give S_Z_G.
                    editText.Text = SelectedCoordSysItem + "_" + SelectedZoneItem;
                    if (!string.IsNullOrWhiteSpace(SelectedGeoidTypeItem))
                    {
                        editText.Text += "_" + SelectedGeoidTypeItem;
                    }
                    if (!string.IsNullOrWhiteSpace(SelectedShiftGridTypeItem))
                    {
                        editText.Text += "_" + SelectedShiftGridTypeItem;
                    }
                    BasePopupMethods.AlertCustomView(this, Resource.String.atom_title_create_system,
                        editText, () =>
                        {
                            this.HideKeyboard(editText.WindowToken);
                            // The callback returns false when the name is blank, is already used
                            // by a standard or customized system, or creation fails; otherwise it
                            // returns true.
                            if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, editText.Text, Resource.String.atom_title_create_system))
                            {
                                return false;
                            }
                            if (BaseValidateMethods.IsInputExist(this, editText.Text, coorStandardSys))
                            {
                                return false;
                            }
                            if (BaseValidateMethods.IsInputExist(this, editText.Text, coorsCustomizedSys))
                            {
                                return false;
                            }

                            // Datum selection: For Hybrid, the datum should be selected by user
                            if (coordSysTemp.Datum == null)
                            {
                                // When the source system has no datum, the user first picks one
                                // from the supported list. Creation and AcceptAfterCoords then run
                                // inside the list callback, after this dialog callback has already
                                // returned true.
                                var datums = PlateauService.coordSysService.SupportedDatums.ToList();
                                BasePopupMethods.AlertList(this, datums.Select(x => x.Name + AtomTypeParseMethods.GetDatumTypeShortString(x.Type)).ToList(), (s, e) =>
                                {
                                    try
                                    {
                                        // Datum of some standard systems will be changed.
                                        if (PlateauService.coordSysService.CreateCoordSys(
                                            editText.Text,
                                            datums[e.Position],
                                            GetGeoidModel(),
                                            GetShiftGrid(),
                                            coordSysTemp.Projection,
                                            coordSysTemp.HorizAdjustment,
                                            coordSysTemp.VertAdjustment) == null)
                                        {
                                            BasePopupMethods.AlertOK(this, Resource.String.atom_title_failed_create_coordinate_system);
                                            return;
                                        }
                                        // Return true
                                        coordSysPoco = new CoordSysPoco(PlateauService.coordSysService.CustomizedSystem, editText.Text, PlateauService.coordSysService, false);
                                        AcceptAfterCoords(coordSysPoco);                // Close inside
                                    }
                                    catch (Exception exp)
                                    {
                                        Logger(this).ErrorException("Select datums failed ", exp);
                                    }
                                }, GetString(Resource.String.atom_title_select_datum), null);
                                return true;
                            }
                            else
                            {
                                if (PlateauService.coordSysService.CreateCoordSys(
                                    editText.Text,
                                    coordSysTemp.Datum,
                                    GetGeoidModel(),
                                    GetShiftGrid(),
                                    coordSysTemp.Projection,
                                    coordSysTemp.HorizAdjustment,
                                    coordSysTemp.VertAdjustment) == null)
                                {
                                    BasePopupMethods.AlertOK(this, Resource.String.atom_title_failed_create_coordinate_system);
                                    return false;
                                }
                                // Return true
                                coordSysPoco = new CoordSysPoco(PlateauService.coordSysService.CustomizedSystem, editText.Text, PlateauService.coordSysService, false);
                                AcceptAfterCoords(coordSysPoco);                // Close inside
                                return true;
                            }
                        }, null, 0, (sc, ec) =>
                        {
                            // The last callback hides the keyboard and disposes the edit view that
                            // was inflated for the dialog.
                            this.HideKeyboard(editText.WindowToken);
                            editText.DisposeView();
                        });
                }
                else
                {
                    //Update
                    if (PlateauService.coordSysService.CustomizedSystem.IsNoDatumNoProjection(shortName))
                    {
                        // For No datum no projection the stored system is first rewritten with the
                        // chosen geoid and azimuth, and the poco is then built from it by name.
                        UpdateNoDatumNoProjection(GetGeoidModel(), SelectedAzimuthTypeItem == this.Resources.GetString(Resource.String.atom_title_south_azimuth));
                    }
                    coordSysPoco = new CoordSysPoco(PlateauService.coordSysService.CustomizedSystem, shortName, PlateauService.coordSysService, false);
                    AcceptAfterCoords(coordSysPoco);
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Maps SelectedGeoidTypeItem back to a model. A blank selection matches the entry named
        /// CrsTypeConst.none, any other value matches by name, and no match falls back to entry 0.
        /// For example, with [none, G1] a blank selection returns none, G1 returns G1, and an
        /// unknown X returns entry 0.
        /// </summary>
        private GeoidModel GetGeoidModel()
        {
            int i;
            for (i = 0; i < geoidSupported.Count; i++)
            {
                if (((string.IsNullOrWhiteSpace(SelectedGeoidTypeItem)) && (geoidSupported[i].Name == CrsTypeConst.none))
                    || geoidSupported[i].Name == SelectedGeoidTypeItem)
                {
                    break;
                }
            }
            if (i >= geoidSupported.Count)
            {
                return geoidSupported[0];    // Return none
            }

            return geoidSupported[i];
        }

        /// <summary>
        /// Uses the same rule as GetGeoidModel but returns on the first match; the fallback expects
        /// shiftGridSupported to hold at least one entry.
        /// </summary>
        private ShiftGrid GetShiftGrid()
        {
            for (int i = 0; i < shiftGridSupported.Count; i++)
            {
                if ((string.IsNullOrWhiteSpace(SelectedShiftGridTypeItem)) && (shiftGridSupported[i].Name == CrsTypeConst.none))
                {
                    return shiftGridSupported[i];
                }
                else if (shiftGridSupported[i].Name == SelectedShiftGridTypeItem)
                {
                    return shiftGridSupported[i];
                }
            }
            return shiftGridSupported[0];    // Return none
        }

        /// <summary>
        /// Only a non-null poco with a nonzero Id whose transformer cannot be built goes through
        /// the checks. A lost customized file stops with an alert. Files to download are fetched
        /// and the transformer rebuilt, but acceptance does not go on from that callback. A system
        /// without a datum prompts for one, makes a copy with it, selects the copy and runs Accept
        /// again. Every other case continues to AcceptPreCheck.
        /// </summary>
        private bool AcceptAfterCoords(CoordSysPoco coordSysPoco)
        {
            //Check GeoFiles
            if (coordSysPoco != null && coordSysPoco.Id != 0 && !PlateauService.coordSysService.CheckCrsCanTransform(coordSysPoco.Id))
            {
                var lostList = PlateauService.coordSysService.CustomizedGeoFileLostList(coordSysPoco.Id);
                if (lostList.Count > 0)
                {
                    BasePopupMethods.AlertOK(this, GetString(Resource.String.atom_title_geofile_lost_can_not_ba_used).Replace(ConstValue.StringReplaceX, lostList[0]));
                    return false;
                }

                var downloadList = PlateauService.coordSysService.GeoFileDowloadListByCrs(coordSysPoco.Id);
                if (downloadList.Count > 0)
                {
                    AtomMiscMethods.DownloadGeoFiles(this, downloadList,
                        () =>
                        {
                            PlateauService.coordSysService.GetCrsInfoById(coordSysPoco.Id).RecreateTransformer();
                        });
                    return false;
                }

                var crs = PlateauService.coordSysService.GetCrsInfoById(coordSysPoco.Id);
                if (crs.Datum == null)
                {
                    // Datum selection: For Hybrid, the datum should be selected by user
                    var datums = PlateauService.coordSysService.SupportedDatums.ToList();
                    BasePopupMethods.AlertList(this, datums.Select(x => x.Name + AtomTypeParseMethods.GetDatumTypeShortString(x.Type)).ToList(), (s, e) =>
                    {
                        try
                        {
                            // The copy's name is system_zone_datum_ followed by the local time as
                            // yyyy/MM/dd HH:mm:ss, so attempts made in different seconds get
                            // different names.
                            var coordSysNametemp = SelectedCoordSysItem + "_" + SelectedZoneItem + "_" + datums[e.Position].Name + "_" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

                            // Datum of some standard systems will be changed.
                            crs = PlateauService.coordSysService.CreateCoordSys(
                                        coordSysNametemp,
                                        datums[e.Position],
                                        crs.Geoid,
                                        crs.ShiftGrid,
                                        crs.Projection,
                                        crs.HorizAdjustment,
                                        crs.VertAdjustment);
                            // Return true
                            coordSysPoco = new CoordSysPoco(PlateauService.coordSysService.CustomizedSystem, coordSysNametemp, PlateauService.coordSysService, false);
                            // If the copy cannot be found again, has Id 0 or still has no datum,
                            // it is deleted and the user is told. Otherwise NewCoordSys adds and
                            // selects it, which moves the selection to the customized path, and
                            // Accept starts over with that system.
                            if (coordSysPoco == null || coordSysPoco.Id == 0 || PlateauService.coordSysService.GetCrsInfoById(coordSysPoco.Id).Datum == null)
                            {
                                PlateauService.coordSysService.DeleteCoordSysByName(coordSysNametemp);
                                BasePopupMethods.AlertOK(this, Resource.String.atom_title_create_job_no_coordinate_datum);
                                return;
                            }
                            NewCoordSys(coordSysPoco);

                            Accept();
                        }
                        catch (Exception exp)
                        {
                            Logger(this).ErrorException("Select datums failed ", exp);
                        }
                    }, GetString(Resource.String.atom_title_select_datum), null);
                    return true;
                }

            }
            AcceptPreCheck(coordSysPoco);
            return true;
        }

        /// <summary>
        /// Modify asks for confirmation only when the system differs from the job's; on confirm the
        /// job takes the new system and its data set SRID is updated before saving. New goes
        /// straight on. Any other type, such as Open, does nothing here.
        /// </summary>
        private void AcceptPreCheck(CoordSysPoco coordSysPoco)
        {
            try
            {
                if (jobParam.operationType == JobOperationType.Modify)
                {
                    if (!coordSysPoco.IsSameCoordSys(jobPoco.CoordSys))
                    {
                        BasePopupMethods.AlertConfirm(this, Resource.String.atom_title_coordinate_system_change, Resource.String.atom_title_create_job_modify,
                            () =>
                            {
                                // Override the id.
                                jobPoco.CoordSys = coordSysPoco;
                                jobPoco.UpdateDataSetSrid();
                                AcceptConfirmClose(coordSysPoco);
                                return true;
                            });
                    }
                    else    // Coordinate system did not change
                    {
                        AcceptConfirmClose(coordSysPoco);
                    }
                }
                else if (jobParam.operationType == JobOperationType.New)
                {
                    AcceptConfirmClose(coordSysPoco);
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// For New the created jobPoco is returned to the caller; for Modify the screen closes
        /// without result data.
        /// </summary>
        private void AcceptConfirmClose(CoordSysPoco coordSysPoco)
        {
            if (AcceptConfirm(coordSysPoco))
            {
                if (jobParam.operationType == JobOperationType.New)
                {
                    CloseJob(jobPoco);
                }
                else
                {
                    CloseJob();
                }
            }
        }

        /// <summary>
        /// With a poco, the result is Result.Ok carrying the poco as JSON under NavBackKey and
        /// aimed at jobParam.typeActivity; the screen is closed in either case.
        /// </summary>
        private void CloseJob(NamePoco poco = null)
        {
            if (poco != null)
            {
                Intent data = new Intent(this, jobParam.typeActivity);
                data.PutExtra(Droid.Utils.ConstValue.NavBackKey, JsonConvert.SerializeObject(poco));
                this.SetResult(Result.Ok, data);
            }
            Close();
        }

        /// <summary>
        /// Writes the job. For New it checks the name again, builds a JobPoco stamped with UTC
        /// time, creates its data sets and the job, and refreshes the title. For Modify it saves
        /// the existing jobPoco. It returns true only when the write succeeded and the spatial
        /// reference was applied.
        /// </summary>
        public bool AcceptConfirm(CoordSysPoco coordSysPoco = null)
        {
            try
            {
                if (this.jobParam.operationType == JobOperationType.New)
                {
                    // Job Name
                    if (string.IsNullOrWhiteSpace(jobName.Text))
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.atom_title_null_job_name);
                        return false;
                    }

                    if (jobList != null)
                    {
                        if (BaseValidateMethods.IsInputExist(this, jobName.Text, jobList.Select(x => x.Name).ToList()))
                        {
                            return false;
                        }
                    }

                    jobPoco = new JobPoco()
                    {
                        Name = jobName.Text,
                        UpdateTime = System.DateTime.UtcNow,
                    };
                }

                // South azimuth is stored only for No datum no projection and Grid scale systems;
                // every other system stores false.
                jobPoco.CoordSys = coordSysPoco;

                if (jobPoco.CoordSys.IsNoDatumNoProjection() || jobPoco.CoordSys.IsGridScale())
                {
                    //Add ctl(m)
                    jobPoco.IsSouthAzimuth = (SelectedAzimuthTypeItem == this.Resources.GetString(Resource.String.atom_title_south_azimuth));
                }
                else
                {
                    jobPoco.IsSouthAzimuth = false;
                }

                // Instrument Transformer Params 
                if (coordSysPoco != null && coordSysPoco.IsBroadcastRtcm)
                {
                    // A broadcast system also stores the selected geoid and shift grid models,
                    // resolved through GetGeoidModel and GetShiftGrid.
                    jobPoco.BroadcastRtcmInfo = new BroadcastRtcmInfo();
                    jobPoco.BroadcastRtcmInfo.Geoid = GetGeoidModel();
                    jobPoco.BroadcastRtcmInfo.ShiftGrid = GetShiftGrid();
                }

                if (this.jobParam.operationType == JobOperationType.New)
                {
                    // Checks: CustomizedSystem zone name and No datum no projection are not generated in dataset.
                    var csrId = (jobPoco.CoordSys.IsCoordSysExist() || jobPoco.CoordSys.IsNoDatumNoProjection()) ? jobPoco.CoordSys.GetId(PlateauService.coordSysService) : 0;
                    // Data sets are tied to the system Id only when the system exists or is No
                    // datum no projection; everything else, such as Grid scale, passes 0. No data
                    // sets, or a null result, stops the creation with an alert.
                    var dataset = jobPoco.Name.GetJobDataSets(csrId);
                    if (dataset == null || dataset.Count == 0)
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.atom_title_create_job_failed);
                        return false;
                    }
                    jobPoco.DataSetList.AddRange(dataset);

                    if (!PlateauService.jobService.Create(jobPoco, false).Status.IsSuccess())
                    {
                        // Delete the data sets
                        foreach (var item in jobPoco.DataSetList)
                        {
                            // When job creation fails, each data set made above is deleted so none
                            // are left without a job. The catch block below does the same for an
                            // exception in New mode.
                            PlateauService.dataService.DeleteDataSetWithFeatures(item);
                        }
                        BasePopupMethods.AlertOK(this, Resource.String.atom_title_create_job_failed);
                        return false;
                    }
                    ActivedJob();

                }
                else if (jobParam.operationType == JobOperationType.Modify)
                {
                    if (!PlateauService.jobService.Save(jobPoco).Status.IsSuccess())
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.atom_title_create_job_failed_2);
                        return false;
                    }
                }

                // The spatial reference is applied for both New and Modify, only after the write
                // has succeeded.
                AtomMiscMethods.SetSpatialReferenceWhenLoadJob(jobPoco);

                return true;
            }
            catch (Exception ex)
            {
                if (this.jobParam.operationType == JobOperationType.New)
                {
                    // Delete the data sets
                    foreach (var item in jobPoco.DataSetList)
                    {
                        PlateauService.dataService.DeleteDataSetWithFeatures(item);
                    }
                }
                Logger(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// When the Job is actived, the AtomActivity will set visisble of menu item.
        /// </summary>
        private void ActivedJob()
        {
            // Reads the active job from the service at call time, after Create has run.
            AtomActionBarMethods.SetTitle(this.ActionBar, this.Resources.GetString(Resource.String.atom_title_job), PlateauService.jobService.ActiveJob ?? null);
        }

        #endregion

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                // Only the coordinate system request started by StartCreateCoordSys is handled. A
                // Result.Ok carries the new system as JSON under NavBackKey, and NewCoordSys adds
                // and selects it; other result codes are ignored.
                if (requestCode == AtomRequestCode.job_coordinate_system)
                {
                    if (resultCode == Result.Ok)
                    {
                        var coordSysPoco = JsonConvert.DeserializeObject<CoordSysPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        NewCoordSys(coordSysPoco);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger(this).Error(ex.ToString());
            }
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // A touch that goes down outside the focused job name field clears its focus and hides
            // the keyboard. The event is always passed on to the base dispatch, so normal touch
            // handling continues.
            if (ev.Action == MotionEventActions.Down)
            {
                if (jobName.IsFocused)
                {
                    Rect outRect = new Rect();
                    jobName.GetGlobalVisibleRect(outRect);
                    if (!outRect.Contains((int)ev.RawX, (int)ev.RawY))
                    {
                        jobName.ClearFocus();
                        HideKeyboard();
                    }
                }
            }
            return base.DispatchTouchEvent(ev);
        }
    }
}
