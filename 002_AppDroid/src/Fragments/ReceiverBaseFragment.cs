/*
 * Drives the screen for setting up a GNSS base station. It loads a saved or default base
 * configuration into the views and lets the user choose a correction link (radio, network or
 * Bluetooth), an antenna and the base-site coordinates. It then saves the configuration, or starts
 * and stops the base through the receiver service. configPoco is the shared working object:
 * LoadConfig and OnActivityResult replace it, and BaseConfig copies the form into it before a save
 * or a start. The base point comes from an embedded GetElementFragment, either picked from the job
 * or measured, and LoadPoint keeps it in currPoint. Instrument status changes re-run
 * InitConfigHandler, which reloads the default configuration into the form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using App.Services.Poco;
using App.Services.Utils;
using App.Droid.Utils;
using App.Droid.Activities;
using App.Droid.Methods;
using App.Droid.CustomViews;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using App.Services;
using Brimeto.Ems.Bsi.Sensors;

namespace App.Droid.Fragments
{
    /// <summary>
    /// Only the coordinate table that matches the selected coordinate type is visible at any time;
    /// SelectedCoorTypeItem switches among the three.
    /// </summary>
    public class ReceiverBaseFragment : AtomV4BaseFragment
    {
        /// <summary>
        /// Holds the name that save_Click trims and compares with configList, to choose between
        /// updating an existing configuration and adding a new one.
        /// </summary>
        private EditText configName;
        private ImageButton select;

        /// <summary>
        /// Each correction link has a row that opens its settings activity, a checkbox that marks
        /// it as chosen and an arrow image. The Check* helpers keep at most one checkbox ticked.
        /// </summary>
        private RelativeLayout rtkRadioLayout;
        private CheckBox rtkRadioCheck;
        private ImageView rtkRadioGo;

        private RelativeLayout rtkNetworkLayout;
        private CheckBox rtkNetworkCheck;
        private ImageView rtkNetworkGo;

        private RelativeLayout rtkBluetoothLayout;
        private CheckBox rtkBluetoothCheck;
        private ImageView rtkBluetoothGo;

        /// <summary>
        /// Hidden in FindViews; InitAntenna shows it only when the instrument reports more than one
        /// antenna type.
        /// </summary>
        private TableRow antennaTypeRow;
        private Spinner antennaType;
        private Spinner antennaModel;

        private TableRow measureToRow;
        private Spinner measureTo;

        /// <summary>
        /// The offset rows start hidden; SelectAntennaModelHandler is given these rows and decides
        /// when they appear.
        /// </summary>
        private TableRow hOffsetRow;
        private DistanceEditText hOffset;

        private TableRow vOffsetRow;
        private DistanceEditText vOffset;

        private DistanceEditText antennaHeight;
        /// <summary>
        /// Typed as a number; BaseConfig parses it and rejects values above 31 for some radio
        /// broadcast formats.
        /// </summary>
        private RangeEditText baseIndex;
        private EditText baseSite;
        private Spinner coorType;

        /// <summary>
        /// The base point is shown in three forms. LoadPoint fills all nine views at once,
        /// whichever table is currently visible.
        /// </summary>
        private DistanceTextView north;
        private DistanceTextView east;
        private DistanceTextView elevation;

        private DistanceTextView x;
        private DistanceTextView y;
        private DistanceTextView z;

        private AngleTextView longitude;
        private AngleTextView latitude;
        private DistanceTextView height;

        private TableLayout nehTable;
        private TableLayout xyzTable;
        private TableLayout blhTable;

        private Button save;
        private Button start;
        private Button stop;

        private ArrayAdapter<string> antennaTypeAdapter;
        private ArrayAdapter<string> antennaModelAdapter;
        private ArrayAdapter<string> measureToAdapter;
        private ArrayAdapter<string> coorTypeAdapter;

        /// <summary>
        /// Antenna models looked up from the instrument's internal and external antenna ids.
        /// BaseConfig and IsAntennaParametersValid pick one of them by comparing the selected type
        /// text with the internal-antenna string.
        /// </summary>
        private AntennaModel antennaInfoInternal;
        private AntennaModel antennaInfoExternal;
        /// <summary>
        /// Measurement methods from the receiver service, handed to ConfigureAntennaModel; reset to
        /// an empty list when the instrument is not ready.
        /// </summary>
        private List<string> measureMethods;

        /// <summary>
        /// Names of the stored base configurations, used only for the duplicate-name check in
        /// save_Click; SaveConfig appends to it after a successful add.
        /// </summary>
        private List<NamePoco> configList;

        private JobPoco jobPoco;
        /// <summary>
        /// The configuration being edited. Validate rejects a null value, so BaseConfig,
        /// StartRtkRtx and the save paths can dereference it after validation.
        /// </summary>
        private RtkRtxPoco configPoco;
        private Brimeto.Ems.Definition.InstrumentProperty instrumentProperty;
        private Brimeto.Ems.Definition.GnssInstrumentCapability instrumentCapbility;

        /// <summary>
        /// Last point given to LoadPoint. BaseConfig copies only its latitude, longitude and height
        /// into the configuration, whichever coordinate type is shown.
        /// </summary>
        private PointPoco currPoint;
        /// <summary>
        /// Set through the ref argument of GetCrs. It decides whether a measured base point also
        /// gets grid north/east/elevation before saving, and it is passed to the point fragment.
        /// </summary>
        private bool isGridCoor;
        private Brimeto.Ems.Lsi.ICrs crs;
        private PositionInstrumentType instrumentType;

        private ProgressDialogView progressStart;
        private ProgressDialogView progressStop;

        private FrameLayout startPointContainer;
        private GetElementFragment startPointFragment;

        /// <summary>
        /// Backing fields for the Selected* properties; each changes only when the matching spinner
        /// accepts the new selection.
        /// </summary>
        private string selectedAntennaTypeItem = null;
        private string selectedAntennaModelItem = null;
        private string selectedMeasureToItem = null;
        private string selectedCoorTypeItem = null;

        private List<string> antennaTypeItems = new List<string>();
        private List<string> antennaModelItems = new List<string>();
        /// <summary>
        /// Item lists behind the measure-to and coordinate-type spinners; they are filled through
        /// BaseCollectionMethods together with their adapters.
        /// </summary>
        public List<string> MeasureToItems { get; set; } = new List<string>();
        public List<string> CoorTypeItems { get; set; } = new List<string>();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Removes every handler added in InitConfig, InitGetElementFragmentStartPoint and
        /// InitViews. The two service events live on PlateauService, so leaving them attached would
        /// keep delivering callbacks to this fragment after teardown. The null checks let teardown
        /// run even if FindViews stopped partway.
        /// </summary>
        protected override void DestroyEvents()
        {
            // ------------ Station page events ------------
            PlateauService.instrumentService.OnInstrumentStatusChanged -= instrumentService_OnInstrumentStatusChanged;
            PlateauService.receiverService.OnSurveyStateChanged -= InstrumentService_OnSurveyStateChanged;

            // ------------ Job point load ------------
            if (startPointFragment != null)
            {
                startPointFragment.OnLoadPoint -= StartPointFragment_OnLoadPoint;
                startPointFragment.OnLoadMeasuredBaseSite -= StartPointFragment_OnLoadMeasuredBaseSite;
                startPointFragment.OnBeforeMeasureBase -= StartPointFragment_OnBeforeMeasureBase;
            }

            if (select != null)
                select.Click -= Select_Click;

            // ------------ Item 1 page events ------------
            if (rtkRadioLayout != null)
                rtkRadioLayout.Click -= rtkRadioLayout_Click;

            if (rtkRadioCheck != null)
                rtkRadioCheck.Click -= rtkRadioCheck_Click;

            if (rtkNetworkLayout != null)
                rtkNetworkLayout.Click -= rtkNetworkLayout_Click;

            if (rtkNetworkCheck != null)
                rtkNetworkCheck.Click -= rtkNetworkCheck_Click;

            if (rtkBluetoothLayout != null)
                rtkBluetoothLayout.Click -= RtkBluetoothLayout_Click;

            if (rtkBluetoothCheck != null)
                rtkBluetoothCheck.Click -= RtkBluetoothCheck_Click;

            if (antennaType != null)
                antennaType.ItemSelected -= antennaType_ItemSelected;

            if (antennaModel != null)
                antennaModel.ItemSelected -= antennaModel_ItemSelected;

            if (measureTo != null)
                measureTo.ItemSelected -= measureTo_ItemSelected;

            if (coorType != null)
                coorType.ItemSelected -= coorType_ItemSelected;

            // ---------------- Button ----------------
            if (save != null)
                save.Click -= save_Click;
            if (start != null)
                start.Click -= start_Click;
            if (stop != null)
                stop.Click -= stop_Click;
        }

        /// <summary>
        /// Dismisses both progress dialogs so neither stays on screen after the fragment goes, then
        /// hands the four spinner adapters to the dispose helper.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (progressStart != null)
                progressStart.Dismiss();

            if (progressStop != null)
                progressStop.Dismiss();

            BaseDisposeMethods.DisposeAdapter(antennaTypeAdapter);
            BaseDisposeMethods.DisposeAdapter(antennaModelAdapter);
            BaseDisposeMethods.DisposeAdapter(measureToAdapter);
            BaseDisposeMethods.DisposeAdapter(coorTypeAdapter);
        }

        protected override View Inflat(ViewGroup container)
        {
            // attachToRoot is false, so the returned view is not yet added to container.
            return inflater.Inflate(Resource.Layout.TabReceiverBaseLayout, container, false);
        }

        /// <summary>
        /// Looks up every view through BaseViewMethods, gives each spinner an adapter over its item
        /// list, and sets the starting states: radio link ticked, antenna-type and offset rows
        /// hidden, and the base index entered as a number.
        /// </summary>
        protected override void FindViews()
        {
            // ------------ Station frame ------------
            configName = BaseViewMethods.FindViewById<EditText>(viewList, view, Resource.Id.configName);
            select = BaseViewMethods.FindViewById<ImageButton>(viewList, view, Resource.Id.select);

            rtkRadioLayout = BaseViewMethods.FindViewById<RelativeLayout>(viewList, view, Resource.Id.rtkRadioLayout);
            rtkRadioCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.rtkRadioCheck);
            // A fresh form starts with the radio link ticked; LoadRtkRtx and OnActivityResult move
            // the tick when a configuration names another link.
            rtkRadioCheck.Checked = true;
            rtkRadioGo = BaseViewMethods.FindViewById<ImageView>(viewList, view, Resource.Id.rtkRadioGo);

            rtkNetworkLayout = BaseViewMethods.FindViewById<RelativeLayout>(viewList, view, Resource.Id.rtkNetworkLayout);
            rtkNetworkCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.rtkNetworkCheck);
            rtkNetworkGo = BaseViewMethods.FindViewById<ImageView>(viewList, view, Resource.Id.rtkNetworkGo);

            rtkBluetoothLayout = BaseViewMethods.FindViewById<RelativeLayout>(viewList, view, Resource.Id.rtkBluetoothLayout);
            rtkBluetoothCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.rtkBluetoothCheck);
            rtkBluetoothGo = BaseViewMethods.FindViewById<ImageView>(viewList, view, Resource.Id.rtkBluetoothGo);
            
            antennaTypeRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.antennaTypeRow);
            antennaTypeRow.Visibility = ViewStates.Gone;

            antennaType = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.antennaType);
            // Spinner items are later changed only through BaseCollectionMethods calls that take
            // both the list and its adapter, so what the spinner shows follows the list.
            antennaTypeAdapter = new ArrayAdapter<string>(context, Resource.Layout.AtomDropDownV4, AntennaTypeItems);
            antennaTypeAdapter.SetDropDownViewResource(Resource.Layout.AtomSpinnerV4);
            antennaType.Adapter = antennaTypeAdapter;

            antennaModel = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.antennaModel);
            antennaModelAdapter = new ArrayAdapter<string>(context, Resource.Layout.AtomDropDownV4, AntennaModelItems);
            antennaModelAdapter.SetDropDownViewResource(Resource.Layout.AtomSpinnerV4);
            antennaModel.Adapter = antennaModelAdapter;

            measureToRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.measureToRow);

            measureTo = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.measureTo);
            measureToAdapter = new ArrayAdapter<string>(context, Resource.Layout.AtomDropDownV4, MeasureToItems);
            measureToAdapter.SetDropDownViewResource(Resource.Layout.AtomSpinnerV4);
            measureTo.Adapter = measureToAdapter;

            hOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.hOffsetRow);
            hOffset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.hOffset);
            hOffsetRow.Visibility = ViewStates.Gone;

            vOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, view, Resource.Id.vOffsetRow);
            vOffset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.vOffset);
            vOffsetRow.Visibility = ViewStates.Gone;

            antennaHeight = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.antennaHeight);

            baseIndex = BaseViewMethods.FindViewById<RangeEditText>(viewList, view, Resource.Id.baseIndex);
            baseIndex.InputType = InputTypes.ClassNumber;
            baseSite = BaseViewMethods.FindViewById<EditText>(viewList, view, Resource.Id.baseSite);
            
            coorType = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.coorType);
            coorTypeAdapter = new ArrayAdapter<string>(context, Resource.Layout.AtomDropDownV4, CoorTypeItems);
            coorTypeAdapter.SetDropDownViewResource(Resource.Layout.AtomSpinnerV4);
            coorType.Adapter = coorTypeAdapter;
            
            north = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.north);
            east = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.east);
            elevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.elevation);

            x = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.x);
            y = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.y);
            z = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.z);

            longitude = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.longitude);
            latitude = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.latitude);
            height = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.height);

            // Hands the north and east rows (the parents of the text views) and their common table
            // to SwapNorthEast.
            AtomViewMethods.SwapNorthEast(north.Parent.Parent as ViewGroup, north.Parent as View, east.Parent as View);

            nehTable = BaseViewMethods.FindViewById<TableLayout>(viewList, view, Resource.Id.nehTable);
            xyzTable = BaseViewMethods.FindViewById<TableLayout>(viewList, view, Resource.Id.xyzTable);
            blhTable = BaseViewMethods.FindViewById<TableLayout>(viewList, view, Resource.Id.blhTable);

            save = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.save);
            start = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.start);
            stop = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.stop);
        }

        /// <summary>
        /// Creates the two progress dialogs, fills the coordinate-type choices and resets the
        /// cached point and measurement methods before any configuration is loaded.
        /// </summary>
        protected override void InitFields()
        {
            // The start dialog may be cancelled by touching outside it; the stop dialog is built
            // without that option.
            progressStart = new ProgressDialogView(
            context: context,
            messageId: Resource.String.start_fetch_dialog_title,
            cancelOutside: true);

            progressStop = new ProgressDialogView(
           context: context,
           messageId: Resource.String.stop_fetch_dialog_title);

            // Fills the list in the order BLH, NEH, XYZ. Selection elsewhere goes by text through
            // GetConstIndex, so this order affects only the display.
            BaseCollectionMethods.CollectionViewClear(CoorTypeItems, coorTypeAdapter);
            BaseCollectionMethods.CollectionViewAdd(CoorTypeItems, coorTypeAdapter, Resources.GetString(Resource.String.coordinateType_BLH));
            BaseCollectionMethods.CollectionViewAdd(CoorTypeItems, coorTypeAdapter, Resources.GetString(Resource.String.coordinateType_NEH));
            BaseCollectionMethods.CollectionViewAdd(CoorTypeItems, coorTypeAdapter, Resources.GetString(Resource.String.coordinateType_XYZ));

            // Until a point is loaded, BaseConfig reads the coordinates of this new, empty
            // PointPoco.
            currPoint = new PointPoco();

            measureMethods = new List<string>();

            // LoadAntenna uses this: only a GNSS instrument may keep an external antenna type from
            // a stored configuration.
            instrumentType = PlateauService.utilService.GetInstrumentType();
        }

        /// <summary>
        /// Subscribes to the service events first, so a status change after loading triggers a
        /// reload. It then resolves the active job and its CRS, embeds the point fragment and loads
        /// the default configuration. Any failure is logged and leaves the form partly filled.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                // ------------ station page events ------------
                PlateauService.instrumentService.OnInstrumentStatusChanged += instrumentService_OnInstrumentStatusChanged;
                PlateauService.receiverService.OnSurveyStateChanged += InstrumentService_OnSurveyStateChanged;

                // With no active job, crs stays null, so LoadBaseSite leaves north/east/elevation
                // and XYZ as NaN and the fragment receives a null job.
                jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                    crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor);
                }
                InitGetElementFragmentStartPoint();

                InitConfigHandler();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }


        /// <summary>
        /// Embeds a GetElementFragment in the frameLayout container as the base-point picker. It is
        /// set to point elements, vertical layout, base measuring and instant measuring, and its
        /// three callbacks are wired to this fragment. If the container is missing, nothing is
        /// embedded and startPointFragment stays null.
        /// </summary>
        private void InitGetElementFragmentStartPoint()
        {
            startPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, view, Resource.Id.frameLayout);
            if (startPointContainer != null)
            {
                startPointFragment = new GetElementFragment();
                startPointFragment.JobPoco = jobPoco;
                startPointFragment.ElementType = AtomElementType.Point;
                startPointFragment.IsHorizontal = false;
                startPointFragment.OnLoadPoint += StartPointFragment_OnLoadPoint;
                startPointFragment.OnLoadMeasuredBaseSite += StartPointFragment_OnLoadMeasuredBaseSite;
                startPointFragment.IsMeasureBase = true;
                startPointFragment.OnBeforeMeasureBase += StartPointFragment_OnBeforeMeasureBase;
                startPointFragment.MeasureInstant = true;

                if (!startPointFragment.IsAdded)
                {
                    // Replace swaps out whatever fragment the container already holds, so calling
                    // this again does not stack pickers.
                    FragmentTransaction transaction = ((Activity)Activity).FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.frameLayout, startPointFragment);
                    transaction.Commit();
                }
            }
        }

        private void InstrumentService_OnSurveyStateChanged(GnssSurveyState obj)
        {
            SetStartStopEnalbe(obj == GnssSurveyState.Started);
        }

        /// <summary>
        /// Reloads the form when the instrument becomes Available or Ready. Other statuses, and
        /// calls arriving after disposal or while no activity is attached, are ignored.
        /// </summary>
        private void instrumentService_OnInstrumentStatusChanged(InstrumentStatus obj)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }

                if (Activity != null)
                {
                    // InitConfigHandler changes views, and Android allows that only on the UI
                    // thread, so the work is posted there rather than run on the thread that
                    // raised the event.
                    Activity.RunOnUiThread(() =>
                    {
                        if (obj == InstrumentStatus.Available || obj == InstrumentStatus.Ready)
                        {
                            InitConfigHandler();
                        }
                    });
                }
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the form from the instrument and the stored configurations. It shows only the
        /// link rows the receiver supports, clears cached instrument data when the instrument is
        /// not ready, refreshes the antenna choices, reloads the configuration list and loads the
        /// default configuration. The default replaces configPoco and overwrites any unsaved edits.
        /// </summary>
        private void InitConfigHandler()
        {
            try
            {
                instrumentCapbility = PlateauService.receiverService.GetGnssInstrumentCapability();
                if (instrumentCapbility != null)
                {
                    // Each row's visibility depends on whether the capability's source list
                    // contains the enum name as a string; when no capability is returned, the rows
                    // keep their current visibility.
                    rtkRadioLayout.Visibility = instrumentCapbility.SupportedCorrectionDataSource.Contains(CorrectionDataSourceType.External_RTKOverRadio.ToString()) ? ViewStates.Visible : ViewStates.Gone;
                    rtkNetworkLayout.Visibility = instrumentCapbility.SupportedCorrectionDataSource.Contains(CorrectionDataSourceType.External_RTKOverNetwork.ToString()) ? ViewStates.Visible : ViewStates.Gone;
                    rtkBluetoothLayout.Visibility = instrumentCapbility.SupportedCorrectionDataSource.Contains(CorrectionDataSourceType.External_RTKOverBluetooth.ToString()) ? ViewStates.Visible : ViewStates.Gone;
                }

                SetStartStopEnalbe(PlateauService.receiverService.SurveyState == GnssSurveyState.Started);

                // Clearing these means a disconnected instrument leaves no stale antenna models or
                // receiver identity to be written into a saved configuration by BaseConfig.
                if (!PlateauService.instrumentService.IsReady)
                {
                    instrumentCapbility = null;
                    instrumentProperty = null;
                    measureMethods = new List<string>();
                    antennaInfoInternal = null;
                    antennaInfoExternal = null;
                }

                // Runs before LoadConfig, so the antenna lists already match the instrument when
                // the stored antenna is selected against them.
                InitAntenna();

                configList = PlateauService.receiverService.ListBaseConfig();
                
                RtkRtxPoco defaultObject = PlateauService.receiverService.GetBaseConfigDefault();
                LoadConfig(defaultObject);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// When the instrument is ready, builds the antenna-type choices from the instrument's
        /// antenna ids, looks up each model, and selects first the type, then the model, then the
        /// measure-to point. Each setter refreshes the list that the next one selects from. When
        /// the instrument is not ready, nothing changes.
        /// </summary>
        private void InitAntenna()
        {
            if (PlateauService.instrumentService.IsReady)
            {
                AntennaModel antennaInfoCurrent = null;
                List<string> antennaTypeItemList = new List<string>();
                instrumentProperty = PlateauService.instrumentService.InstrumentProperties;
                // An external antenna counts as present for any id of 0 or more, while the
                // internal check below needs an id above 0.
                if (instrumentProperty.ExternalAntennaId >= 0)
                {
                    antennaTypeItemList.Add(Resources.GetString(Resource.String.rover_receiver_external_antenna));
                    // Result blocks the UI thread until the lookup task finishes; a missing record
                    // or antenna leaves the model null.
                    antennaInfoExternal = PlateauService.antennaService.FindAntennaInfoById(instrumentProperty.ExternalAntennaId).Result?.antenna?.AntennaModel;
                    antennaInfoCurrent = antennaInfoExternal;
                }

                // Added after the external entry. With both present the list is [external,
                // internal], the first (external) item is selected as type, and antennaInfoCurrent
                // ends as the internal model.
                if (instrumentProperty.InternalAntennaId > 0)
                {
                    antennaTypeItemList.Add(Resources.GetString(Resource.String.rover_receiver_internal_antenna));
                    antennaInfoInternal = PlateauService.antennaService.FindAntennaInfoById(instrumentProperty.InternalAntennaId).Result?.antenna?.AntennaModel;
                    antennaInfoCurrent = antennaInfoInternal;
                }

                BaseCollectionMethods.CollectionViewClear(AntennaTypeItems, antennaTypeAdapter);
                BaseCollectionMethods.CollectionViewAddRange(AntennaTypeItems, antennaTypeAdapter, antennaTypeItemList);

                // This only makes the row visible; FindViews hid it, and no line here hides it
                // again.
                if (antennaTypeItemList.Count > 1)
                {
                    antennaTypeRow.Visibility = ViewStates.Visible;
                }

                measureMethods = PlateauService.receiverService.MeasurementMethod;

                if (AntennaTypeItems.Count > 0)
                {
                    SelectedAntennaTypeItem = AntennaTypeItems[0];
                }
                // The current model is chosen by name. With no model found, the first entry of the
                // list refreshed by the type setter is used instead.
                if (antennaInfoCurrent != null)
                {
                    SelectedAntennaModelItem = antennaInfoCurrent.Name;
                }
                else if (AntennaModelItems.Count > 0)
                {
                    SelectedAntennaModelItem = AntennaModelItems[0];
                }
                if (MeasureToItems.Count > 0)
                {
                    SelectedMeasureToItem = MeasureToItems[0];
                }
            }
        }

        /// <summary>
        /// A null configuration returns early and leaves the form and configPoco as they were.
        /// Otherwise configPoco is replaced first, because the three loaders read from it.
        /// </summary>
        private void LoadConfig(RtkRtxPoco configPocoParam)
        {
            if (configPocoParam == null)
            {
                return;
            }

            try
            {
                configPoco = configPocoParam;

                configName.Text = configPocoParam.Name;

                // Link first, then antenna (type before model before measure-to, through the
                // setters), then the base site; any exception stops the remaining steps and is
                // logged.
                LoadRtkRtx();

                LoadAntenna();

                LoadBaseSite();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// Ticks the checkbox for the configuration's correction link. A radio configuration stored
        /// for a receiver whose name or serial number differs from the connected one loses its
        /// radio settings. In that case no checkbox is changed, and Validate then asks for the
        /// radio to be set up again if the radio box is ticked.
        /// </summary>
        private void LoadRtkRtx()
        {
            if (configPoco.CorrectionDataSourceType == CorrectionDataSourceType.External_RTKOverRadio)
            {
                if (instrumentProperty != null)
                {
                    if (configPoco.ReceiverName != instrumentProperty.Name || configPoco.ReceiverSerialNumber != instrumentProperty.SerialNumber)
                    {
                        configPoco.RtkRadio = null;
                        return;
                    }
                }

                CheckRtkRadio();
            }
            else if (configPoco.CorrectionDataSourceType == CorrectionDataSourceType.External_RTKOverNetwork)
            {
                CheckRtkNetwork();
            }
            else if (configPoco.CorrectionDataSourceType == CorrectionDataSourceType.External_RTKOverBluetooth)
            {
                CheckRtkBluetooth();
            }
        }

        private void SetStartStopEnalbe(bool isSurvey)
        {
        }

        /// <summary>
        /// Pushes the stored antenna into the spinners and height fields. A model known to the
        /// current list is selected together with its measure-to point. An unknown model falls back
        /// to the first list entry, and an antenna without a model shows the undefined label and
        /// its offsets. With no stored antenna, the first model is selected.
        /// </summary>
        private void LoadAntenna()
        {
            Antenna antenna = configPoco?.baseConfig?.Antenna;
            if (antenna != null)
            {
                // Other instrument types always get the internal antenna type, whatever the stored
                // antenna says.
                if (instrumentType == PositionInstrumentType.GNSSInstrument)
                {
                    SelectedAntennaTypeItem = antenna.IsInternal ? Resources.GetString(Resource.String.rover_receiver_internal_antenna) : Resources.GetString(Resource.String.rover_receiver_external_antenna);
                }
                else
                {
                    SelectedAntennaTypeItem = Resources.GetString(Resource.String.rover_receiver_internal_antenna);
                }

                if (antenna.HasModel)
                {
                    if (AtomAntennaMethods.IsAntennaModelExist(antenna.AntennaModel, AntennaModelItems))
                    {
                        SelectedAntennaModelItem = antenna.AntennaModel.Name;
                        // The stored measure-to value is an internal name; GetShowName turns it
                        // into the display text the spinner list contains.
                        SelectedMeasureToItem = AtomTypeParseMethods.GetShowName(AntennaModelConst.MeasureToList, Resources, antenna.MeasureTo);
                    }
                    else if (AntennaModelItems.Count > 0)
                    {
                        SelectedAntennaModelItem = AntennaModelItems[0];
                        SelectedMeasureToItem = MeasureToItems[0];
                    }
                }
                else
                {
                    // No model means the user typed offsets, so they are restored with invariant
                    // formatting to match how BaseConfig parses them.
                    SelectedAntennaModelItem = Resources.GetString(Resource.String.device_antenna_undefined);
                    hOffset.DistanceText = antenna.HOffset.ToString(CultureInfo.InvariantCulture);
                    vOffset.DistanceText = antenna.VOffset.ToString(CultureInfo.InvariantCulture);
                }

                antennaHeight.DistanceText = antenna.AntennaHeight.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                if (AntennaModelItems.Count > 0)
                {
                    SelectedAntennaModelItem = AntennaModelItems[0];
                    SelectedMeasureToItem = MeasureToItems[0];
                }
            }
        }

        /// <summary>
        /// Shows the stored base index, coordinate type and base point. BLH is selected first so
        /// the tables have a valid state even when the configuration has no base settings. The
        /// stored position is latitude/longitude/height; grid and XYZ are derived from it through
        /// the job CRS.
        /// </summary>
        private void LoadBaseSite()
        {
            SelectedCoorTypeItem = Resources.GetString(Resource.String.coordinateType_BLH);
            if (configPoco != null && configPoco.baseConfig != null)
            {
                baseIndex.RangeText = configPoco.baseConfig.BaseIndex.ToString(CultureInfo.InvariantCulture);
                SelectedCoorTypeItem = AtomTypeParseMethods.GetStringByCoordinateType(Resources, configPoco.baseConfig.BaseSiteType);

                // These stay NaN when there is no CRS, and LoadPoint then shows the text "NaN" for
                // grid and XYZ.
                double northTemp = double.NaN;
                double eastTemp = double.NaN;
                double elevationTemp = double.NaN;
                double xTemp = double.NaN;
                double yTemp = double.NaN;
                double zTemp = double.NaN;

                if (crs != null)
                {
                    crs.Transform(CoordinateTypes.ReferenceGlobalLLH, configPoco.baseConfig.Latitude, configPoco.baseConfig.Longitude,
                       configPoco.baseConfig.Height, CoordinateTypes.NORTH_EAST_ELEVATION, out northTemp, out eastTemp, out elevationTemp);
                    crs.Transform(CoordinateTypes.ReferenceGlobalLLH, configPoco.baseConfig.Latitude, configPoco.baseConfig.Longitude,
                        configPoco.baseConfig.Height, CoordinateTypes.XYZ, out xTemp, out yTemp, out zTemp);
                }

                // A blank stored site name becomes an empty string. The point also becomes
                // currPoint, so saving again without picking a point keeps the same coordinates.
                LoadPoint(new PointPoco
                {
                    Name = string.IsNullOrWhiteSpace(configPoco.baseConfig.BaseSiteName) ? string.Empty : configPoco.baseConfig.BaseSiteName,
                    Longitude = configPoco.baseConfig.Longitude,
                    Latitude = configPoco.baseConfig.Latitude,
                    Height = configPoco.baseConfig.Height,
                    North = northTemp,
                    East = eastTemp,
                    Elevation = elevationTemp,
                    X = xTemp,
                    Y = yTemp,
                    Z = zTemp
                });
            }
        }

        /// <summary>
        /// Wires the click and selection handlers that DestroyEvents later removes; it assumes
        /// FindViews found every view, since nothing here checks for null.
        /// </summary>
        protected override void InitViews()
        {
            // ------------ Station frame ------------
            select.Click += Select_Click;

            // ------------ Item 1 frame ------------
            rtkRadioLayout.Click += rtkRadioLayout_Click;
            rtkRadioCheck.Click += rtkRadioCheck_Click;

            rtkNetworkLayout.Click += rtkNetworkLayout_Click;
            rtkNetworkCheck.Click += rtkNetworkCheck_Click;

            rtkBluetoothLayout.Click += RtkBluetoothLayout_Click;
            rtkBluetoothCheck.Click += RtkBluetoothCheck_Click;

            antennaType.ItemSelected += antennaType_ItemSelected;
            antennaModel.ItemSelected += antennaModel_ItemSelected;
            measureTo.ItemSelected += measureTo_ItemSelected;
            coorType.ItemSelected += coorType_ItemSelected;

            // ---------------- Button ----------------
            save.Click += save_Click;
            start.Click += start_Click;
            stop.Click += stop_Click;
        }

        // ------------ Station frame ------------
        // ---------------- Button ----------------
        private void Select_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(App.Droid.Activities.ManageRoverBaseConfigActivity));
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new RoverBaseConfigParam() 
            { 
                typeActivity = GetType(),
                viewRoverConfigurationsType= ViewRoverConfigurationsType.ViewAndSelect,
                roverBaseType= BaseRover.Base
            }));
            StartActivityForResult(intent, AtomRequestCode.receiver_base_select);
        }

        // ------------ Item 1 frame ------------
        // ---------------- Button ----------------
        // --------------Layout1----------------
        private void rtkRadioLayout_Click(object sender, EventArgs e)
        {
            // Sends the current configPoco as JSON to the radio settings activity. The edited copy
            // comes back under receiver_base_rtk_radio and replaces configPoco entirely.
            Intent intent = new Intent(context, typeof(RtkRadioActivity));
            // ClearTop with SingleTop reuses an existing instance of the activity on the task
            // stack instead of stacking another one.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new RtkRtxParam()
            {
                baseRover = BaseRover.Base,
                rtkRtxPoco = configPoco,
                typeActivity = GetType()
            }));
            StartActivityForResult(intent, AtomRequestCode.receiver_base_rtk_radio);
        }

        /// <summary>
        /// Ticking a box only moves the check mark; configPoco's link settings change only through
        /// the settings activities or a loaded configuration.
        /// </summary>
        private void rtkRadioCheck_Click(object sender, EventArgs e)
        {
            CheckRtkRadio();
        }

        private void rtkNetworkLayout_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(RtkNetworkActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new RtkRtxParam()
            {
                baseRover = BaseRover.Base,
                rtkRtxPoco = configPoco,
                typeActivity = GetType()
            }));
            StartActivityForResult(intent, AtomRequestCode.receiver_base_rtk_network);
        }

        private void rtkNetworkCheck_Click(object sender, EventArgs e)
        {
            CheckRtkNetwork();
        }

        private void RtkBluetoothLayout_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(RtkBluetoothActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new RtkRtxParam()
            {
                baseRover = BaseRover.Base,
                rtkRtxPoco = configPoco,
                typeActivity = GetType()
            }));
            StartActivityForResult(intent, AtomRequestCode.receiver_base_rtk_bluetooth);
        }

        private void RtkBluetoothCheck_Click(object sender, EventArgs e)
        {
            CheckRtkBluetooth();
        }

        /// <summary>
        /// Unticks all three first, so exactly one link is ticked after each of these helpers.
        /// </summary>
        private void CheckRtkRadio()
        {
            UncheckAll();
            rtkRadioCheck.Checked = true;
        }

        private void CheckRtkNetwork()
        {
            UncheckAll();
            rtkNetworkCheck.Checked = true;
        }

        private void CheckRtkBluetooth()
        {
            UncheckAll();
            rtkBluetoothCheck.Checked = true;
        }

        private void UncheckAll()
        {
            rtkRadioCheck.Checked = false;
            rtkNetworkCheck.Checked = false;
            rtkBluetoothCheck.Checked = false;
        }

        // --------------Layout2----------------
        private void antennaType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedAntennaTypeItem = AntennaTypeItems[e.Position];
                }
            }
            catch (Exception error)
            {
                this.Logger().Error(error.ToString());
            }
        }

        /// <summary>
        /// Same pattern as the antenna-type handler; the model setter refreshes the measure-to list
        /// and the offset and measure-to rows.
        /// </summary>
        private void antennaModel_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedAntennaModelItem = AntennaModelItems[e.Position];
                }
            }
            catch (Exception error)
            {
                this.Logger().Error(error.ToString());
            }
        }

        /// <summary>
        /// Same pattern; the measure-to setter only reselects the spinner and stores the text.
        /// </summary>
        private void measureTo_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedMeasureToItem = MeasureToItems[e.Position];
                }
            }
            catch (Exception error)
            {
                this.Logger().Error(error.ToString());
            }
        }

        /// <summary>
        /// Same pattern; the coordinate-type setter also switches which coordinate table is
        /// visible.
        /// </summary>
        private void coorType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedCoorTypeItem = CoorTypeItems[e.Position];
                }
            }
            catch (Exception error)
            {
                this.Logger().Error(error.ToString());
            }
        }

        private void ClearBaseSiteSetting()
        {
            longitude.AngleText = string.Empty;
            latitude.AngleText = string.Empty;
            height.DistanceText = string.Empty;

            north.DistanceText = string.Empty;
            east.DistanceText = string.Empty;
            elevation.DistanceText = string.Empty;

            x.DistanceText = string.Empty;
            y.DistanceText = string.Empty;
            z.DistanceText = string.Empty;
        }

        /// <summary>
        /// Checks the antenna inputs in a fixed order: model chosen, offsets, measure-to, height,
        /// then height range. It shows an alert and returns false at the first failure. Validate
        /// and the point fragment's pre-measure callback both call it.
        /// </summary>
        private bool IsAntennaParametersValid()
        {
            if (SelectedAntennaModelItem == null || (SelectedAntennaModelItem != null && string.IsNullOrWhiteSpace(SelectedAntennaModelItem)))
            {
                BasePopupMethods.AlertOK(context, Resource.String.baseList_warning1);
                return false;
            }
            // 不知道天线类型才需要输入偏移值
            if (AtomAntennaMethods.IsDefinedAntenna(context.Resources, SelectedAntennaTypeItem, SelectedAntennaModelItem))
            {
                // Only in this branch must both offset fields hold a number; other antennas take
                // their offsets from the model.
                if (hOffset.DistanceText.IsNullWhiteSpaceOrNaN() || vOffset.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    BasePopupMethods.AlertOK(context, Resource.String.antenna_warning1);
                    return false;
                }
            }
            if (string.IsNullOrWhiteSpace(SelectedMeasureToItem))
            {
                BasePopupMethods.AlertOK(context, Resource.String.antenna_height_below_marks);
                return false;
            }
            if (antennaHeight.DistanceText.IsNullWhiteSpaceOrNaN())
            {
                BasePopupMethods.AlertOK(context, Resource.String.antenna_warning2);
                return false;
            }
            // Parsed only after the NaN/blank check above, so aHeight comes from text already
            // accepted as a number.
            double aHeight = antennaHeight.DistanceText.DoubleParse();

            if (AtomAntennaMethods.IsDefinedAntenna(context.Resources, SelectedAntennaTypeItem, SelectedAntennaModelItem))
            {
                // For this branch the range check uses the typed horizontal offset rather than a
                // model.
                if (!AtomValidateMethods.IsAntennaHeightInRange(context, context.Resources, hOffset.DistanceText.DoubleParse(), aHeight))
                {
                    return false;
                }
            }
            else
            {
                // Picks the model by comparing the type text with the internal-antenna string, so
                // any other type text maps to the external model, even a null one.
                AntennaModel antennaInfo = selectedAntennaTypeItem == Resources.GetString(Resource.String.rover_receiver_internal_antenna) ? antennaInfoInternal : antennaInfoExternal;
                if (!AtomValidateMethods.IsAntennaHeightInRange(context, context.Resources, antennaInfo, SelectedMeasureToItem, aHeight))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Saves the form as a named configuration. It hides the keyboard, requires a name,
        /// validates, copies the form into configPoco through BaseConfig, and then updates or adds
        /// depending on whether the trimmed name is already listed. The overwrite needs a
        /// confirmation. Errors are logged.
        /// </summary>
        private void save_Click(object sender, EventArgs e)
        {
            try
            {
                context.HideKeyboard(((Activity)Activity).CurrentFocus);

                if (string.IsNullOrWhiteSpace(configName.Text))
                {
                    BasePopupMethods.AlertOK(context, Resource.String.manage_config_warning2);
                    return;
                }

                // Validate must run before BaseConfig, because it is what guarantees configPoco is
                // not null and has a link configured.
                if (!Validate())
                {
                    return;
                }

                if (!BaseConfig())
                {
                    return;
                }

                string name = configName.Text.Trim();
                // The name is matched after trimming, so " Base1 " counts as a duplicate of
                // "Base1".
                if (configList.Select(t => t.Name).ToList().IsStringExist(name))
                {
                    BasePopupMethods.AlertConfirm(context, Resource.String.manage_config_hint, Resource.String.manage_config_warning3,
                        () =>
                        {
                            // Returning true from the confirm callback is passed back to
                            // AlertConfirm; the null argument gives the cancel choice no action.
                            UpdateConfig(name);
                            return true;
                        }, null);
                }
                else
                {
                    SaveConfig(name);
                }
            }
            catch (Exception exp)
            {
                this.Logger().Error(exp.ToString());
            }
        }

        /// <summary>
        /// Stamps the name and the connected receiver's name and serial number onto configPoco,
        /// then asks the service to update it, showing a toast on success or an alert on failure.
        /// </summary>
        private void UpdateConfig(string name)
        {
            try
            {
                configPoco.Name = name;

                if (instrumentProperty != null)
                {
                    configPoco.ReceiverName = instrumentProperty.Name;
                    configPoco.ReceiverSerialNumber = instrumentProperty.SerialNumber;
                }

                if (PlateauService.receiverService.UpdateBaseConfig(configPoco))
                {
                    BasePopupMethods.ToastShow(context, Resource.String.manage_config_update_ok, ToastLength.Short);
                }
                else
                {
                    BasePopupMethods.AlertOK(context, Resource.String.manage_config_update_fail);
                }
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// Like UpdateConfig but adds a new record. On success the config joins configList, so
        /// saving again under the same name takes the update path.
        /// </summary>
        private void SaveConfig(string name)
        {
            configPoco.Name = name;

            if (instrumentProperty != null)
            {
                configPoco.ReceiverName = instrumentProperty.Name;
                configPoco.ReceiverSerialNumber = instrumentProperty.SerialNumber;
            }

            if (PlateauService.receiverService.AddBaseConfig(configPoco))
            {
                BasePopupMethods.ToastShow(context, Resource.String.manage_config_save_ok, ToastLength.Short);
                configList.Add(configPoco);
            }
            else
            {
                BasePopupMethods.AlertOK(context, Resource.String.manage_config_save_fail);
            }
        }

        /// <summary>
        /// Checks in order: each ticked link has its settings, at least one link is set at all,
        /// antenna inputs are valid, a base index is given, and the visible coordinate table is
        /// filled. It shows one alert and returns false at the first failure.
        /// </summary>
        private bool Validate()
        {
            // 呼通设备时需检查网络设置
            if (rtkRadioCheck.Checked)
            {
                if (configPoco == null || configPoco.RtkRadio == null)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.warning_whether_set_rover_RTK_radio);
                    return false;
                }
            }

            if (rtkNetworkCheck.Checked)
            {
                if (configPoco == null || configPoco.RtkNetwork == null)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.warning_whether_set_rover_RTK_network);
                    return false;
                }
            }

            if (rtkBluetoothCheck.Checked)
            {
                if (configPoco == null || configPoco.RtkBluetooth == null)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.warning_whether_set_rover_RTK_bluetooth);
                    return false;
                }
            }

            // This also rejects a null configPoco when no box is ticked, so a true result always
            // means configPoco exists with at least one link set.
            if (configPoco == null || (configPoco != null && configPoco.RtkRadio == null && configPoco.RtkNetwork == null && configPoco.RtkBluetooth == null))
            {
                BasePopupMethods.AlertOK(context, Resource.String.station_warning1);
                return false;
            }

            if (!IsAntennaParametersValid())
            {
                return false;
            }

            if (baseIndex.RangeText.IsNullWhiteSpaceOrNaN())
            {
                BasePopupMethods.AlertOK(context, Resource.String.manage_config_warning1);
                return false;
            }
            // Only the fields of the selected coordinate type are checked; a coordinate-type text
            // matching none of the three skips this step.
            if (SelectedCoorTypeItem == Resources.GetString(Resource.String.coordinateType_BLH))
            {
                if (longitude.AngleText.IsNullWhiteSpaceOrNaN() || latitude.AngleText.IsNullWhiteSpaceOrNaN() || height.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    BasePopupMethods.AlertOK(context, Resource.String.manage_station_warning_base_and_coordinate);
                    return false;
                }
            }
            else if (SelectedCoorTypeItem == Resources.GetString(Resource.String.coordinateType_NEH))
            {
                if (north.DistanceText.IsNullWhiteSpaceOrNaN() || east.DistanceText.IsNullWhiteSpaceOrNaN() || elevation.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    BasePopupMethods.AlertOK(context, Resource.String.manage_station_warning_base_and_coordinate);
                    return false;
                }
            }
            else if (SelectedCoorTypeItem == Resources.GetString(Resource.String.coordinateType_XYZ))
            {
                if (x.DistanceText.IsNullWhiteSpaceOrNaN() || y.DistanceText.IsNullWhiteSpaceOrNaN() || z.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    BasePopupMethods.AlertOK(context, Resource.String.manage_station_warning_base_and_coordinate);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Starts the base. It validates, checks the device network for network RTK, builds the
        /// base settings and calls StartRtkRtx with the current instrument series. The result is
        /// reported from a continuation while the progress dialog is shown.
        /// </summary>
        private void start_Click(object sender, EventArgs e)
        {
            try
            {
                context.HideKeyboard(((Activity)Activity).CurrentFocus);

                if (!Validate())
                {
                    return;
                }

                // Read after Validate, which ensures configPoco is not null here.
                if (configPoco.LinkParameterType == LinkParameterType.NetworkRTK)
                {
                    if (!context.ValidateNetwork())
                    {
                        return;
                    }
                }

                // BaseConfig can still reject the input (antenna setup, NaN height, base index),
                // so starting waits until it returns true.
                if (!BaseConfig())
                {
                    return;
                }

                // FromCurrentSynchronizationContext runs the continuation on the UI thread that
                // attached it, which the dialog and popup calls need.
                PlateauService.receiverService.StartRtkRtx(configPoco, PlateauService.instrumentService.CurrentInstrumentSerie)
                        .ContinueWith(t =>
                        {
                            progressStart.Dismiss();
                            // A faulted or cancelled task falls through to the generic
                            // start-failure alert without reading Result, which would throw.
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                if (t.Result.IsSuccess())
                                {
                                    // After a successful start, only an external antenna with a
                                    // known model is also sent to the receiver by its type code.
                                    if (configPoco.baseConfig.Antenna.HasModel && !configPoco.baseConfig.Antenna.IsInternal)
                                    {
                                        PlateauService.receiverService.SetAntenna(configPoco.baseConfig.Antenna.AntennaModel.TypeCode, string.Empty);
                                    }
                                    BasePopupMethods.ToastShow(context, Resource.String.manage_station_start_ok, ToastLength.Short);
                                }
                                else
                                {
                                    // Specific return codes get their own alert; any other failure
                                    // code gets the generic start-failure message.
                                    ReturnCode rc = t.Result;
                                    if (rc == ReturnCode.InitializeContextFailed)
                                        BasePopupMethods.AlertOK(context, Resource.String.manage_station_stop_fail1);
                                    else if (rc == ReturnCode.InitializeStationFailed)
                                        BasePopupMethods.AlertOK(context, Resource.String.manage_station_stop_fail2);
                                    else if (rc == ReturnCode.ProvideOptionsFailed)
                                        BasePopupMethods.AlertOK(context, Resource.String.manage_station_stop_fail3);
                                    else if (rc == ReturnCode.LaserLockFailed)
                                        BasePopupMethods.AlertOK(context, Resource.String.manage_station_stop_fail4);
                                    else if (rc == ReturnCode.Failed)
                                        BasePopupMethods.AlertOK(context, Resource.String.manage_station_stop_fail5);
                                    else
                                        BasePopupMethods.AlertOK(context, Resource.String.manage_station_start_fail);
                                }
                            }
                            else
                            {
                                BasePopupMethods.AlertOK(context, Resource.String.manage_station_start_fail);
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());

                // Shown after the continuation is attached. If the task finishes first, the
                // continuation still waits for the UI thread, so Dismiss runs after Show.
                progressStart.Show();
            }
            catch (Exception exp)
            {
                // If setup threw before or after showing the dialog, it is closed here so it does
                // not stay on screen.
                if (progressStart.IsShowing)
                {
                    progressStart.Dismiss();
                }

                this.Logger().Error(exp.ToString());
            }
        }

        /// <summary>
        /// Copies the form into configPoco: receiver identity, a new base setting with antenna and
        /// reduced height, base index, site name, coordinate type and the BLH of currPoint. It
        /// returns false with an alert when the antenna, height or index is rejected. It requires
        /// configPoco to be non-null.
        /// </summary>
        private bool BaseConfig()
        {
            if (instrumentProperty != null)
            {
                configPoco.ReceiverName = instrumentProperty.Name;
                configPoco.ReceiverSerialNumber = instrumentProperty.SerialNumber;
            }

            // A new BaseConfig each call replaces any earlier one, so nothing from a previously
            // loaded base setting survives unless the form shows it.
            configPoco.baseConfig = new BaseConfig();
            configPoco.baseConfig.Antenna = new Antenna();
            // Picks the model by comparing the type text with the internal-antenna string, the
            // same choice IsAntennaParametersValid makes.
            configPoco.baseConfig.Antenna.AntennaModel = selectedAntennaTypeItem == Resources.GetString(Resource.String.rover_receiver_internal_antenna) ? antennaInfoInternal : antennaInfoExternal;
            configPoco.baseConfig.Antenna.MeasureTo = AtomTypeParseMethods.GetRealName(AntennaModelConst.MeasureToList, Resources, SelectedMeasureToItem);
            configPoco.baseConfig.Antenna.AntennaHeight = antennaHeight.DistanceText.DoubleParse();
            if (!AtomAntennaMethods.ConfigureAntennaModel(configPoco.baseConfig.Antenna, context, SelectedAntennaTypeItem, SelectedAntennaModelItem, SelectedMeasureToItem,
                    MeasureToItems, hOffset.DistanceText, vOffset.DistanceText, antennaHeight.DistanceText,
                    antennaInfoInternal, antennaInfoExternal, measureMethods))
            {
                return false;
            }

            if (configPoco.baseConfig.Antenna.HasModel)
            {
                // The stored real height is the negated result of GetAntennaHeightOffset, computed
                // from the model type code and measure-to point.
                configPoco.baseConfig.AntennaRealHeight = -PlateauService.antennaService.GetAntennaHeightOffset(configPoco.baseConfig.Antenna.AntennaModel.TypeCode,
                configPoco.baseConfig.Antenna.MeasureTo,
                configPoco.baseConfig.Antenna.AntennaHeight);
            }
            else
            {
                // Without a model, the offset comes from the typed horizontal and vertical offsets
                // instead, and is negated the same way.
                configPoco.baseConfig.AntennaRealHeight = -PlateauService.antennaService.GetAntennaHeightOffset(configPoco.baseConfig.Antenna.HOffset,
                    configPoco.baseConfig.Antenna.VOffset,
                    configPoco.baseConfig.Antenna.AntennaHeight);
            }

            // double.Equals, unlike ==, reports NaN as equal to NaN, so this does catch a NaN
            // height.
            if (configPoco.baseConfig.AntennaRealHeight.Equals(double.NaN))
            {
                BasePopupMethods.AlertOK(context, Resource.String.manage_config_warning5);
                return false;
            }

            int index = 0;
            // A text that does not parse as an integer is rejected with its own alert, and the
            // base index is left unchanged.
            if (ValueParseMethods.IntTryParse(baseIndex.RangeText.Trim(), out index))
            {
                if (configPoco.CorrectionDataSourceType == CorrectionDataSourceType.External_RTKOverRadio)
                {
                    string broadcastFormat = string.Empty;
                    if (configPoco.LinkParameterType == LinkParameterType.Internal)
                    {
                        broadcastFormat = configPoco.RtkRadio.InternalRadio.BroadcastFormat;
                    }
                    else if (configPoco.LinkParameterType == LinkParameterType.External)
                    {
                        broadcastFormat = configPoco.RtkRadio.ExternalRadio.BroadcastFormat;
                    }
                    // Radio formats CMR, CMR+ and RTCM 2.3 limit the index: 31 passes and 32 is
                    // refused. Other formats, and the network and Bluetooth links, take any parsed
                    // integer.
                    if (broadcastFormat == CorrectionDataFormatString.CMR
                     || broadcastFormat == CorrectionDataFormatString.CMRPLUS
                     || broadcastFormat == CorrectionDataFormatString.RTCM23)
                    {
                        if (index > 31)
                        {
                            BasePopupMethods.AlertOK(context, Resource.String.manage_config_warning4);
                            return false;
                        }
                    }
                }

                configPoco.baseConfig.BaseIndex = index;
            }
            else
            {
                BasePopupMethods.AlertOK(context, Resource.String.manage_config_warning11);
                return false;
            }
            // The stored position always comes from currPoint's latitude, longitude and height;
            // BaseSiteType records only which form the user was viewing.
            configPoco.baseConfig.BaseSiteName = baseSite.Text.Trim();
            configPoco.baseConfig.BaseSiteType = AtomTypeParseMethods.GetCoordinateTypeByString(Resources, SelectedCoorTypeItem, Resource.String.coordinateType_BLH, Resource.String.coordinateType_XYZ);
            configPoco.baseConfig.Longitude = currPoint.Longitude;
            configPoco.baseConfig.Latitude = currPoint.Latitude;
            configPoco.baseConfig.Height = currPoint.Height;

            return true;
        }

        /// <summary>
        /// Stops the base. If no survey is running (not started or stopped), it disconnects the
        /// correction source for configPoco's link type; otherwise it stops RTK. Both report from a
        /// UI-thread continuation that dismisses the progress dialog.
        /// </summary>
        private void stop_Click(object sender, EventArgs e)
        {
            try
            {
                context.HideKeyboard(((Activity)Activity).CurrentFocus);

                // Shown before the call. If configPoco is null, the dereference below throws and
                // the catch block closes the dialog again.
                progressStop.Show();

                if (PlateauService.receiverService.SurveyState == GnssSurveyState.NotStarted || PlateauService.receiverService.SurveyState == GnssSurveyState.Stopped)
                {
                    PlateauService.receiverService.DisconnectCorrectionSourceAsync(configPoco.LinkParameterType)
                        .ContinueWith(x =>
                        {
                            progressStop.Dismiss();
                            if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                            {
                                if (x.Result.IsSuccess())
                                {
                                    BasePopupMethods.ToastShow(context, Resource.String.manage_station_stop_ok, ToastLength.Short);
                                }
                                else
                                {
                                    BasePopupMethods.AlertOK(context, Resource.String.manage_station_stop_fail);
                                }
                            }
                            else
                            {
                                BasePopupMethods.AlertOK(context, Resource.String.manage_station_stop_fail);
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    PlateauService.receiverService.StopRTK()
                        .ContinueWith(x =>
                        {
                            progressStop.Dismiss();
                            if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                            {
                                // StopRTK yields a bool, unlike the disconnect call above, whose
                                // ReturnCode is checked with IsSuccess.
                                if (x.Result)
                                {
                                    BasePopupMethods.ToastShow(context, Resource.String.manage_station_stop_ok, ToastLength.Short);
                                }
                                else
                                {
                                    BasePopupMethods.AlertOK(context, Resource.String.manage_station_stop_fail);
                                }
                            }
                            else
                            {
                                BasePopupMethods.AlertOK(context, Resource.String.manage_station_stop_fail);
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
            catch (Exception exp)
            {
                if (progressStop.IsShowing)
                {
                    progressStop.Dismiss();
                }

                this.Logger().Error(exp.ToString());
            }
        }

        /// <summary>
        /// List behind the antenna-type spinner; InitAntenna replaces its contents through the
        /// adapter helpers.
        /// </summary>
        public List<string> AntennaTypeItems { get => antennaTypeItems; set => antennaTypeItems = value; }
        /// <summary>
        /// The setter first asks the spinner to select the value's index. Only if that succeeds
        /// does it store the value and run SelectedAntennaTypeHandler, which refreshes the
        /// antenna-model list. A value not in the list leaves field and spinner unchanged.
        /// </summary>
        public string SelectedAntennaTypeItem
        {
            get
            {
                return selectedAntennaTypeItem;
            }
            set
            {
                if (antennaType.SetSpinnerSelection(AntennaTypeItems.GetConstIndex(value)))
                {
                    selectedAntennaTypeItem = value;
                    AtomAntennaMethods.SelectedAntennaTypeHandler(Resources, AntennaModelItems, antennaModelAdapter,
                    selectedAntennaTypeItem, antennaInfoInternal, instrumentType, instrumentProperty, true);
                }
            }
        }

        /// <summary>
        /// List behind the antenna-model spinner, refilled whenever the antenna type changes.
        /// </summary>
        public List<string> AntennaModelItems { get => antennaModelItems; set => antennaModelItems = value; }
        /// <summary>
        /// The setter selects the model in the spinner and, on success, runs
        /// SelectAntennaModelHandler. That handler gets both model fields by ref, refreshes the
        /// measure-to list and controls the measure-to and offset rows. Setting the type before the
        /// model matters, because the type decides which list the model is found in.
        /// </summary>
        public string SelectedAntennaModelItem
        {
            get
            {
                return selectedAntennaModelItem;
            }

            set
            {
                if (antennaModel.SetSpinnerSelection(AntennaModelItems.GetConstIndex(value)))
                {
                    selectedAntennaModelItem = value;
                    AtomAntennaMethods.SelectAntennaModelHandler(Resources, selectedAntennaModelItem, selectedAntennaTypeItem,
                        ref antennaInfoInternal, ref antennaInfoExternal, MeasureToItems, measureToAdapter,
                        instrumentType, instrumentProperty, measureToRow, hOffsetRow, vOffsetRow);
                }
            }
        }

        /// <summary>
        /// The setter stores the value only when it is in MeasureToItems and the spinner accepts
        /// it; unlike the other setters it triggers nothing further.
        /// </summary>
        public string SelectedMeasureToItem
        {
            get
            {
                return selectedMeasureToItem;
            }
            set
            {
                if (measureTo.SetSpinnerSelection(MeasureToItems.GetConstIndex(value)))
                {
                    selectedMeasureToItem = value;
                }
            }
        }

        /// <summary>
        /// On a successful spinner selection, the setter shows the table for the chosen type, hides
        /// the other two, and points the site-name field's next-focus at the first field of that
        /// table.
        /// </summary>
        public string SelectedCoorTypeItem
        {
            get { return selectedCoorTypeItem; }
            set
            {
                if (coorType.SetSpinnerSelection(CoorTypeItems.GetConstIndex(value)))
                {
                    selectedCoorTypeItem = value;
                    if (selectedCoorTypeItem == Resources.GetString(Resource.String.coordinateType_BLH))
                    {
                        blhTable.Visibility = ViewStates.Visible;
                        nehTable.Visibility = ViewStates.Gone;
                        xyzTable.Visibility = ViewStates.Gone;
                        baseSite.NextFocusForwardId = Resource.Id.latitude;
                    }
                    else if (selectedCoorTypeItem == Resources.GetString(Resource.String.coordinateType_NEH))
                    {
                        blhTable.Visibility = ViewStates.Gone;
                        nehTable.Visibility = ViewStates.Visible;
                        xyzTable.Visibility = ViewStates.Gone;
                        baseSite.NextFocusForwardId = Resource.Id.north;
                    }
                    else if (selectedCoorTypeItem == Resources.GetString(Resource.String.coordinateType_XYZ))
                    {
                        blhTable.Visibility = ViewStates.Gone;
                        nehTable.Visibility = ViewStates.Gone;
                        xyzTable.Visibility = ViewStates.Visible;
                        baseSite.NextFocusForwardId = Resource.Id.x;
                    }
                }
            }
        }

        /// <summary>
        /// Handles results from the three link-settings activities and the configuration picker;
        /// only Result.Ok is acted on. Deserialisation or lookup errors are logged.
        /// </summary>
        public override void OnActivityResult(int requestCode, int result, Intent data)
        {
            var resultCode = (Result)result;
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.receiver_base_rtk_radio)
                {
                    if (resultCode == Result.Ok)
                    {
                        // The returned JSON replaces configPoco as a whole, including link,
                        // antenna and base settings, but only the link checkbox is refreshed; the
                        // antenna and site views keep what they showed.
                        RtkRtxPoco rtkRtxPoco = JsonConvert.DeserializeObject<RtkRtxPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        configPoco = rtkRtxPoco;
                        CheckRtkRadio();
                    }
                }
                else if (requestCode == AtomRequestCode.receiver_base_rtk_network)
                {
                    if (resultCode == Result.Ok)
                    {
                        RtkRtxPoco rtkRtxPoco = JsonConvert.DeserializeObject<RtkRtxPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        configPoco = rtkRtxPoco;
                        CheckRtkNetwork();
                    }
                }
                else if (requestCode == AtomRequestCode.receiver_base_rtk_bluetooth)
                {
                    if (resultCode == Result.Ok)
                    {
                        RtkRtxPoco rtkRtxPoco = JsonConvert.DeserializeObject<RtkRtxPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        configPoco = rtkRtxPoco;
                        CheckRtkBluetooth();
                    }
                }
                else if (requestCode == AtomRequestCode.receiver_base_select)
                {
                    if (resultCode == Result.Ok)
                    {
                        NamePoco tempPoco = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        // The picker returns only a name record; the full configuration is fetched
                        // from the service and then loaded into every view through LoadConfig.
                        RtkRtxPoco rtkRtxPoco = PlateauService.receiverService.GetBaseConfig(tempPoco);
                        LoadConfig(rtkRtxPoco);
                    }
                }
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// A point chosen from the job is shown as is and becomes currPoint, with no antenna
        /// correction applied.
        /// </summary>
        private void StartPointFragment_OnLoadPoint(PointPoco obj)
        {
            LoadPoint(obj);
        }

        /// <summary>
        /// Runs before the picker measures a base. With valid antenna inputs it returns the typed
        /// antenna height, the negated height correction, isGridCoor and the job. With invalid
        /// inputs, or on an exception, it returns null instead.
        /// </summary>
        private Tuple<double, double, bool, JobPoco> StartPointFragment_OnBeforeMeasureBase()
        {
            try
            {
                if (!IsAntennaParametersValid())
                {
                    return null;
                }
                return new Tuple<double, double, bool, JobPoco>(antennaHeight.DistanceText.DoubleParse(), -PlateauService.positionService.GetHeightCorrection(), isGridCoor, jobPoco);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Builds an Antenna from the form. The real height uses baseAntennaHeight, the height
        /// reported with the measurement, while antenna.AntennaHeight holds the typed field; the
        /// real height is negated as in BaseConfig.
        /// </summary>
        private void GetAntennaAndAntennRealHeight(double baseAntennaHeight, out Antenna antenna, out double antennaRealHeight)
        {
            antenna = new Antenna();
            antenna.MeasureTo = AtomTypeParseMethods.GetRealName(AntennaModelConst.MeasureToList, Resources, SelectedMeasureToItem);
            antenna.AntennaHeight = antennaHeight.DistanceText.DoubleParse();

            AtomAntennaMethods.ConfigureAntennaModel(antenna, context, SelectedAntennaTypeItem, SelectedAntennaModelItem,
                SelectedMeasureToItem, MeasureToItems, hOffset.DistanceText, vOffset.DistanceText, antennaHeight.DistanceText,
            antennaInfoInternal, antennaInfoExternal, measureMethods);
            if (antenna.HasModel)
            {
                antennaRealHeight = -PlateauService.antennaService.GetAntennaHeightOffset(antenna.AntennaModel.TypeCode,
                    AtomTypeParseMethods.GetRealName(AntennaModelConst.MeasureToList, Resources, SelectedMeasureToItem), baseAntennaHeight);
            }
            else
            {
                antennaRealHeight = -PlateauService.antennaService.GetAntennaHeightOffset(antenna.HOffset,
                    antenna.VOffset, baseAntennaHeight);
            }
        }

        /// <summary>
        /// Adds an antenna record to the active job, but only when an instrument property is known.
        /// A record is added only if none exists under the name built from the receiver serial,
        /// antenna number and real height, so remeasuring with the same antenna setup adds no
        /// duplicate.
        /// </summary>
        private void SaveAntennaRecord(Antenna antenna, double antennaRealHeight)
        {
            if (PlateauService.jobService.ActiveJob != null && instrumentProperty != null)
            {
                // The antenna number is the id from GetAntennaId, written with invariant
                // formatting so the record name does not depend on the device locale.
                string antennaNumber = AtomAntennaMethods.GetAntennaId(antenna).ToString(CultureInfo.InvariantCulture);

                if (PlateauService.dataEnvironmentService.GetAntennaRecord(ServiceMethod.GetAntennaRecordName(instrumentProperty.SerialNumber, antennaNumber, antennaRealHeight), PlateauService.jobService.ActiveJob) == null)
                {
                    PlateauService.dataEnvironmentService.AddAntennaRecord(new AntennaRecord
                    {
                        ReceiverSerialNumber = instrumentProperty.SerialNumber,
                        AntennaType = antenna.AntennaModel == null ? string.Empty : antenna.AntennaModel.Name,
                        AntennaSerialNumber = antenna.IsInternal ? instrumentProperty.AntennaSerialNumber : string.Empty,
                        AntennaNumber = antennaNumber,
                        AntennaMeasurementMethod = antenna.MeasureTo,
                        AntennaMethod = antenna.MeasureMethodOriginal.Last().ToString(),
                        AntennaTapeAdjustment = 0,
                        AntennaHorizontalOffset = antenna.HasModel ? PlateauService.antennaService.GetHOffsetWithMethod(antenna.AntennaModel.TypeCode, antenna.MeasureTo) : antenna.HOffset,
                        AntennaVerticalOffset = antenna.HasModel ? PlateauService.antennaService.GetVOffsetWithMethod(antenna.AntennaModel.TypeCode, antenna.MeasureTo) : antenna.VOffset,
                        MeasureHeight = antenna.AntennaHeight,
                        MeasurementType = "Raw",
                        ReducedHeight = antennaRealHeight,
                        TimeStamp = DateTime.UtcNow
                    }, PlateauService.jobService.ActiveJob);
                }
            }
        }

        /// <summary>
        /// Handles a base point measured by the picker. It enforces the trial point limit, applies
        /// the antenna and height corrections, derives XYZ and grid values, names the point and
        /// saves it into the job, then shows it. A point with NaN latitude or longitude is ignored.
        /// </summary>
        private void StartPointFragment_OnLoadMeasuredBaseSite(PointPoco pointLoad, double baseAntennaHeight)
        {
            try
            {
                if (App.Droid.License.LicenseManager.Instance().IsTrialMode)
                {
                    var totalPointNumber = PlateauService.dataService.GetPointsNumberOfJob(jobPoco,
                        AtomMiscMethods.IsDataOrderDesending(),
                        PlateauService.coordSysService.DefaultCrs);

                    // In trial mode the next point must keep the job below the limit. With a limit
                    // of 50, a job holding 49 points gives 49 + 1 >= 50, so the measurement is
                    // refused.
                    if (totalPointNumber + 1 >= TrialVersionLimitation.PointNumberInJob)
                    {
                        AtomTrialMethods.ShowPointNumberExceed(context);
                        return;
                    }
                }
                if (pointLoad != null && !double.IsNaN(pointLoad.Longitude) && !double.IsNaN(pointLoad.Latitude))
                {
                    Antenna antenna;
                    double antennaRealHeight;
                    GetAntennaAndAntennRealHeight(baseAntennaHeight, out antenna, out antennaRealHeight);
                    SaveAntennaRecord(antenna, antennaRealHeight);
                    // Worked example: measured height 100.0, height correction 0.1, real height
                    // -1.5 gives 100.0 - 0.1 - (-1.5) = 101.4.
                    pointLoad.Height = pointLoad.Height - PlateauService.positionService.GetHeightCorrection() - antennaRealHeight;
                    
                    // XYZ is computed through the default CRS from the corrected latitude,
                    // longitude and height, so it matches the new Height.
                    double[] xyz = PlateauService.coordSysService.Transform(PlateauService.coordSysService.DefaultCrs, new double[] { pointLoad.Latitude, pointLoad.Longitude, pointLoad.Height },
                    CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.XYZ);
                    pointLoad.X = xyz[0];
                    pointLoad.Y = xyz[1];
                    pointLoad.Z = xyz[2];
                    // Random.Next(10000) gives 0 to 9999. An empty site name, or one already
                    // containing "BaseSite_", gives a fresh "BaseSite_NNNN", so repeated measuring
                    // does not stack suffixes. A name such as "Pier" gives "Pier_NNNN".
                    string tmp = "BaseSite_";
                    if (string.IsNullOrWhiteSpace(baseSite.Text) || baseSite.Text.Contains(tmp))
                    {
                        pointLoad.Name = tmp + (new Random()).Next(10000);
                    }
                    else
                    {
                        pointLoad.Name = baseSite.Text + "_" + (new Random()).Next(10000);
                    }

                    // Without a job the point is only shown, not saved.
                    if (jobPoco != null)
                    {
                        pointLoad.Code = string.Empty;
                        pointLoad.SourceType = FeatureSourceType.SurveyGNSS;
                        pointLoad.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(pointLoad.SourceType, jobPoco.DataSetList);
                        // Grid values are filled only for grid-coordinate jobs, through the job
                        // CRS rather than the default one.
                        if (isGridCoor)
                        {
                            double[] grid = PlateauService.coordSysService.Transform(crs, new double[] { pointLoad.Latitude, pointLoad.Longitude, pointLoad.Height },
                            CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.NORTH_EAST_ELEVATION);
                            pointLoad.North = grid[0];
                            pointLoad.East = grid[1];
                            pointLoad.Elevation = grid[2];
                        }

                        pointLoad.PointCreationType = PointCreationType.MeasuredTopoPoint;
                        pointLoad.NumberOfPositionsUsed = 1;
                        // If the link names cannot be set, the method returns before saving and
                        // the point is not shown either.
                        if (!AtomPositionMethods.ConfigGpsPositionLinkNames(context, pointLoad, new AntennaPoco { antenna = antenna }))
                        {
                            return;
                        }

                        // A failed save shows the failure details, but the point is still
                        // displayed and becomes currPoint below.
                        NamePoco savePoint = PlateauService.dataService.SavePoint(pointLoad, crs, PlateauService.coordSysService.DefaultCrs, isGridCoor, antennaRealHeight, true);
                        if (!savePoint.Status.IsSuccess())
                        {
                            context.ShowSaveFailResult(savePoint, Resource.String.manage_station_save_warning1);
                        }
                    }

                    LoadPoint(pointLoad);
                }
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// Writes all nine coordinates with invariant formatting, then keeps the point in
        /// currPoint, which BaseConfig reads when building the base settings.
        /// </summary>
        private void LoadPoint(PointPoco pointLoad)
        {
            baseSite.Text = pointLoad.Name;
            north.DistanceText = pointLoad.North.ToString(CultureInfo.InvariantCulture);
            east.DistanceText = pointLoad.East.ToString(CultureInfo.InvariantCulture);
            elevation.DistanceText = pointLoad.Elevation.ToString(CultureInfo.InvariantCulture);
            latitude.AngleText = pointLoad.Latitude.ToString(CultureInfo.InvariantCulture);
            longitude.AngleText = pointLoad.Longitude.ToString(CultureInfo.InvariantCulture);
            height.DistanceText = pointLoad.Height.ToString(CultureInfo.InvariantCulture);
            x.DistanceText = pointLoad.X.ToString(CultureInfo.InvariantCulture);
            y.DistanceText = pointLoad.Y.ToString(CultureInfo.InvariantCulture);
            z.DistanceText = pointLoad.Z.ToString(CultureInfo.InvariantCulture);

            currPoint = pointLoad;
        }
    }
}
