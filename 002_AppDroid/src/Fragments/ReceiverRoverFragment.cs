/*
 * Rover correction-source screen. The user picks one of five correction sources, edits each
 * source's settings in a child activity, saves or updates named rover configurations, and starts
 * or stops corrections on the receiver. The shared configPoco holds the configuration being
 * edited. A child activity's result, a chosen saved configuration or the default configuration
 * replaces it, and Validate, save, start and stop all act on it. Which rows are visible follows
 * the instrument capability, which is reloaded when the instrument connects or disconnects. Start
 * and stop may first disconnect the radio and read radio channels. Their task continuations then
 * run on the UI synchronization context. Starting GPS corrections for a job that broadcasts RTCM
 * also arms a one-shot wait for datum RTCM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using App.Droid.Activities;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using static Brimeto.Ems.Cross.Log;
using Result = Android.App.Result;

namespace App.Droid.Fragments
{
    public class ReceiverRoverFragment : AtomV4BaseFragment
    {
        private EditText configName;
        private ImageButton select;

        private RelativeLayout rtkRadioLayout;
        private CheckBox rtkRadioCheck;
        private ImageView rtkRadioGo;

        private RelativeLayout rtkNetworkLayout;
        private CheckBox rtkNetworkCheck;
        private ImageView rtkNetworkGo;

        private RelativeLayout rtkBluetoothLayout;
        private CheckBox rtkBluetoothCheck;
        private ImageView rtkBluetoothGo;

        private RelativeLayout rtxLayout;
        private CheckBox rtxCheck;
        private ImageView rtxGo;

        private RelativeLayout teriasatLayout;
        private CheckBox teriasatCheck;
        private ImageView teriasatGo;

        private Button start;
        private Button stop;
        private Button save;

        private ProgressDialogView progress;
        private ProgressDialogView progressStart;
        private ProgressDialogView progressStop;
        private ProgressDialogView progressBroadcastRtcm;

        /// <summary>
        /// Names of the saved rover configurations, used by save_Click to detect a duplicate name.
        /// InitConfigHandler replaces the whole list, and SaveConfig appends to it after a
        /// successful add.
        /// </summary>
        private List<NamePoco> configList;
        /// <summary>
        /// Configuration currently being edited. It is null until a default or selected
        /// configuration loads or a child editor returns one. Validate returning true guarantees it
        /// is non-null.
        /// </summary>
        private RtkRtxPoco configPoco;

        /// <summary>
        /// Name and serial number of the connected instrument. These are stamped onto
        /// configurations before save, update and start, and LoadConfig compares them with a loaded
        /// configuration. It may be null, in which case stamping and comparing are skipped.
        /// </summary>
        private Brimeto.Ems.Definition.InstrumentProperty instrumentProperty;
        /// <summary>
        /// Capability of the connected receiver. It drives row visibility in InitConfigHandler and
        /// the radio-channel check in StopRadioIsNeeded.
        /// </summary>
        private Brimeto.Ems.Definition.GnssInstrumentCapability instrumentCapbility;

        /// <summary>
        /// One-shot timer that bounds the wait for datum RTCM after a start. It is created lazily
        /// by StartRecievingRtcmParameters and reused afterwards.
        /// </summary>
        private System.Timers.Timer broadcastRtcmTimer;

        /// <summary>
        /// Detaches every handler this fragment attached, so the long-lived services and views no
        /// longer call back into a torn-down fragment. The view checks are guarded because the view
        /// fields may never have been found.
        /// </summary>
        protected override void DestroyEvents()
        {
            PlateauService.instrumentService.OnInstrumentStatusChanged -= instrumentService_OnInstrumentStatusChanged;
            PlateauService.receiverService.OnSurveyStateChanged -= InstrumentService_OnSurveyStateChanged;
            PlateauService.receiverService.OnDatumRtcmRecieved -= ReceiverService_OnDatumRtcmRecieved;
            if (select != null) select.Click -= Select_Click;
            if (rtkRadioLayout != null) rtkRadioLayout.Click -= rtkRadioLayout_Click;
            if (rtkRadioCheck != null) rtkRadioCheck.Click -= rtkRadioCheck_Click;
            if (rtkNetworkLayout != null) rtkNetworkLayout.Click -= rtkNetworkLayout_Click;
            if (rtkNetworkCheck != null) rtkNetworkCheck.Click -= rtkNetworkCheck_Click;
            if (rtkBluetoothLayout != null) rtkBluetoothLayout.Click -= RtkBluetoothLayout_Click;
            if (rtkBluetoothCheck != null) rtkBluetoothCheck.Click -= RtkBluetoothCheck_Click;
            if (rtxLayout != null) rtxLayout.Click -= rtxLayout_Click;
            if (rtxCheck != null) rtxCheck.Click -= rtxCheck_Click;
            if (teriasatLayout != null) teriasatLayout.Click -= teriasatLayout_Click;
            if (rtxCheck != null) teriasatCheck.Click -= teriasatCheck_Click;
            if (save != null) save.Click -= save_Click;
            if (start != null) start.Click -= start_Click;
            if (stop != null) stop.Click -= stop_Click;

            // Stopping the timer keeps its Elapsed handler from running later and reaching into a
            // detached Activity.
            if (broadcastRtcmTimer != null)
            {
                broadcastRtcmTimer.Elapsed -= BroadcastRtcmTimer_Elapsed;
                broadcastRtcmTimer.Stop();
            }
        }

        /// <summary>
        /// Dismisses any dialog that is still open so that none outlives the fragment's window.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (progress != null)
            {
                progress.Dismiss();
            }
            if (progressStart != null)
            {
                progressStart.Dismiss();
            }
            if (progressStop != null)
            {
                progressStop.Dismiss();
            }
            if (progressBroadcastRtcm != null)
            {
                progressBroadcastRtcm.Dismiss();
            }
        }

        protected override View Inflat(ViewGroup container)
        {
            // attachToRoot is false, so the inflated view is returned without being added to the
            // container.
            return inflater.Inflate(Resource.Layout.receiver_rover, container, false);
        }

        protected override void FindViews()
        {
            configName = BaseViewMethods.FindViewById<EditText>(viewList, view, Resource.Id.rover_config_name_value);
            select = BaseViewMethods.FindViewById<ImageButton>(viewList, view, Resource.Id.rover_select_button);

            rtkRadioLayout = BaseViewMethods.FindViewById<RelativeLayout>(viewList, view, Resource.Id.rover_rtk_radio_layout);
            rtkRadioCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.rover_rtk_radio_check);
            // The radio source is ticked by default before any configuration loads. LoadConfig or
            // a child result can move the tick later.
            rtkRadioCheck.Checked = true;
            rtkRadioGo = BaseViewMethods.FindViewById<ImageView>(viewList, view, Resource.Id.rover_rtk_radio_go);

            rtkNetworkLayout = BaseViewMethods.FindViewById<RelativeLayout>(viewList, view, Resource.Id.rover_rtk_network_layout);
            rtkNetworkCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.rover_rtk_network_check);
            rtkNetworkGo = BaseViewMethods.FindViewById<ImageView>(viewList, view, Resource.Id.rover_rtk_network_go);

            rtkBluetoothLayout = BaseViewMethods.FindViewById<RelativeLayout>(viewList, view, Resource.Id.rover_rtk_bluetooth_layout);
            rtkBluetoothCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.rover_rtk_bluetooth_check);
            rtkBluetoothGo = BaseViewMethods.FindViewById<ImageView>(viewList, view, Resource.Id.rover_rtk_bluetooth_go);

            rtxLayout = BaseViewMethods.FindViewById<RelativeLayout>(viewList, view, Resource.Id.rover_rtx_layout);
            rtxCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.rover_rtx_check);
            rtxGo = BaseViewMethods.FindViewById<ImageView>(viewList, view, Resource.Id.rover_rtx_go);

            teriasatLayout = BaseViewMethods.FindViewById<RelativeLayout>(viewList, view, Resource.Id.rover_teriasat_layout);
            teriasatCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.rover_teriasat_check);
            teriasatGo = BaseViewMethods.FindViewById<ImageView>(viewList, view, Resource.Id.rover_teriasat_go);

            start = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.rover_start);
            stop = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.rover_stop);
            save = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.rover_save);
        }

        protected override void InitFields()
        {
            // Each long operation gets its own dialog so that each flow shows and dismisses only
            // its own.
            progress = new ProgressDialogView(context, Resource.String.processing);
            progressStart = new ProgressDialogView(context, Resource.String.gnssmeasurementspage_startrtk);
            progressStop = new ProgressDialogView(context, Resource.String.gnssmeasurementspage_stoprtk);
            progressBroadcastRtcm = new ProgressDialogView(context, Resource.String.InitializingBroadcastRTCM);
        }

        protected override void InitConfig()
        {
            // After subscribing, InitConfigHandler runs once at once, so the screen is filled
            // without waiting for a status change. It uses the view fields, so they must already
            // have been found.
            PlateauService.instrumentService.OnInstrumentStatusChanged += instrumentService_OnInstrumentStatusChanged;
            PlateauService.receiverService.OnSurveyStateChanged += InstrumentService_OnSurveyStateChanged;
            InitConfigHandler();
        }

        private void InstrumentService_OnSurveyStateChanged(GnssSurveyState obj)
        {
            SetStartStopEnalbe(obj == GnssSurveyState.Rover);
        }

        /// <summary>
        /// Status events can arrive off the UI thread, so the reload is posted to the UI thread. It
        /// is skipped once the fragment is disposed or detached from its Activity, and any status
        /// other than Connected or Disconnected is ignored.
        /// </summary>
        void instrumentService_OnInstrumentStatusChanged(InstrumentStatus obj)
        {
            try
            {
                if (isDisposed) return;

                if (Activity != null)
                    Activity.RunOnUiThread(() =>
                    {
                        if (obj == InstrumentStatus.Connected || obj == InstrumentStatus.Disconnected) // Handle UI disable/enable based on connection event.
                        {
                            InitConfigHandler();
                        }
                    });
            }
            catch (Exception e)
            {
                Logger<ReceiverRoverFragment>(this).Error(e.ToString());
            }
        }

        /// <summary>
        /// Reloads everything that depends on the connected instrument: its identity, its
        /// capability, row visibility, the saved-configuration list and the default configuration.
        /// Sources are matched by enum name against the supported list. For example, a list holding
        /// "Gps" and "TeriaSat" shows the network and TeriaSat rows and hides the Bluetooth and RTX
        /// rows. If the capability is null, visibility stays as it was.
        /// </summary>
        private void InitConfigHandler()
        {
            try
            {
                instrumentProperty = PlateauService.instrumentService.InstrumentProperties;
                instrumentCapbility = PlateauService.receiverService.GetGnssInstrumentCapability();
                if (instrumentCapbility != null)
                {
                    // For this one instrument type the radio row is hidden whatever the capability
                    // lists.
                    if (PlateauService.utilService.GetInstrumentType() == PositionInstrumentType.Brimeto)
                        rtkRadioLayout.Visibility = ViewStates.Gone;
                    else
                        rtkRadioLayout.Visibility = instrumentCapbility.SupportedCorrectionDataSource.Contains(CorrectionDataSourceType.Radio.ToString()) ? ViewStates.Visible : ViewStates.Gone;

                    // Any of three sources (Gps, Glonass or NtripInternet) is enough to show the
                    // single network row.
                    rtkNetworkLayout.Visibility = (
                        instrumentCapbility.SupportedCorrectionDataSource.Contains(CorrectionDataSourceType.Gps.ToString()) ||
                        instrumentCapbility.SupportedCorrectionDataSource.Contains(CorrectionDataSourceType.Glonass.ToString()) ||
                        instrumentCapbility.SupportedCorrectionDataSource.Contains(CorrectionDataSourceType.NtripInternet.ToString())
                        ) ? ViewStates.Visible : ViewStates.Gone;

                    rtkBluetoothLayout.Visibility = instrumentCapbility.SupportedCorrectionDataSource.Contains(CorrectionDataSourceType.BluetoothRadio.ToString()) ? ViewStates.Visible : ViewStates.Gone;

                    // Both HxGnOem and AtomPcs are edited through the same RTX row.
                    rtxLayout.Visibility = (instrumentCapbility.SupportedCorrectionDataSource.Contains(CorrectionDataSourceType.HxGnOem.ToString()) || instrumentCapbility.SupportedCorrectionDataSource.Contains(CorrectionDataSourceType.AtomPcs.ToString())) ? ViewStates.Visible : ViewStates.Gone;

                    teriasatLayout.Visibility = instrumentCapbility.SupportedCorrectionDataSource.Contains(CorrectionDataSourceType.TeriaSat.ToString()) ? ViewStates.Visible : ViewStates.Gone;
                }

                SetStartStopEnalbe(PlateauService.receiverService.SurveyState == GnssSurveyState.Rover);
                // The list is replaced on every reload, so duplicate-name checks follow the
                // instrument's current set.
                configList = PlateauService.receiverService.ListRoverConfig();
                // When no default exists, LoadConfig returns at once and leaves the previous
                // configuration and ticks as they were.
                LoadConfig(PlateauService.receiverService.GetRoverConfigDefault());
            }
            catch (Exception e)
            {
                Logger<ReceiverRoverFragment>(this).Error(e.ToString());
            }
        }

        private void SetStartStopEnalbe(bool isSurvey)
        {
        }

        /// <summary>
        /// Makes the given configuration the current one, shows its name and ticks the box that
        /// matches its source type. A null argument changes nothing. Source types not listed below
        /// leave the ticks unchanged.
        /// </summary>
        private void LoadConfig(RtkRtxPoco configPocoParam)
        {
            try
            {
                if (configPocoParam == null) return;

                // The field is assigned before the checks, so even a rejected radio setup below
                // still becomes the current configuration.
                configPoco = configPocoParam;

                configName.Text = configPocoParam.Name;
                if (configPocoParam.CorrectionDataSourceType == CorrectionDataSourceType.Radio)
                {
                    if (instrumentProperty != null)
                    {
                        // The configuration was stamped with a different receiver's name or
                        // serial. Its radio settings are dropped and the method returns without
                        // ticking the radio box, so Validate will ask for radio data if radio
                        // stays ticked.
                        if (configPocoParam.ReceiverName != instrumentProperty.Name || configPocoParam.ReceiverSerialNumber != instrumentProperty.SerialNumber)
                        {
                            configPoco.RtkRadio = null;
                            return;
                        }
                    }
                    CheckRtkRadio();
                }
                else if (configPocoParam.CorrectionDataSourceType == CorrectionDataSourceType.Gps ||
                    configPocoParam.CorrectionDataSourceType == CorrectionDataSourceType.NtripInternet
                    )
                {
                    CheckRtkNetwork();
                }
                else if (configPocoParam.CorrectionDataSourceType == CorrectionDataSourceType.BluetoothRadio)
                {
                    CheckRtkBluetooth();
                }
                else if (configPocoParam.CorrectionDataSourceType == CorrectionDataSourceType.HxGnOem || configPocoParam.CorrectionDataSourceType == CorrectionDataSourceType.AtomPcs)
                {
                    CheckRtx();
                }
                else if (configPocoParam.CorrectionDataSourceType == CorrectionDataSourceType.TeriaSat)
                {
                    CheckTERIAsat();
                }
            }
            catch (Exception e)
            {
                Logger<ReceiverRoverFragment>(this).Error(e.ToString());
            }
        }

        #region InitViews
        /// <summary>
        /// Each source row has two handlers. Tapping the row opens that source's editor activity,
        /// and tapping the checkbox only selects the source.
        /// </summary>
        protected override void InitViews()
        {
            select.Click += Select_Click;

            rtkRadioLayout.Click += rtkRadioLayout_Click;
            rtkRadioCheck.Click += rtkRadioCheck_Click;

            rtkNetworkLayout.Click += rtkNetworkLayout_Click;
            rtkNetworkCheck.Click += rtkNetworkCheck_Click;

            rtkBluetoothLayout.Click += RtkBluetoothLayout_Click;
            rtkBluetoothCheck.Click += RtkBluetoothCheck_Click;

            rtxLayout.Click += rtxLayout_Click;
            rtxCheck.Click += rtxCheck_Click;

            teriasatLayout.Click += teriasatLayout_Click;
            teriasatCheck.Click += teriasatCheck_Click;
            save.Click += save_Click;
            start.Click += start_Click;
            stop.Click += stop_Click;
        }

        /// <summary>
        /// Opens the configuration manager in view-and-select mode for rover configurations. The
        /// chosen name comes back under receiver_rover_select and is loaded in OnActivityResult.
        /// </summary>
        private void Select_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(ManageRoverBaseConfigActivity));
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new RoverBaseConfigParam
            {
                typeActivity = GetType(),
                viewRoverConfigurationsType = ViewRoverConfigurationsType.ViewAndSelect,
                roverBaseType = BaseRover.Rover
            }));
            StartActivityForResult(intent, AtomRequestCode.receiver_rover_select);
        }

        /// <summary>
        /// Passes the current configuration to the radio editor as JSON, even when it is null, so
        /// the editor starts from it. ClearTop with SingleTop reuses an existing editor instance
        /// instead of stacking another.
        /// </summary>
        private void rtkRadioLayout_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(RtkRadioActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new RtkRtxParam
            {
                baseRover = BaseRover.Rover,
                rtkRtxPoco = configPoco,
                typeActivity = GetType()
            }));
            StartActivityForResult(intent, AtomRequestCode.receiver_rtk_radio);
        }

        /// <summary>
        /// Android has already toggled the box when this runs. Forcing it back to checked means
        /// tapping a ticked box never leaves no source selected.
        /// </summary>
        private void rtkRadioCheck_Click(object sender, EventArgs e)
        {
            CheckRtkRadio();
        }


        private void rtkNetworkLayout_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(RtkNetworkActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new RtkRtxParam
            {
                baseRover = BaseRover.Rover,
                rtkRtxPoco = configPoco,
                typeActivity = GetType()
            }));
            StartActivityForResult(intent, AtomRequestCode.receiver_rtk_network);
        }

        private void rtkNetworkCheck_Click(object sender, EventArgs e)
        {
            CheckRtkNetwork();
        }

        private void RtkBluetoothLayout_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(RtkBluetoothActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new RtkRtxParam
            {
                baseRover = BaseRover.Rover,
                rtkRtxPoco = configPoco,
                typeActivity = GetType()
            }));
            StartActivityForResult(intent, AtomRequestCode.receiver_rtk_bluetooth);
        }

        private void RtkBluetoothCheck_Click(object sender, EventArgs e)
        {
            CheckRtkBluetooth();
        }

        /// <summary>
        /// Unlike the RTK editors, the RTX and TeriaSat parameters leave baseRover unset, so it
        /// keeps its default value.
        /// </summary>
        private void rtxLayout_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(RtxActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new RtkRtxParam
            {
                rtkRtxPoco = configPoco,
                typeActivity = GetType()
            }));
            StartActivityForResult(intent, AtomRequestCode.receiver_rtx);
        }

        private void rtxCheck_Click(object sender, EventArgs e)
        {
            CheckRtx();
        }

        private void teriasatLayout_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(PPPActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new RtkRtxParam
            {
                rtkRtxPoco = configPoco,
                typeActivity = GetType()
            }));
            StartActivityForResult(intent, AtomRequestCode.receiver_teriasat);
        }

        private void teriasatCheck_Click(object sender, EventArgs e)
        {
            CheckTERIAsat();
        }

        /// <summary>
        /// Each Check method first clears all five boxes, so exactly one source is ticked
        /// afterwards. This is how the checkboxes behave like a radio group.
        /// </summary>
        private void CheckRtkRadio()
        {
            this.UncheckAll();
            rtkRadioCheck.Checked = true;
        }

        private void CheckRtkNetwork()
        {
            this.UncheckAll();
            rtkNetworkCheck.Checked = true;
        }

        private void CheckRtkBluetooth()
        {
            this.UncheckAll();
            rtkBluetoothCheck.Checked = true;
        }

        private void CheckRtx()
        {
            this.UncheckAll();
            rtxCheck.Checked = true;
        }

        private void CheckTERIAsat()
        {
            this.UncheckAll();
            teriasatCheck.Checked = true;
        }

        private void UncheckAll()
        {
            rtkRadioCheck.Checked = false;
            rtkNetworkCheck.Checked = false;
            rtkBluetoothCheck.Checked = false;
            rtxCheck.Checked = false;
            teriasatCheck.Checked = false;
        }

        /// <summary>
        /// Saves in a fixed order. A non-blank name is required, then Validate must pass, then the
        /// trimmed name is checked against configList. An existing name asks for confirmation and
        /// overwrites; a new name adds a configuration.
        /// </summary>
        private void save_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(context, Activity.CurrentFocus);
                if (string.IsNullOrWhiteSpace(configName.Text))
                {
                    BasePopupMethods.AlertOK(context, Resource.String.ConfigNameIsRequired);
                    return;
                }

                if (!Validate()) return;

                // Trimming happens after the blank check, so " x " is saved as "x" and compared as
                // "x".
                string name = configName.Text.Trim();
                if (BaseValidateMethods.IsStringExist(configList.Select(t => t.Name).ToList(), name))
                {
                    BasePopupMethods.AlertConfirm(
                        context,
                        Resource.String.informationpage_savingchanges,
                        Resource.String.ConfigNameAlreadyExist,
                        () => { UpdateConfig(name); return true; }
                        );
                }
                else
                {
                    SaveConfig(name);
                }
            }
            catch (Exception exc)
            {
                Logger<ReceiverRoverFragment>(this).Error(exc.ToString());
            }
        }

        /// <summary>
        /// Overwrites the stored configuration that has this name. configList is not touched
        /// because the name is already in it. Stamping the receiver identity lets LoadConfig keep
        /// the radio settings when this configuration is loaded later on the same receiver.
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
                if (PlateauService.receiverService.UpdateRoverConfig(configPoco))
                {
                    BasePopupMethods.ToastShow(context, Resource.String.ConfigUpdateSuccess);
                }
                else
                {
                    BasePopupMethods.AlertOK(context, Resource.String.ConfigUpdateFailed);
                }
            }
            catch (Exception e)
            {
                Logger<ReceiverRoverFragment>(this).Error(e.ToString());
            }
        }

        /// <summary>
        /// Has no try block of its own, so an exception propagates to save_Click's handler.
        /// configPoco is non-null here because save_Click only gets this far after Validate
        /// returned true.
        /// </summary>
        private void SaveConfig(string name)
        {
            configPoco.Name = name;
            if (instrumentProperty != null)
            {
                configPoco.ReceiverName = instrumentProperty.Name;
                configPoco.ReceiverSerialNumber = instrumentProperty.SerialNumber;
            }
            if (PlateauService.receiverService.AddRoverConfig(configPoco))
            {
                BasePopupMethods.ToastShow(context, Resource.String.ConfigSaveSuccess);
                // Appending the new name lets a second save in the same session be treated as an
                // update.
                configList.Add(configPoco);
            }
            else
            {
                BasePopupMethods.AlertOK(context, Resource.String.ConfigSaveFailed);
            }
        }

        /// <summary>
        /// Returns false after showing the first matching alert, and returns true only with a
        /// non-null configPoco. Each ticked source needs its own settings object. TeriaSat needs
        /// only a configuration to exist.
        /// </summary>
        private bool Validate()
        {
            if (rtkRadioCheck.Checked)
            {
                if (configPoco == null || configPoco.RtkRadio == null)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.rtkradio_error_data_is_required);
                    return false;
                }
            }

            if (rtkNetworkCheck.Checked)
            {
                if (configPoco == null || configPoco.RtkNetwork == null)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.rtknetwork_error_data_is_required);
                    return false;
                }
            }

            if (rtkBluetoothCheck.Checked)
            {
                if (configPoco == null || configPoco.RtkBluetooth == null)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.rtkbluetooth_error_data_is_required);
                    return false;
                }
            }

            if (rtxCheck.Checked)
            {
                if (configPoco == null || configPoco.RtxPoco == null)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.rtx_error_data_is_required);
                    return false;
                }
            }
            if (teriasatCheck.Checked)
            {
                if (configPoco == null)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.TerraSta_data_is_required);
                    return false;
                }
            }
            // Final guard: a configuration whose link type is selected but whose four settings
            // objects are all null is rejected. For example, TeriaSat ticked with link type
            // NotSelected and every settings object null passes, while the same configuration with
            // any other link type fails here.
            if (configPoco == null || (configPoco != null &&
                configPoco.LinkParameterType != LinkParameterType.NotSelected
                && configPoco.RtkRadio == null && configPoco.RtkNetwork == null && configPoco.RtkBluetooth == null && configPoco.RtxPoco == null)
                )
            {
                BasePopupMethods.AlertOK(context, Resource.String.NoRtkNetworkRtxSelected);
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when all three hold: the receiver supports a radio link, it belongs to the one
        /// series checked here, and it reports no radio channels yet. An empty channel list is what
        /// sends start and stop through the disconnect-and-read path. instrumentCapbility must be
        /// non-null. Otherwise the exception lands in the calling click handler's catch.
        /// </summary>
        private bool StopRadioIsNeeded()
        {
            if (instrumentCapbility.SupportedLinkTypes.Contains(Brimeto.Ems.Definition.LinkParameterType.Radio.ToString()) &&
                PlateauService.instrumentService.CurrentInstrumentSerie == InstrumentSeries.R7 &&
                instrumentCapbility.SupportedRadioChannels.Count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts corrections after validation, a network check for network links and identity
        /// stamping. The toast and alert texts depend on the source: for example, AtomPcs picks the
        /// RTX pair, TeriaSat its own pair, and Radio or any other source the RTK pair.
        /// </summary>
        private void start_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(context, Activity.CurrentFocus);

                if (!Validate()) return;

                // configPoco is non-null here because Validate has just returned true.
                if (configPoco.LinkParameterType == Brimeto.Ems.Definition.LinkParameterType.Network && !AtomValidateMethods.ValidateNetwork(context)) return;

                if (instrumentProperty != null)
                {
                    configPoco.ReceiverName = instrumentProperty.Name;
                    configPoco.ReceiverSerialNumber = instrumentProperty.SerialNumber;
                }

                int successStrId;
                int failedStrId;
                if (configPoco.CorrectionDataSourceType == CorrectionDataSourceType.HxGnOem || configPoco.CorrectionDataSourceType == CorrectionDataSourceType.AtomPcs)
                {
                    successStrId = Resource.String.Rtx_Connection_Success;
                    failedStrId = Resource.String.Rtx_Connection_Failed;
                }
                else if (configPoco.CorrectionDataSourceType == CorrectionDataSourceType.TeriaSat)
                {
                    successStrId = Resource.String.TeriaSat_Connection_Success;
                    failedStrId = Resource.String.TeriaSat_Connection_Failed;
                }
                else
                {
                    successStrId = Resource.String.Rtk_Connection_Success;
                    failedStrId = Resource.String.Rtk_Connection_Failed;
                }
                
                // On the radio path, showProgress is false because
                // DisconnectCorrectionSourceAndGetRadiaoChannel already shows progressStart.
                // StartRtkRtxHandler then dismisses it when the start completes.
                if (StopRadioIsNeeded())
                {
                    DisconnectCorrectionSourceAndGetRadiaoChannel(successStrId, failedStrId, false, progressStart, this.StartRtkRtxHandler);
                } else
                {
                    this.StartRtkRtxHandler(successStrId, failedStrId, true);
                }
            }
            catch (Exception exc)
            {
                // Closes a dialog that a failed step may have left open before logging.
                if (progressStart.IsShowing) progressStart.Dismiss();
                Logger<ReceiverRoverFragment>(this).Error(exc.ToString());
            }
        }

        /// <summary>
        /// Disconnects the radio link, then reads radio channels, then calls action on the UI
        /// context. The action runs whether or not the channel read succeeded, and the action must
        /// dismiss progressInner itself. A failed, faulted or cancelled disconnect dismisses the
        /// dialog and shows failedStrId instead.
        /// </summary>
        private void DisconnectCorrectionSourceAndGetRadiaoChannel(int successStrId, int failedStrId, bool showProgress, ProgressDialogView progressInner, Action<int, int, bool> action)
        {
            PlateauService.receiverService.DisconnectCorrectionSourceAsync(LinkParameterType.Radio).ContinueWith(t =>
            {
                if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                {
                    if (t.Result.IsSuccess())
                    {
                        // This continuation already runs on the UI context, so
                        // FromCurrentSynchronizationContext below again captures the UI context.
                        PlateauService.receiverService.GetRadioChannelAsyn(instrumentCapbility).ContinueWith(task =>
                        {
                            action(successStrId, failedStrId, showProgress);

                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                    else
                    {
                        progressInner.Dismiss();
                        BasePopupMethods.AlertOK(context, failedStrId);
                    }
                }
                else
                {
                    progressInner.Dismiss();
                    BasePopupMethods.AlertOK(context, failedStrId);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            // Show runs after the continuation is scheduled. Because the continuation is posted to
            // this same UI context, it cannot run, and dismiss the dialog, before Show.
            progressInner.Show();
        }


        /// <summary>
        /// Starts corrections with the current configuration. Every completion dismisses
        /// progressStart first. On success it shows successStrId and, for GPS corrections, begins
        /// waiting for datum RTCM when the active job's coordinate system broadcasts RTCM. Failures
        /// are reported as described below.
        /// </summary>
        private void StartRtkRtxHandler(int successStrId, int failedStrId, bool showProgress)
        {
            PlateauService.receiverService.StartRtkRtx(configPoco, PlateauService.instrumentService.CurrentInstrumentSerie, false).ContinueWith(task =>
            {   
                progressStart.Dismiss();
                if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion)
                {
                    if (task.Result.IsSuccess())
                    {
                        BasePopupMethods.ToastShow(context, successStrId);

                        if (configPoco.CorrectionDataSourceType == CorrectionDataSourceType.Gps)
                        {
                            JobPoco job = PlateauService.jobService.GetActiveJob();
                            if (job != null && job.CoordSys.IsBroadcastRtcm)
                            {
                                StartRecievingRtcmParameters();
                            }
                        }
                    }
                    else
                    {
                        // Result codes 600, 601, 602, 516 and 513 each map to a dedicated message.
                        // Any other failing code, or a faulted or cancelled task, shows
                        // failedStrId.
                        if ((int)task.Result == 600)
                        {
                            BasePopupMethods.AlertOK(context, Resource.String.Laptop_does_not_support_Bluetooth);
                        }
                        else if ((int)task.Result == 601)
                        {
                            BasePopupMethods.AlertOK(context, Resource.String.Bluetooth_is_switched_off);
                        }
                        else if ((int)task.Result == 602)
                        {
                            BasePopupMethods.AlertOK(context, Resource.String.Laptop_is_not_bonded_to_instrument);
                        }
                        else if ((int)task.Result == 516)
                        {
                            BasePopupMethods.AlertOK(context, Resource.String.rtkradio_error_obsolete_firmware);
                        }
                        else if ((int)task.Result == 513)
                        {
                            BasePopupMethods.AlertOK(context, Resource.String.rtkradio_error_mount_point_and_position_data);
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(context, failedStrId);
                        }
                    }
                }
                else
                {
                    BasePopupMethods.AlertOK(context, failedStrId);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // showProgress is false when the dialog is already open from the radio-disconnect
            // path.
            if (showProgress) progressStart.Show();
        }

        /// <summary>
        /// Stops corrections. There is no Validate call here, so configPoco may be null, and the
        /// message choice guards for that and falls back to the RTK pair. The RTCM prompt also
        /// calls this method with null arguments to stop corrections.
        /// </summary>
        private void stop_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(context, Activity.CurrentFocus);

                int successStrId;
                int failedStrId;
                if (configPoco != null && (configPoco.CorrectionDataSourceType == CorrectionDataSourceType.HxGnOem || configPoco.CorrectionDataSourceType == CorrectionDataSourceType.AtomPcs))
                {
                    successStrId = Resource.String.Rtx_Connection_Stop;
                    failedStrId = Resource.String.Rtx_Connection_Stop_Failed;
                }
                else if (configPoco != null && configPoco.CorrectionDataSourceType == CorrectionDataSourceType.TeriaSat)
                {
                    successStrId = Resource.String.TeriaSat_Connection_Stop;
                    failedStrId = Resource.String.TeriaSat_Connection_Stop_Failed;
                }
                else
                {
                    successStrId = Resource.String.Rtk_Connection_Stop;
                    failedStrId = Resource.String.Rtk_Connection_Stop_Failed;
                }

                if (StopRadioIsNeeded())
                {
                    // On this path StopRtkRtxHandlerForBrimeto runs once the radio channels have
                    // been read. It reports success without checking the disconnect result again,
                    // because a failed disconnect never reaches the action.
                    this.DisconnectCorrectionSourceAndGetRadiaoChannel(successStrId, failedStrId, false, progressStop, StopRtkRtxHandlerForBrimeto);
                }
                else
                {
                    this.StopRtkRtxHandler(successStrId, failedStrId, true);
                }
            }
            catch (Exception exc)
            {
                if (progressStop.IsShowing) progressStop.Dismiss();
                Logger<ReceiverRoverFragment>(this).Error(exc.ToString());
            }
        }

        /// <summary>
        /// Chooses the stop call by survey state. When the receiver is Idle or in Base state, only
        /// the correction source for the configuration's link type is disconnected, and the fixed
        /// RTK stop texts are used rather than the passed IDs. Any other state calls StopRTK, whose
        /// boolean result selects the passed texts.
        /// </summary>
        private void StopRtkRtxHandler(int successStrId, int failedStrId, bool showProgress)
        {
            if (PlateauService.receiverService.SurveyState == GnssSurveyState.Idle || PlateauService.receiverService.SurveyState == GnssSurveyState.Base)
            {
                // configPoco.LinkParameterType is read here. A null configuration throws, and
                // stop_Click's catch logs it.
                PlateauService.receiverService.DisconnectCorrectionSourceAsync(configPoco.LinkParameterType).ContinueWith(task =>
                {
                    progressStop.Dismiss();
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion)
                    {
                        if (task.Result.IsSuccess())
                            BasePopupMethods.ToastShow(context, Resource.String.Rtk_Connection_Stop);
                        else
                            BasePopupMethods.AlertOK(context, Resource.String.Rtk_Connection_Stop_Failed);
                    }
                    else
                    {
                        BasePopupMethods.AlertOK(context, Resource.String.Rtk_Connection_Stop_Failed);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                PlateauService.receiverService.StopRTK().ContinueWith(task =>
                {
                    progressStop.Dismiss();
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion)
                    {
                        if (task.Result)
                        {
                            BasePopupMethods.ToastShow(context, successStrId);
                            // After a successful rover stop, the RTCM handler is detached so that
                            // a late datum message cannot dismiss dialogs for a session that has
                            // ended.
                            PlateauService.receiverService.OnDatumRtcmRecieved -= ReceiverService_OnDatumRtcmRecieved;
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(context, failedStrId);
                        }
                    }
                    else
                    {
                        BasePopupMethods.AlertOK(context, failedStrId);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }

            if (showProgress) progressStop.Show();
        }

        /// <summary>
        /// Dismisses progressStop because the disconnect path showed it with showProgress false. It
        /// also drops the RTCM subscription, the same as a successful rover stop.
        /// </summary>
        private void StopRtkRtxHandlerForBrimeto(int successStrId, int failedStrId, bool showProgress)
        {
            progressStop.Dismiss();
            BasePopupMethods.ToastShow(context, successStrId);
            PlateauService.receiverService.OnDatumRtcmRecieved -= ReceiverService_OnDatumRtcmRecieved;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, so the UI work is posted to the UI
        /// thread. It runs when no datum RTCM arrived before the timeout. The wait dialog closes
        /// and a confirm prompt opens: confirming restarts the wait, and the event-handler argument
        /// stops corrections through stop_Click.
        /// </summary>
        private void BroadcastRtcmTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                progressBroadcastRtcm.Dismiss();
                BasePopupMethods.AlertConfirm(context, Resource.String.informationpage_savingchanges, Resource.String.DoYouWantToStartBroadcastRTCM, () => { StartRecievingRtcmParameters(); return true; }, null, 0, (object oc, EventArgs ec) => { this.stop_Click(null, null); }, true, Resource.String.RecievingRTCM, 0);
            });
        }

        /// <summary>
        /// Shows the wait dialog and arms a single timeout of 30000 ms, which is 30 seconds.
        /// AutoReset false means each Start produces at most one Elapsed. Removing before adding
        /// keeps exactly one subscription when this runs again from the prompt, since removing an
        /// absent handler does nothing.
        /// </summary>
        private void StartRecievingRtcmParameters()
        {
            progressBroadcastRtcm.Show();
            if (broadcastRtcmTimer == null)
            {
                broadcastRtcmTimer = new System.Timers.Timer();
                broadcastRtcmTimer.Interval = 30000;
                broadcastRtcmTimer.AutoReset = false;
                broadcastRtcmTimer.Elapsed += BroadcastRtcmTimer_Elapsed;
            }
            broadcastRtcmTimer.Start();
            PlateauService.receiverService.OnDatumRtcmRecieved -= ReceiverService_OnDatumRtcmRecieved;
            PlateauService.receiverService.OnDatumRtcmRecieved += ReceiverService_OnDatumRtcmRecieved;
        }

        /// <summary>
        /// Handles the first datum RTCM after a start. It closes the wait dialog, stops the timeout
        /// so the prompt never appears, and unsubscribes, so it fires once per wait. The timer is
        /// non-null here because the handler is only attached after StartRecievingRtcmParameters
        /// has created it. It returns false only when an exception was caught and logged.
        /// </summary>
        private bool ReceiverService_OnDatumRtcmRecieved()
        {
            try
            {
                progressBroadcastRtcm.Dismiss();
                broadcastRtcmTimer.Stop();
                PlateauService.receiverService.OnDatumRtcmRecieved -= ReceiverService_OnDatumRtcmRecieved;
                return true;
            }
            catch (Exception e)
            {
                Logger<ReceiverRoverFragment>(this).Error(e.ToString());
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Routes child results by request code, and any result other than Ok leaves the current
        /// state unchanged. Each source editor returns a whole configuration as JSON under
        /// NavBackKey, which replaces configPoco and ticks the matching box without going through
        /// LoadConfig. The selection screen returns only a name, so the full configuration is
        /// fetched and passed through LoadConfig, including its receiver-identity check.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == AtomRequestCode.receiver_rtk_radio)
                {
                    if (resultCode == (int)Result.Ok)
                    {
                        RtkRtxPoco poco = JsonConvert.DeserializeObject<RtkRtxPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        configPoco = poco;
                        CheckRtkRadio();
                    }
                }
                else if (requestCode == AtomRequestCode.receiver_rtk_network)
                {
                    if (resultCode == (int)Result.Ok)
                    {
                        RtkRtxPoco poco = JsonConvert.DeserializeObject<RtkRtxPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        configPoco = poco;
                        CheckRtkNetwork();
                    }
                }
                else if (requestCode == AtomRequestCode.receiver_rtk_bluetooth)
                {
                    if (resultCode == (int)Result.Ok)
                    {
                        RtkRtxPoco poco = JsonConvert.DeserializeObject<RtkRtxPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        configPoco = poco;
                        CheckRtkBluetooth();
                    }
                }
                else if (requestCode == AtomRequestCode.receiver_rtx)
                {
                    if (resultCode == (int)Result.Ok)
                    {
                        RtkRtxPoco poco = JsonConvert.DeserializeObject<RtkRtxPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        configPoco = poco;
                        CheckRtx();
                    }
                }
                else if (requestCode == AtomRequestCode.receiver_teriasat)
                {
                    if (resultCode == (int)Result.Ok)
                    {
                        RtkRtxPoco poco = JsonConvert.DeserializeObject<RtkRtxPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        configPoco = poco;
                        CheckTERIAsat();
                    }
                }
                else if (requestCode == AtomRequestCode.receiver_rover_select)
                {
                    if (resultCode == (int)Result.Ok)
                    {
                        NamePoco poco = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        // A null result from the service makes LoadConfig return without changing
                        // anything.
                        RtkRtxPoco tmpConfigPoco = PlateauService.receiverService.GetRoverConfig(poco);
                        LoadConfig(tmpConfigPoco);
                    }
                }
            }
            catch (Exception e)
            {
                Logger<ReceiverRoverFragment>(this).Error(e.ToString());
            }
        }
    }
}
