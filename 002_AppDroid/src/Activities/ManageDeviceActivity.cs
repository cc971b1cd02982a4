/*
 * Shows the known instrument devices in a list, adds devices returned by a scan screen, and on
 * long press deletes a device together with its matching stored record. devicePocos and the
 * display rows in deviceInfo are parallel lists kept at the same indices, and the adapter is built
 * over deviceInfo, so every add, insert and remove updates the lists and the adapter together.
 * ResetDevicesList rebuilds both lists from the instrument service in InitConfig and again on
 * every OnResume. The instrument type read in Initialize selects the instrument panel in the
 * options menu and decides which record store a deletion cleans up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    [Activity(Label = "ManageDeviceActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class ManageDeviceActivity : ManageDeviceBaseActivity
    {
        // View
        private ListView devices;

        // Adapters
        private ListViewAdapter devicesAdapter;

        // Objects
        private List<DevicePoco> devicePocos;

        // Others
        private List<List<string>> deviceInfo;
        /// <summary>
        /// Index of the long-pressed row; DeleteItem reads it later, when the delete option is
        /// chosen.
        /// </summary>
        private int selectedPosition;

        // Instrument
        private InstrumentPanelBase instrumentPanel;
        private PositionInstrumentType instrumentType;
        /// <summary>
        /// Stays true unless the system settings provide a value; it is passed to ListDevice on
        /// every rebuild.
        /// </summary>
        private bool filterInstrumentName = true;

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The panel depends on instrumentType, which Initialize sets; DestroyObjects disposes
            // it.
            instrumentPanel = AtomActionBarMethods.GetInstrumentPanel(instrumentType, MenuInflater, menu, this, Close, decimalSeparator);

            return base.OnCreateOptionsMenu(menu);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_manage_device);
        }

        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                // Adds an action bar button whose handler is NewDevice, which starts a device
                // scan.
                actions = new List<CustomViewAction>() { new CustomViewAction(Resource.String.TT_TITLE_NEW_DEVICE, NewDevice) };
                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.device, actions);
            }

            // Read before base.Initialize is called.
            instrumentType = PlateauService.utilService.GetInstrumentType();

            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.AC_TITLE_MANAGE_DEVICE), PlateauService.jobService.ActiveJob == null ? null : PlateauService.jobService.ActiveJob);
            }

            // Rebuilding on every resume picks up devices added or deleted while another screen
            // was in front.
            ResetDevicesList();
        }

        protected override void DestroyEvents()
        {
            if (devices != null)
            {
                devices.ItemLongClick -= devices_ItemLongClick;
            }

            // Own handlers are detached first, then the base class detaches its own.
            base.DestroyEvents();
        }

        protected override void DestroyObjects()
        {
            if (instrumentPanel != null)
            {
                // The panel is null when the options menu was never created, so it is disposed
                // only if it exists.
                instrumentPanel.Dispose();
            }
        }

        protected override void FindViews()
        {
            devices = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.cus_view_device_list_view);

            base.FindViews();
        }

        protected override void InitFields()
        {
            devicePocos = new List<DevicePoco>();
            deviceInfo = new List<List<string>>();

            base.InitFields();
        }

        protected override void InitConfig()
        {
            SystemSettingPoco sysSetting = PlateauService.systemSettingService.Open();
            if ((sysSetting != null) && (sysSetting.Miscellaneous != null))
            {
                // The setting overrides the default only when both the settings object and its
                // Miscellaneous section exist.
                filterInstrumentName = sysSetting.Miscellaneous.FilterInstrumentName;
            }

            ResetDevicesList();
        }

        protected override void ResetDevicesList()
        {
            try
            {
                // Both lists are cleared together so the rebuilt lists start empty and stay
                // index-aligned.
                deviceInfo.Clear();
                devicePocos.Clear();

                // Listing is filtered by the name flag and limited to the service's current
                // instrument series.
                List<NamePoco> receiverPocos = PlateauService.instrumentService.ListDevice(filterInstrumentName, PlateauService.instrumentService.CurrentInstrumentSerie);
                if (receiverPocos != null)
                {
                    // Each listed entry is mapped to its full DevicePoco through GetDevice,
                    // keeping the listing order.
                    List<DevicePoco> receivers = receiverPocos.Select(x => PlateauService.instrumentService.GetDevice(x)).ToList();
                    if ((receivers != null) && (devicePocos.Count == 0))
                    {
                        devicePocos.AddRange(receivers);

                        foreach (DevicePoco poco in devicePocos)
                        {
                            List<string> item = new List<string>()
                                                {
                                                    poco.Name,
                                                    poco.UpdateTime.ToLocalTime().ToString(CultureInfo.InvariantCulture)
                                                };

                            deviceInfo.Add(item);
                        }
                    }
                }

                // Each reset creates a new adapter over deviceInfo and replaces the previous one
                // on the list view.
                devicesAdapter = GetListViewAdapter();
                devices.Adapter = devicesAdapter;
            }
            catch (Exception e)
            {
                Log.Logger<ManageDeviceActivity>(this).Error(e.ToString());
            }
        }

        protected virtual ListViewAdapter GetListViewAdapter()
        {
            return new ListViewAdapter(this, Resource.Layout.list_1row_2col, deviceInfo);
        }

        protected override void InitViews()
        {
            devices.ItemLongClick += devices_ItemLongClick;

            base.InitViews();
        }

        void devices_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            selectedPosition = e.Position;

            // The popup has a single delete option and uses the BT_MANAGE string as its title.
            BasePopupMethods.AlertSelect(this,
                                        new List<string>() { 
                                                              Resources.GetString(Resource.String.BT_DELETE)
                                                           },
                                        new List<Action>() { 
                                                                () => 
                                                                { 
                                                                    DeleteItem();
                                                                }
                                                           }, Resources.GetString(Resource.String.BT_MANAGE));
        }

        private void DeleteItem()
        {
            // A device whose MAC address equals that of the device in use is refused while the
            // service is ready; the user gets a message and nothing is removed.
            if (PlateauService.instrumentService.IsReady && 
                devicePocos[selectedPosition].MacAddress == PlateauService.instrumentService.GetDevice(PlateauService.instrumentService.UsedDevice).MacAddress)
            {
                BasePopupMethods.AlertOK(this, Resource.String.MSG_CANNOT_DELETE_CONNECTED_DEVICE);
                return;
            }

            // Stored records and list rows are removed only when DeleteDevice reports success;
            // otherwise a failure message is shown.
            if (PlateauService.instrumentService.DeleteDevice(devicePocos[selectedPosition]))
            {
                if (instrumentType == PositionInstrumentType.SpectraPrecisionTotalStation)
                {
                    // Records match by device name and only the first match is deleted, by serial
                    // number. The Where filter reads devicePocos at selectedPosition when it is
                    // enumerated by Count and ElementAt, so the RemoveAt calls below must stay
                    // after it.
                    IEnumerable<TotalStationRecord> totalStationRecords = PlateauService.dataEnvironmentService.ListTotalStationRecords().Where(x => x.Name == devicePocos[selectedPosition].Name);
                    if ((totalStationRecords != null) && (totalStationRecords.Count() > 0))
                    {
                        PlateauService.dataEnvironmentService.DeleteTotalStationRecord(totalStationRecords.ElementAt(0).SerialNumber);
                    }
                }
                else
                {
                    // Same name-based match as the total station branch, deleting the first
                    // receiver record by its receiver serial number.
                    IEnumerable<ReceiverRecord> receiverRecords = PlateauService.dataEnvironmentService.ListReceiverRecords().Where(x => x.Name == devicePocos[selectedPosition].Name);
                    if ((receiverRecords != null) && (receiverRecords.Count() > 0))
                    {
                        PlateauService.dataEnvironmentService.DeleteReceiverRecord(receiverRecords.ElementAt(0).ReceiverSerialNumber);
                    }
                }

                // The row is removed and the adapter refreshed, then the DevicePoco at the same
                // index, keeping both lists aligned.
                deviceInfo.RemoveAt(selectedPosition);
                devicesAdapter.NotifyDataSetChanged();

                devicePocos.RemoveAt(selectedPosition);
            }
            else
            {
                BasePopupMethods.AlertOK(this, Resource.String.MSG_FAIL_TO_DELETE);
            }
        }

        /// <summary>
        /// Merges scanned devices into the lists. When IsDeviceExist reports a match at index i
        /// with a different serial number, entry i is replaced in place in the lists and the
        /// adapter; a match with the same serial number leaves the entry untouched; no match
        /// appends to the end. Example: with [A, B], a poco matching B with another serial replaces
        /// index 1, and a new C is appended at index 2.
        /// </summary>
        public void AddNewDevices(List<DevicePoco> pocos)
        {
            if (pocos != null)
            {
                foreach (DevicePoco poco in pocos)
                {
                    bool isSameSerialNumber;
                    int i;

                    if (AtomValidateMethods.IsDeviceExist(devicePocos, poco, out i, out isSameSerialNumber))
                    {
                        if (!isSameSerialNumber)
                        {
                            // The old row is taken out of the adapter and the list before the new
                            // row is inserted at the same index i.
                            devicesAdapter.Remove(deviceInfo[i]);
                            deviceInfo.RemoveAt(i);

                            devicePocos.RemoveAt(i);

                            List<string> item = new List<string>()
                                                {
                                                    poco.Name,
                                                    poco.UpdateTime.ToLocalTime().ToString(CultureInfo.InvariantCulture)
                                                };

                            devicePocos.Insert(i, poco);
                            deviceInfo.Insert(i, item);
                            devicesAdapter.Insert(item, i);
                        }
                    }
                    else
                    {
                        List<string> item = new List<string>()
                                            {
                                                poco.Name,
                                                poco.UpdateTime.ToLocalTime().ToString(CultureInfo.InvariantCulture)
                                            };

                        deviceInfo.Add(item);
                        devicesAdapter.Add(item);
                        devicePocos.Add(poco);
                    }
                }

                // The adapter is refreshed only when at least one device was passed in.
                if (pocos.Count > 0)
                {
                    devicesAdapter.NotifyDataSetChanged();
                }
            }
        }

        private void NewDevice(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(DeviceScanActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                // The scan screen receives the TsmController connection type, IsReceiverBluetooth
                // false and this activity's type as JSON under NavToKey.
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new NewDeviceParam()
                {
                    connectType = InstrumentConnectionType.TsmController,
                    IsReceiverBluetooth = false,
                    typeActivity = GetType()
                }));
                // The request code ties the scan result back to OnActivityResult.
                StartActivityForResult(intent, AtomRequestCode.manage_device_new_device);
            }
            catch (Exception e1)
            {
                Log.Logger<ManageDeviceActivity>(this).Error(e1.ToString());
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                // Only an OK result for this request code is handled; the device list is read from
                // JSON under NavBackKey, and missing data or bad JSON ends in the catch and is
                // logged.
                if ((requestCode == AtomRequestCode.manage_device_new_device) && (resultCode == Result.Ok))
                {
                    List<DevicePoco> pocos = JsonConvert.DeserializeObject<List<DevicePoco>>(data.GetStringExtra(ConstValue.NavBackKey));
                    AddNewDevices(pocos);
                }
            }
            catch (Exception e)
            {
                Log.Logger<ManageDeviceActivity>(this).Error(e.ToString());
            }
        }
    }
}
