/*
 * Lets the user pick an instrument device from a spinner, connect to it, disconnect from it and
 * record the connected instrument. The lifecycle hooks overridden here set up views, progress
 * dialogs, event handlers and the device list, and tear them down again; InitConfig and InitViews
 * use the views that FindViews assigns. A connect runs as a service task whose continuation, on
 * the captured synchronization context, sets the total-station target, closes the progress dialog,
 * reports the result and stores a station or receiver record. Status-change events from the
 * instrument service toggle the connect and disconnect buttons. Devices found by
 * DeviceScanActivity return through OnActivityResult and are merged into the list that spinner
 * positions index.
 */
namespace App.Droid.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Activities;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Widget;
    using App.Services.Poco;
    using App.Services.Utils;
    using CustomViews;
    using Methods;
    using Newtonsoft.Json;
    using Brimeto.Ems.Bsi.Sensors;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Definition;
    using Brimeto.Ssi;
    using Brimeto.Ssi.Connection;
    using Brimeto.Ssi.Interfaces.TotalStation.Targets;
    using Utils;
    using static Brimeto.Ems.Cross.Log;
    using Environment = System.Environment;

    public class InstrumentConnectFragment : InstrumentConnectBaseFragment
    {
        /// <summary>
        /// Starts true and is overwritten from the system settings in InitConfig when they have a
        /// Miscellaneous section; it is passed to ListDevice as its filter flag.
        /// </summary>
        private bool filterInstrumentName = true;
        /// <summary>
        /// Spinner positions index straight into this list (devices_ItemSelected,
        /// SelectedDeviceItem), so SetNewDevice keeps it and devicesAdapter changed together and in
        /// the same order.
        /// </summary>
        private List<DevicePoco> deviceItems = new List<DevicePoco>();

        private Spinner devices;
        private ImageButton newDevice;
        private Button connect;
        private Button disconnect;
        private ImageView disconnectExpand;

        private ArrayAdapter<DevicePoco> devicesAdapter;
        private Activity parentActivity;
        private ProgressDialogView progressConnect;
        private ProgressDialogView progressDisconnect;

        /// <summary>
        /// Set to true by the cancel callback of progressConnect. The connect continuation reads it
        /// to suppress the failure alert for a result of false, then resets it to false.
        /// </summary>
        private bool isCancelSent = false;

        /// <summary>
        /// Written only through the SelectedDeviceItem setter, and only after the spinner accepted
        /// the matching index.
        /// </summary>
        private DevicePoco selectedDeviceItem;

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Read before base.OnCreate; every later handheld, station or other branch in this
            // fragment depends on this value.
            instrumentType = PlateauService.utilService.GetInstrumentType();

            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Undoes the subscriptions made in InitConfig and InitViews; removing the service handler
        /// stops the service from calling into this fragment after teardown. Each view is
        /// null-checked because it is unset if FindViews never ran.
        /// </summary>
        protected override void DestroyEvents()
        {
            // remove event
            PlateauService.instrumentService.OnInstrumentStatusChanged -= instrumentService_OnInstrumentStatusChanged;

            // find views events
            if (devices != null)
            {
                devices.ItemSelected -= devices_ItemSelected;
            }

            if (newDevice != null)
            {
                newDevice.Click -= newDevice_Click;
            }

            if (connect != null)
            {
                connect.Click -= connect_Click;
            }

            if (disconnect != null)
            {
                disconnect.Click -= disconnect_Click;
            }

            if (disconnectExpand != null)
            {
                disconnectExpand.Click -= disconnectExpand_Click;
            }

            base.DestroyEvents();
        }

        protected override void DestroyObjects()
        {
            // Dismissing both dialogs keeps neither one showing once the fragment's objects are
            // released.
            if (progressConnect != null)
            {
                progressConnect.Dismiss();
            }

            if (progressDisconnect != null)
            {
                progressDisconnect.Dismiss();
            }

            // dispose any using of disposable class
            BaseDisposeMethods.DisposeAdapter(devicesAdapter);
        }

        protected override View Inflat(ViewGroup container)
        {
            // The same portrait layout is used in every orientation, and it is not attached to the
            // container here.
            return inflater.Inflate(Resource.Layout.connectinstrument_portrait, container, false);
        }

        [Obsolete]
        public override void OnAttach(Activity activity)
        {
            // Kept so newDevice_Click can pass this activity's type to the scan activity.
            parentActivity = activity;

            base.OnAttach(activity);
        }

        protected override void Initialize()
        {
            base.Initialize();

            // auto connect when from by pass startup page.
            if (AtomConst.autoConnect)
            {
                // Both flags are cleared before connecting so the automatic connect runs once;
                // connect_Click ignores its sender and event arguments, so nulls are passed.
                AtomConst.mainFromStartup = false;
                AtomConst.autoConnect = false;

                connect_Click(null, null);
            }
        }

        protected override void FindViews()
        {
            // base item
            base.FindViews();

            // device
            devices = BaseViewMethods.FindViewById<Spinner>(viewList, view, Resource.Id.devices);
            // Built over DeviceItems with separate layouts for the closed spinner and for its
            // drop-down rows.
            devicesAdapter = new ArrayAdapter<DevicePoco>(context, Resource.Layout.spinner_item, DeviceItems);
            devicesAdapter.SetDropDownViewResource(Resource.Layout.spinner_drop_down_item);
            devices.Adapter = devicesAdapter;
            newDevice = BaseViewMethods.FindViewById<ImageButton>(viewList, view, Resource.Id.newDevice);

            // command button
            connect = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.connect);
            disconnect = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.disconnect);
            disconnectExpand = BaseViewMethods.FindViewById<ImageView>(viewList, view, Resource.Id.disconnectExpand);

            // Hides the expand arrow at once when the instrument reports neither a shutdown nor a
            // restart disconnect mode.
            SetDisconnectExpandVisibility();
        }

        protected override void InitFields()
        {
            // base item
            base.InitFields();

            // Cancelling the connect dialog asks the service to cancel and sets isCancelSent, so
            // the continuation in connect_Click does not show a failure alert for the attempt the
            // user cancelled.
            progressConnect = new ProgressDialogView(context, Resource.String.mainConnectForm_connect, true, true, (o, e) =>
            {
                PlateauService.instrumentService.CancelConnect();
                isCancelSent = true;
            });

            // The disconnect dialog gets no cancel callback; it is closed only by Disconnect or by
            // DestroyObjects.
            progressDisconnect = new ProgressDialogView(context, Resource.String.mainConnectForm_disconnect, true, false);
        }

        protected override void InitConfig()
        {
            try
            {
                // event
                PlateauService.instrumentService.OnInstrumentStatusChanged += instrumentService_OnInstrumentStatusChanged;

                // Connected and Configured both count as connected: connect is then disabled and
                // disconnect is enabled; any other status gives the reverse.
                SetConnectionEnable(PlateauService.instrumentService.InstrumentStatus == InstrumentStatus.Connected ||
                                    PlateauService.instrumentService.InstrumentStatus == InstrumentStatus.Configured);

                if (instrumentType == PositionInstrumentType.Handheld)
                {
                    // A handheld connects over the internal connection, so the device spinner and
                    // the row holding the new-device button are hidden and no device list is
                    // loaded.
                    devices.Visibility = ViewStates.Gone;
                    ((View)newDevice.Parent).Visibility = ViewStates.Gone;
                }
                else
                {
                    //前回表示していたシリアル番号が存在する場合は、デフォルト値として選択する。
                    var sysSet = PlateauService.systemSettingService.Open();
                    // With no settings or no Miscellaneous section, the default filter value of
                    // true is kept.
                    if (sysSet?.Miscellaneous != null)
                    {
                        filterInstrumentName = sysSet.Miscellaneous.FilterInstrumentName;
                    }

                    // ListDevice returns device names for the current instrument series; each name
                    // is turned into a DevicePoco through GetDevice.
                    var names = PlateauService.instrumentService.ListDevice(filterInstrumentName, PlateauService.instrumentService.CurrentInstrumentSerie);
                    if (names != null)
                    {
                        var pocos = names.Select(x => PlateauService.instrumentService.GetDevice(x)).ToList();
                        if (pocos != null)
                        {
                            // Fills the list only while it is empty, so running InitConfig again
                            // does not add the same devices twice.
                            if (DeviceItems.Count == 0)
                            {
                                BaseCollectionMethods.CollectionViewAddRange(DeviceItems, devicesAdapter, pocos);
                            }
                        }
                    }

                    // Restores the device the service reports as selected; the setter ignores it
                    // unless it is in DeviceItems.
                    var device = PlateauService.instrumentService.GetSelectedDevice();
                    if (device != null)
                    {
                        SelectedDeviceItem = device;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged, and the remaining configuration steps after the failing
                // call are skipped.
                Logger<InstrumentConnectFragment>(this).Error(e.ToString());
            }
        }

        /// <summary>
        /// Returns at once once the fragment is disposed. The handler is marshalled to the UI
        /// thread because it touches views, and it is skipped while no Activity is attached.
        /// </summary>
        private void instrumentService_OnInstrumentStatusChanged(InstrumentStatus obj)
        {
            if (isDisposed)
            {
                return;
            }

            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        SetConnectionEnable(obj == InstrumentStatus.Connected || obj == InstrumentStatus.Configured);

                        // Connect or Configure
                        if (obj == InstrumentStatus.Connected || obj == InstrumentStatus.Configured)
                        {
                            // On Connected or Configured the still-open connect dialog switches to
                            // the configure message, because the connect task has not yet
                            // completed.
                            progressConnect.SetMessage(Resources.GetString(Resource.String.mainConnectForm_configure));
                        }
                    }
                    catch (Exception e)
                    {
                        Logger<InstrumentConnectFragment>(this).Error(e.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// Connect and disconnect are always enabled oppositely; the expand arrow follows
        /// disconnect.
        /// </summary>
        private void SetConnectionEnable(bool enable)
        {
            // button connect/disconnect
            connect.Enabled = !enable;
            disconnect.Enabled = enable;
            disconnectExpand.Enabled = enable;
        }

        protected override void InitViews()
        {
            // find views events
            devices.ItemSelected += devices_ItemSelected;

            // Subscribed here and removed in DestroyEvents; the views must already be assigned by
            // FindViews.
            newDevice.Click += newDevice_Click;

            connect.Click += connect_Click;

            disconnect.Click += disconnect_Click;

            disconnectExpand.Click += disconnectExpand_Click;

            // base item
            base.InitViews();
        }

        private void devices_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // A selection whose position equals an integer stored in the spinner's Tag is
                // ignored; with no Tag every selection is taken. For example, with Tag 2, position
                // 2 is skipped and position 3 selects DeviceItems[3].
                if (((Spinner)sender).Tag == null || (e.Position != (int)((Spinner)sender).Tag))
                {
                    SelectedDeviceItem = DeviceItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger<InstrumentConnectFragment>(this).Error(ex.ToString());
            }
        }

        private void newDevice_Click(object sender, EventArgs e)
        {
            try
            {
                // ClearTop and SingleTop reuse an existing DeviceScanActivity instead of stacking
                // a new one. The parameters travel as JSON under NavToKey, and the result returns
                // to OnActivityResult under the receiver_new_device request code.
                Intent intent = new Intent(context, typeof(DeviceScanActivity));
                intent.SetFlags(ActivityFlags.ClearTop
                                | ActivityFlags.SingleTop);

                NewDeviceParam param = new NewDeviceParam();
                param.connectType = InstrumentConnectionType.Bluetooth;

                param.IsReceiverBluetooth = false;

                param.typeActivity = parentActivity.GetType();

                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));

                StartActivityForResult(intent, AtomRequestCode.receiver_new_device);
            }
            catch (Exception ex)
            {
                Logger<InstrumentConnectFragment>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// A handheld needs no selected device; any other instrument type without a selection gets
        /// a no-device alert and does not connect.
        /// </summary>
        private void connect_Click(object sender, EventArgs e)
        {
            try
            {
                // if handheld, no need to select device
                if (instrumentType != PositionInstrumentType.Handheld && SelectedDeviceItem == null)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.mainConnectForm_noDevice);
                    return;
                }

                // Handheld always uses the internal connection; otherwise the selected device's
                // own connection type is used.
                InstrumentConnectionType connectionType = instrumentType == PositionInstrumentType.Handheld
                    ? InstrumentConnectionType.Internal
                    : SelectedDeviceItem.connectionType;
                // Only Bluetooth and USB have a licence message here; an unavailable component of
                // any other type falls through and the connect is still attempted.
                if (!AtomValidateMethods.IsComponentAvailable(context, connectionType))
                {
                    if (connectionType == InstrumentConnectionType.Bluetooth)
                    {
                        BasePopupMethods.AlertOK(context, Resource.String.license_message_DataConnectorBluetooth);
                        return;
                    }

                    if (connectionType == InstrumentConnectionType.USB)
                    {
                        BasePopupMethods.AlertOK(context, Resource.String.license_message_DataConnectorUSB);
                        return;
                    }
                }

                // connect
                PlateauService.instrumentService.Connect(instrumentType, SelectedDeviceItem, connectionType)
                    .ContinueWith(x =>
                                  {
                                      // Connect yields a bool task. On the captured UI context, a
                                      // station that connected successfully gets its target
                                      // applied before the dialog closes.
                                      if (instrumentType == PositionInstrumentType.Station
                                          && x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result)
                                      {
                                          SetTarget();
                                      }

                                      progressConnect.Dismiss();

                                      // test the result return by item, if want to show
                                      if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                                      {
                                          // A false result is reported only when the user did not
                                          // cancel: a station is told to check its settings; a
                                          // handheld is told which app holds the connection if one
                                          // is found running; otherwise a generic failure is
                                          // shown.
                                          if (x.Result)
                                          {
                                              BasePopupMethods.ToastShow(context, Resource.String.mainConnectForm_connectSuccess);

                                              // append to record list
                                              AddInstrumentRecord();

                                              SetDisconnectExpandVisibility();
                                          }
                                          else if (!isCancelSent)
                                          {
                                              if (instrumentType == PositionInstrumentType.Station)
                                              {
                                                  BasePopupMethods.AlertOK(context, Resource.String.mainConnectForm_checkTSSettings);
                                              }
                                              else if (instrumentType == PositionInstrumentType.Handheld
                                                  && HandheldConnectionOccupied(out var appName, out var packageName))
                                              {
                                                  BasePopupMethods.AlertOK(
                                                      context, Resources.GetString(Resource.String.mainConnectForm_connetOccupiedBluetooth)
                                                      .Replace(ConstValue.StringReplaceX, appName));
                                              }
                                              else
                                              {
                                                  BasePopupMethods.AlertOK(context, Resource.String.mainConnectForm_connectFail);
                                              }
                                          }
                                      }
                                      else
                                      {
                                          // A faulted or cancelled task always shows an alert,
                                          // even after a user cancel, using the station message
                                          // for stations and the generic message otherwise.
                                          if (instrumentType == PositionInstrumentType.Station)
                                          {
                                              BasePopupMethods.AlertOK(context, Resource.String.mainConnectForm_checkTSSettings);
                                          }
                                          else
                                          {
                                              BasePopupMethods.AlertOK(context, Resource.String.mainConnectForm_connectFail);
                                          }
                                      }

                                      // Reset after every outcome so the next attempt reports its
                                      // failures again.
                                      isCancelSent = false;
                                  },
                                  TaskScheduler.FromCurrentSynchronizationContext());

                // The dialog is shown after the continuation is registered; its cancel button is
                // the path that triggers CancelConnect.
                progressConnect.Show();
            }
            catch (Exception exception)
            {
                // Errors thrown while starting the connect close the dialog and are only logged;
                // no alert is shown.
                if (progressConnect.IsShowing)
                {
                    progressConnect.Dismiss();
                }

                Logger<InstrumentConnectFragment>(this).Error(exception.ToString());
            }
        }

        /// <summary>
        /// Runs after a successful connect and does nothing when the service has no instrument
        /// properties. Stations are added once per serial number. Every non-station type, handheld
        /// included, goes to the receiver branch: a new serial number is added, and a known one is
        /// rewritten only when its firmware changed.
        /// </summary>
        private void AddInstrumentRecord()
        {
            InstrumentProperty instrumentProperty = PlateauService.instrumentService.InstrumentProperties;

            if (instrumentProperty != null)
            {
                if (instrumentType == PositionInstrumentType.Handheld)
                {
                    // For a handheld the used device is synthesised from the serial number with
                    // the internal connection type, since no spinner entry exists.
                    PlateauService.instrumentService.UsedDevice = new DevicePoco
                    {
                        Name = instrumentProperty.SerialNumber,
                        connectionType = InstrumentConnectionType.Internal
                    };
                }

                if (instrumentType == PositionInstrumentType.Station)
                {
                    // An existing station record is left untouched; a new one stores the current
                    // PPM correction values read from the total-station service.
                    if (PlateauService.dataEnvironmentService.GetTotalStation(instrumentProperty.SerialNumber) == null)
                    {
                        PlateauService.totalStationService.GetPpmCorrectionParameter(
                            out var carrierWavelength, out var refractiveIndex);

                        // The name is the selected device's name, or the serial number when no
                        // device is selected.
                        TotalStationRecord record = new TotalStationRecord
                        {
                            Name = SelectedDeviceItem == null ? instrumentProperty.SerialNumber : SelectedDeviceItem.Name,
                            SerialNumber = instrumentProperty.SerialNumber,
                            Type = instrumentProperty.Name,
                            Model = instrumentProperty.Model,
                            RefractiveIndex = refractiveIndex,
                            CarrierWavelength = carrierWavelength,
                            TimeStamp = DateTime.UtcNow
                        };

                        PlateauService.dataEnvironmentService.AddTotalStationRecord(record);
                    }
                }
                else
                {
                    // For example, a stored receiver on firmware 1.0 that now reports 1.1 gets its
                    // version and timestamp updated; if it still reports 1.0, nothing is written.
                    var receiver = PlateauService.dataEnvironmentService.GetReceiver(instrumentProperty.SerialNumber);
                    if (receiver == null)
                    {
                        ReceiverRecord record = new ReceiverRecord
                        {
                            Name = SelectedDeviceItem == null ? instrumentProperty.SerialNumber : SelectedDeviceItem.Name,
                            ReceiverType = AtomMiscMethods.GetInstrumentModel(instrumentProperty.Model),
                            ReceiverSerialNumber = instrumentProperty.SerialNumber,
                            ReceiverFirmwareVersion = instrumentProperty.FirmwareVersion,
                            TimeStamp = DateTime.UtcNow
                        };

                        PlateauService.dataEnvironmentService.AddReceiverRecord(record);
                    }
                    else if (receiver.ReceiverFirmwareVersion != instrumentProperty.FirmwareVersion)
                    {
                        receiver.ReceiverFirmwareVersion = instrumentProperty.FirmwareVersion;
                        receiver.TimeStamp = DateTime.UtcNow;
                        PlateauService.dataEnvironmentService.UpdateReceiverRecord(receiver);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread because it is also called from the connect continuation. It only
        /// ever hides the arrow and never shows it again; with no capability object the visibility
        /// stays as it is.
        /// </summary>
        private void SetDisconnectExpandVisibility()
        {
            Activity.RunOnUiThread(() =>
            {
                // handle disconnect button
                string shutDownStr = DisconnectMode.ShutDown.ToString().ToLowerInvariant();
                // Mode names are matched by lower-case substring, so "ShutDownNow" matches
                // shutdown, while a list such as ["PowerOff"] matches neither mode and hides the
                // arrow.
                string restartStr = DisconnectMode.Restart.ToString().ToLowerInvariant();
                if (PlateauService.instrumentService.InstrumentCapability != null)
                {
                    var supportedTypes = PlateauService.instrumentService.InstrumentCapability.SupportedDisconnectModes;

                    if (supportedTypes == null ||
                        supportedTypes.Where(x => x.ToLowerInvariant().Contains(shutDownStr) ||
                                                  x.ToLowerInvariant().Contains(restartStr)).Count() <= 0)
                    {
                        disconnectExpand.Visibility = ViewStates.Gone;
                    }
                }
            });
        }

        private void KillBackgroundApp(string packageName)
        {
            try
            {
                ActivityManager activityManager = (ActivityManager)context.GetSystemService(Context.ActivityService);
                activityManager?.KillBackgroundProcesses(packageName);
            }
            catch (Exception e)
            {
                Logger<InstrumentConnectFragment>(this).Error(e.ToString());
            }
        }

        /// <summary>
        /// Looks through every running service for one of two known package names, compared
        /// case-insensitively. The first match in the service order sets the app and package names
        /// and returns true; no match, or any error, returns false with empty strings.
        /// </summary>
        private bool HandheldConnectionOccupied(out string appName, out string packageName)
        {
            try
            {
                ActivityManager activityManager = (ActivityManager)context.GetSystemService(Context.ActivityService);
                if (activityManager != null)
                {
                    // int.MaxValue asks for every running service rather than a limited number.
                    var serviceInfos = activityManager.GetRunningServices(int.MaxValue);
                    foreach (var item in serviceInfos)
                    {
                        if (item.Service.PackageName.ToLowerInvariant() == AtomConst.SPacePackageName.ToLowerInvariant())
                        {
                            appName = AtomConst.SPace;
                            packageName = AtomConst.SPacePackageName;
                            return true;
                        }

                        if (item.Service.PackageName.ToLowerInvariant() == AtomConst.GnssLoaderPackageName.ToLowerInvariant())
                        {
                            appName = AtomConst.GnssLoader;
                            packageName = AtomConst.GnssLoaderPackageName;
                            return true;
                        }
                    }
                }

                appName = string.Empty;
                packageName = string.Empty;
                return false;
            }
            catch (Exception e)
            {
                Logger<InstrumentConnectFragment>(this).Error(e.ToString());

                appName = string.Empty;
                packageName = string.Empty;
                return false;
            }
        }

        private void SetTarget()
        {
            try
            {
                var opticalTarget = PlateauService.targetService.GetTarget();

                // The stored target type name must match a TargetType member exactly, because
                // Enum.Parse is called without ignoring case. An unknown name throws, is logged,
                // and no target is set.
                var type = (TargetType)System.Enum.Parse(typeof(TargetType), opticalTarget.TargetType);
                ITarget target = (ITarget)PlateauService.totalStationService.CreateTarget(type);

                // 直視型、反射鏡付き反射型、アダプタ型
                if (type is TargetType.DirectReflex or TargetType.Reflector or TargetType.DirectReflexTarget)
                {
                    ((IDirectReflexTarget)target).UseLaserPointer = opticalTarget.IsLayserOn;
                }
                else if (type is TargetType.GreenHighPowerLaser) {

                    ((IGreenHighPowerLaserTarget)target).LaserMode = opticalTarget.IsLayserOn 
                        ? GreenHighPowerLaserMode.AlwaysOn : GreenHighPowerLaserMode.AlwaysOff;
                }

                // Target types with no laser setting handled above are applied with whatever
                // defaults CreateTarget gives them.
                PlateauService.totalStationService.SetTarget(target);
            }
            catch (Exception e)
            {
                Logger<InstrumentConnectFragment>(this).Error(e.ToString());
            }
        }

        private void disconnect_Click(object sender, EventArgs e)
        {
            // A handheld that is logging must confirm first: logging stops, the progress dialog
            // opens, and the disconnect follows after a 2000 ms delay on this thread's Handler.
            // False is passed there because the dialog is already showing.
            if (instrumentType == PositionInstrumentType.Handheld && PlateauService.receiverService.LoggingState.IsLogging)
            {
                BasePopupMethods.AlertConfirm(
                    context,
                    Resource.String.popup_fileStopLoggingAlert,
                    Resource.String.MessageComment_InstrumentConnect_disconnectMessage,
                    () => {
                        AtomMiscMethods.StopDataLogging();

                        progressDisconnect.Show();

                        // サクサンブルートゥースボタンでコネチェ解除しない場合は、待つことで解除ができる。
                        Handler handler = new Handler();
                        handler.PostDelayed(
                            () => {
                                Disconnect(DisconnectMode.None, false);
                            }, 2000);

                        return true;
                    });
            }
            else
            {
                // In every other case the disconnect runs at once with the default mode and its
                // own progress dialog.
                Disconnect(DisconnectMode.None);
            }
        }

        /// <summary>
        /// The mode is passed to the service by its enum name. The continuation on the UI context
        /// closes the dialog and shows success only when the task ran to completion with true; a
        /// false result or a faulted task shows the failure alert.
        /// </summary>
        private void Disconnect(DisconnectMode mode, bool showProgress = true)
        {
            try
            {
                PlateauService.instrumentService.Disconnect(mode.ToString())
                    .ContinueWith(x => {
                                      progressDisconnect.Dismiss();

                                      // test the result return by item, if want to show
                                      if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                                      {
                                          if (x.Result)
                                          {
                                              BasePopupMethods.ToastShow(context, Resource.String.mainConnectForm_disconnectSuccess);
                                          }
                                          else
                                          {
                                              BasePopupMethods.AlertOK(context, Resource.String.mainConnectForm_disconnectFail);
                                          }
                                      }
                                      else
                                      {
                                          BasePopupMethods.AlertOK(context, Resource.String.mainConnectForm_disconnectFail);
                                      }
                                  },
                                  TaskScheduler.FromCurrentSynchronizationContext());

                // Skipped when the caller has already shown the dialog, so it is not shown twice.
                if (showProgress)
                {
                    progressDisconnect.Show();
                }
            }
            catch (Exception exception)
            {
                // A start-up failure closes the dialog, is logged and also shows the failure
                // alert.
                if (progressDisconnect.IsShowing)
                {
                    progressDisconnect.Dismiss();
                }

                Logger<InstrumentConnectFragment>(this).Error(exception.ToString());
                BasePopupMethods.AlertOK(context, Resource.String.mainConnectForm_disconnectFail);
            }
        }

        /// <summary>
        /// Rotates the arrow to 90 degrees and builds parallel lists of labels and actions, one
        /// pair per supported mode. Each action disconnects with its mode and rotates the arrow
        /// back; cancelling the selection also rotates it back.
        /// </summary>
        private void disconnectExpand_Click(object sender, EventArgs e)
        {
            AtomViewMethods.SetViewAnimation(disconnectExpand, 0, 90, 300, 0, true);

            List<string> choices = new List<string>();
            List<Action> actions = new List<Action>();

            foreach (var disconnectMode in PlateauService.instrumentService.InstrumentCapability.SupportedDisconnectModes)
            {
                // Shutdown is tested first, so a mode name containing both words becomes only a
                // shutdown choice; names matching neither add nothing. For example,
                // ["ShutDown","Restart"] gives two choices in that order.
                if (disconnectMode.ToLowerInvariant().Contains(DisconnectMode.ShutDown.ToString().ToLowerInvariant()))
                {
                    choices.Add(Resources.GetString(Resource.String.mainConnectForm_shutDown));
                    actions.Add(() => {
                                    Disconnect(DisconnectMode.ShutDown);
                                    AtomViewMethods.
                                        SetViewAnimation(disconnectExpand, 90, 0, 300, 0, true);
                    });
                }
                else if (disconnectMode.ToLowerInvariant().Contains(DisconnectMode.Restart.ToString().ToLowerInvariant()))
                {
                    choices.Add(Resources.GetString(Resource.String.mainConnectForm_restart));
                    actions.Add(() => {
                                    Disconnect(DisconnectMode.Restart);
                                    AtomViewMethods.SetViewAnimation(disconnectExpand, 90, 0, 300, 0, true);
                    });
                }
            }

            // Choices and actions are matched by position, which is why both lists are appended
            // together in the loop.
            BasePopupMethods.AlertSelect(
                context,
                choices,
                actions,
                "",
                (sC, eC) => {
                    AtomViewMethods.
                        SetViewAnimation(disconnectExpand, 90, 0, 300, 0, true);
                });
        }

        /// <summary>
        /// Holds the list that spinner positions index and that the adapter was built over in
        /// FindViews.
        /// </summary>
        public List<DevicePoco> DeviceItems {
            get { return deviceItems; }
            set { deviceItems = value; }
        }

        public DevicePoco SelectedDeviceItem {
            get => selectedDeviceItem;
            // The field changes only when SetSpinnerSelection reports that the spinner moved to
            // the index GetIndex found, so the field and the spinner stay in step.
            set {
                // avoid if setting out of range
                if (BaseViewMethods.SetSpinnerSelection(devices, AtomCollectionMethods.GetIndex(DeviceItems, value)))
                {
                    selectedDeviceItem = value;
                }
            }
        }

        public void SetNewDevice(List<DevicePoco> pocos)
        {

            // after new device scan, set current device no user choice
            if (pocos != null && pocos.Count > 0)
            {
                // Null or empty input changes nothing. Every scanned device is kept in order so
                // that the first one can be selected afterwards.
                List<DevicePoco> selectedPocos = new List<DevicePoco>();
                foreach (var poco in pocos)
                {
                    // A known device that differs from the scanned one is replaced at the same
                    // index in both the list and the adapter, keeping positions aligned; an equal
                    // one stays as it is. For example, [A,B] with a scan of [B',C] gives [A,B',C]
                    // and selects B'.
                    if (AtomValidateMethods.IsDeviceExist(DeviceItems, poco, out var index, out var isEqual))
                    {
                        if (!isEqual)
                        {
                            // replace
                            devicesAdapter.Remove(DeviceItems[index]);
                            DeviceItems.RemoveAt(index);

                            DeviceItems.Insert(index, poco);
                            devicesAdapter.Insert(poco, index);
                        }
                    }
                    else
                    {
                        // Devices not yet listed are appended to both the list and the adapter.
                        BaseCollectionMethods.CollectionViewAdd(DeviceItems, devicesAdapter, poco);
                    }

                    // item list
                    selectedPocos.Add(poco);
                }

                // set selection
                if (selectedPocos.Count > 0)
                {
                    // The first scanned device becomes the selection, whether it was replaced,
                    // kept or newly added.
                    SelectedDeviceItem = selectedPocos[0];
                }
            }
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                // Other results, or other request codes, are ignored.
                if (requestCode == AtomRequestCode.receiver_new_device && resultCode == (int)Result.Ok)
                {
                    // Only an Ok result for the new-device request is read: a JSON list of devices
                    // under NavBackKey. A missing extra or bad JSON throws and is logged.
                    var items = JsonConvert.DeserializeObject<List<DevicePoco>>(data.GetStringExtra(ConstValue.NavBackKey));
                    SetNewDevice(items);
                }
            }
            catch (Exception e)
            {
                Logger<InstrumentConnectFragment>(this).Error(e.ToString());
            }
        }
    }
}
