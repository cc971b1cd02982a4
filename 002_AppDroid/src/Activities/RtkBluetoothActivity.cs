/*
 * Android screen that sets up Bluetooth correction data for an RTK link, in base or rover mode as
 * chosen by the parameter in the launching intent. Initialize reads that parameter and any earlier
 * settings; FindViews builds the adapters and shows either the broadcast-format table (base) or
 * the device list with its buttons (rover); InitConfig fills the formats from the receiver's
 * capability and restores the earlier choices. In rover mode the user adds devices through a scan
 * screen, picks one by tapping and deletes one by long press. Either OK button serializes a new
 * RtkRtxPoco as JSON into the result intent and closes, so the caller receives the settings under
 * NavBackKey.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Driver;

namespace App.Droid.Activities
{
    /// <summary>
    /// The activity handles the listed configuration changes itself instead of being recreated, so
    /// field state such as the device list survives rotation or a locale change.
    /// </summary>
    [Activity(Label = "RtkBluetoothActivity",
        Icon = "@drawable/ic_action_atom",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class RtkBluetoothActivity : AtomBaseActivity
    {
        private TableLayout baseLayout;
        private Spinner broadcastFormat;
        private Button okBase;
        private ListView bluetoothDevices;
        private LinearLayout actionLayout;
        private Button scan;
        private Button okRover;

        private ArrayAdapter<string> broadcastFormatAdapter;
        private Adapters.NameCheckedAdapter bluetoothDevicesAdapter;

        /// <summary>
        /// Display rows for the rover device list; each Name is the device name and MAC joined by
        /// CombineNameMac, and ItemClick keeps at most one row checked.
        /// </summary>
        private List<Utils.NameChecked> bluetoothItems = new List<Utils.NameChecked>();
        public List<Utils.NameChecked> BluetoothItems { get { return bluetoothItems; } set { bluetoothItems = value; } }
        private List<string> broadcastFormatItems = new List<string>();
        public List<string> BroadcastFormatItems { get { return broadcastFormatItems; } set { broadcastFormatItems = value; } }

        /// <summary>
        /// Holds the settings passed in on entry and is replaced by a freshly built object when
        /// either OK button is pressed.
        /// </summary>
        Services.Poco.RtkRtxPoco poco;
        Utils.RtkRtxParam param;

        /// <summary>
        /// Kept index-aligned with BluetoothItems: the long-press delete removes the same position
        /// from both, and SetNewDevice uses this list for its duplicate check.
        /// </summary>
        List<Services.Poco.DevicePoco> devices;
        GnssInstrumentCapability gnssCapability;

        private string selectedBroadcastFormatItem;
        public string SelectedBroadcastFormatItem
        {
            get
            {
                return selectedBroadcastFormatItem;
            }
            set
            {
                // The backing field changes only when the spinner helper reports success for the
                // index looked up in BroadcastFormatItems, so a value it rejects leaves the
                // previous selection in place.
                if (Methods.BaseViewMethods.SetSpinnerSelection(broadcastFormat, Methods.BaseCollectionMethods.GetConstIndex(BroadcastFormatItems, value)))
                {
                    selectedBroadcastFormatItem = value;
                }
            }
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.mp_activity_rtk_bluetooth);
        }

        protected override void Initialize()
        {
            // param is read before base.Initialize because FindViews and InitConfig dereference
            // it; poco may be null and is null-checked where it is used.
            param = JsonConvert.DeserializeObject<Utils.RtkRtxParam>(Intent.GetStringExtra(Utils.ConstValue.NavToKey));
            poco = param.rtkRtxPoco;
            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                Methods.AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.bluetooth), Utils.PlateauService.jobService.ActiveJob);
            }
        }

        /// <summary>
        /// Unhooks exactly the handlers attached in InitViews; each view is null-checked in case it
        /// was never found.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (broadcastFormat != null)
            {
                broadcastFormat.ItemSelected -= broadcastFormat_ItemSelected;
            }

            if (okBase != null)
            {
                okBase.Click -= OkBase_Click;
            }

            if (bluetoothDevices != null)
            {
                bluetoothDevices.ItemClick -= BluetoothDevices_ItemClick;
            }

            if (bluetoothDevices != null)
            {
                bluetoothDevices.ItemLongClick -= BluetoothDevices_ItemLongClick;
            }

            if (scan != null)
            {
                scan.Click -= Scan_Click;
            }

            if (okRover != null)
            {
                okRover.Click -= OkRover_Click;
            }
        }

        protected override void DestroyObjects()
        {
            // Only the format adapter is disposed here; the device adapter is not passed to a
            // dispose helper in this class.
            Methods.BaseDisposeMethods.DisposeAdapter(broadcastFormatAdapter);
        }

        protected override void FindViews()
        {
            baseLayout = Methods.BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.mp_rtkbluetooth_baselayout);

            broadcastFormat = Methods.BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.mp_rtkbluetooth_broadcastformat);
            broadcastFormatAdapter = new ArrayAdapter<string>
                (
                    this,
                    Resource.Layout.mp_toolbar_spinner_item_actionbar,
                    BroadcastFormatItems
                );
            broadcastFormatAdapter.SetDropDownViewResource(Resource.Layout.mp_layout_simple_spinner_dropdown_item);
            broadcastFormat.Adapter = broadcastFormatAdapter;

            okBase = Methods.BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.mp_rtkbluetooth_okbase);

            bluetoothDevices = Methods.BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.mp_rtkbluetooth_bluetoothdevices);
            bluetoothDevicesAdapter = new Adapters.NameCheckedAdapter(this, BluetoothItems);
            bluetoothDevices.Adapter = bluetoothDevicesAdapter;

            actionLayout = Methods.BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.mp_rtkbluetooth_actionlayout);

            scan = Methods.BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.mp_rtkbluetooth_scan);
            okRover = Methods.BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.mp_rtkbluetooth_okrover);

            // Rover mode shows the device list and the scan/OK buttons and hides the base table;
            // any other role shows only the base table.
            if (param.baseRover == Utils.BaseRover.Rover)
            {
                baseLayout.Visibility = ViewStates.Gone;
                bluetoothDevices.Visibility = ViewStates.Visible;
                actionLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                baseLayout.Visibility = ViewStates.Visible;
                bluetoothDevices.Visibility = ViewStates.Gone;
                actionLayout.Visibility = ViewStates.Gone;
            }
        }

        protected override void InitFields()
        {
            devices = new List<Services.Poco.DevicePoco>();
        }

        protected override void InitConfig()
        {
            try
            {
                gnssCapability = Utils.PlateauService.receiverService.GetGnssInstrumentCapability();

                // With no capability the format list is left as it was, so it stays empty on a
                // first entry and no default is selected below.
                if (gnssCapability != null)
                {
                    Methods.BaseCollectionMethods.CollectionViewClear(BroadcastFormatItems, broadcastFormatAdapter);
                    // Rover mode takes the rover format list and base mode the base list, then
                    // drops the RTCM21, RTCM22 and RTCM23 entries; for example, a capability list
                    // of four formats that includes RTCM22 leaves three spinner items.
                    Methods.BaseCollectionMethods.CollectionViewAddRange(BroadcastFormatItems, broadcastFormatAdapter,
                        (param.baseRover == Utils.BaseRover.Rover
                        ? gnssCapability.SupportedBluetoothRoverDataFormats.ToList()
                        : gnssCapability.SupportedBluetoothBaseDataFormats.ToList()).Where(t => t != Utils.CorrectionDataFormatString.RTCM21 &&
                        t != Utils.CorrectionDataFormatString.RTCM22 &&
                        t != Utils.CorrectionDataFormatString.RTCM23).ToList());
                }

                // The first format is selected as a default, then overwritten by the saved format
                // when one exists; a saved format the setter rejects leaves this default in place.
                if (BroadcastFormatItems.Count > 0)
                {
                    SelectedBroadcastFormatItem = BroadcastFormatItems[0];
                }

                if (poco != null && poco.RtkBluetooth != null)
                {
                    SelectedBroadcastFormatItem = poco.RtkBluetooth.BroadcastFormat;
                }

                if (param.baseRover == Utils.BaseRover.Rover &&
                    poco != null && poco.RtkBluetooth != null)
                {
                    if (poco.RtkBluetooth.Devices != null)
                    {
                        // Restored rows all start unchecked; the loop below then checks the one
                        // whose combined name equals the saved selected device.
                        BluetoothItems.AddRange(poco.RtkBluetooth.Devices.Select(x => new Utils.NameChecked
                        {
                            Name = Methods.BaseTextMethods.CombineNameMac(x.Name, x.MacAddress),
                            Checked = false,
                        }));

                        // devices now refers to the same list object held by poco, not a copy, so
                        // later additions and removals change that list too.
                        devices = poco.RtkBluetooth.Devices;
                    }

                    if (poco.RtkBluetooth.SelectedDevice != null)
                    {
                        for (int i = 0; i < BluetoothItems.Count; i++)
                        {
                            if (BluetoothItems[i].Name == Methods.BaseTextMethods.CombineNameMac(poco.RtkBluetooth.SelectedDevice.Name, poco.RtkBluetooth.SelectedDevice.MacAddress))
                            {
                                BluetoothItems[i].Checked = true;
                                break;
                            }
                        }
                    }
                    // The adapter is notified only in rover mode, the only mode in which rows are
                    // added here.
                    bluetoothDevicesAdapter.NotifyDataSetChanged();
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            broadcastFormat.ItemSelected += broadcastFormat_ItemSelected;
            okBase.Click += OkBase_Click;
            bluetoothDevices.ItemClick += BluetoothDevices_ItemClick;
            bluetoothDevices.ItemLongClick += BluetoothDevices_ItemLongClick;
            scan.Click += Scan_Click;
            okRover.Click += OkRover_Click;
        }

        void broadcastFormat_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Only a position that differs from the spinner's Tag updates the selection, which
                // is routed through the setter; any exception is logged, not rethrown.
                if ((int)((sender as Spinner).Tag) != e.Position || ((sender as Spinner).Tag) == null)
                {
                    SelectedBroadcastFormatItem = BroadcastFormatItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Base mode builds a poco holding only the broadcast format; since this button is shown
        /// only in base mode, the source type here resolves to RadioTransmit.
        /// </summary>
        private void OkBase_Click(object sender, EventArgs e)
        {
            poco = new Services.Poco.RtkRtxPoco();
            poco.LinkParameterType = LinkParameterType.SerialPort;
            poco.CorrectionDataSourceType = param.baseRover == Utils.BaseRover.Rover ? CorrectionDataSourceType.RoverCorrectionIn : CorrectionDataSourceType.RadioTransmit;
            poco.RtkBluetooth = new Services.Poco.RtkBluetoothPoco();
            poco.RtkBluetooth.BroadcastFormat = SelectedBroadcastFormatItem;

            // The result intent targets param.typeActivity and carries the poco as JSON under
            // NavBackKey, which the calling screen reads back.
            Intent intent = new Intent(this, param.typeActivity);
            intent.PutExtra(Utils.ConstValue.NavBackKey, JsonConvert.SerializeObject(poco));
            SetResult(Result.Ok, intent);
            Close();
        }

        void BluetoothDevices_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Single selection: every row is unchecked before the tapped row is checked, so at
                // most one row is ever checked.
                for (int i = 0; i < BluetoothItems.Count; i++)
                {
                    BluetoothItems[i].Checked = false;
                }

                BluetoothItems[e.Position].Checked = true;

                bluetoothDevicesAdapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        void BluetoothDevices_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                // Shows a popup titled with the details string offering one delete action;
                // deleting removes the same position from devices and BluetoothItems so both lists
                // stay aligned.
                Methods.BasePopupMethods.AlertSelect(this, new List<string>() { Resources.GetString(Resource.String.delete) }, new List<Action>()
                {
                        () =>
                        {
                            devices.RemoveAt(e.Position);
                            BluetoothItems.RemoveAt(e.Position);
                            bluetoothDevicesAdapter.NotifyDataSetChanged();
                        },
                },
                Resources.GetString(Resource.String.details), null);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        void Scan_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the scan screen with SingleTop and ClearTop, marking a receiver Bluetooth
                // scan and naming this activity as the return target; found devices come back
                // through OnActivityResult with the same request code.
                Intent intent = new Intent(this, typeof(DeviceScanActivity));
                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                intent.PutExtra(Utils.ConstValue.NavToKey, JsonConvert.SerializeObject(new Utils.NewDeviceParam
                {
                    connectType = InstrumentConnectionType.Bluetooth,
                    IsReceiverBluetooth = true,
                    typeActivity = GetType(),
                }));
                StartActivityForResult(intent, Utils.AtomRequestCode.receiver_bluetooth_new_device);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        void OkRover_Click(object sender, EventArgs e)
        {
            try
            {
                int index;
                // Finds the first checked row; if the loop ends at Count, no row is checked. For
                // example, with three rows and the second checked, index is 1; with none checked,
                // index is 3 and an alert is shown.
                for (index = 0; index < BluetoothItems.Count; index++)
                {
                    if (BluetoothItems[index].Checked)
                    {
                        break;
                    }
                }

                if (index >= BluetoothItems.Count)
                {
                    Methods.BasePopupMethods.AlertOK(this, Resource.String.id_There_is_no_selected_item);
                    return;
                }

                poco = new Services.Poco.RtkRtxPoco();
                poco.LinkParameterType = LinkParameterType.SerialPort;
                poco.CorrectionDataSourceType = param.baseRover == Utils.BaseRover.Rover ? CorrectionDataSourceType.RoverCorrectionIn : CorrectionDataSourceType.RadioTransmit;
                poco.RtkBluetooth = new Services.Poco.RtkBluetoothPoco();
                // The device list is rebuilt from the display names by splitting each combined
                // name back into name and MAC, not copied from the devices field.
                poco.RtkBluetooth.Devices = BluetoothItems.Select(x => new Services.Poco.DevicePoco
                {
                    Name = Methods.BaseTextMethods.GetNameByFullName(x.Name),
                    MacAddress = Methods.BaseTextMethods.GetMacByFullName(x.Name)
                }).ToList();
                // The selected device is split from the checked row the same way, so it matches
                // one entry in Devices.
                poco.RtkBluetooth.SelectedDevice = new Services.Poco.DevicePoco
                {
                    Name = Methods.BaseTextMethods.GetNameByFullName(BluetoothItems[index].Name),
                    MacAddress = Methods.BaseTextMethods.GetMacByFullName(BluetoothItems[index].Name)
                };
                // The current spinner format is stored with the device choice so that InitConfig
                // can restore both on the next visit.
                poco.RtkBluetooth.BroadcastFormat = SelectedBroadcastFormatItem;

                Intent intent = new Intent(this, param.typeActivity);
                intent.PutExtra(Utils.ConstValue.NavBackKey, JsonConvert.SerializeObject(poco));
                SetResult(Result.Ok, intent);
                Close();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                // Only an OK result from the scan request is handled; the payload is a JSON list
                // of devices under NavBackKey.
                if (requestCode == Utils.AtomRequestCode.receiver_bluetooth_new_device && resultCode == Result.Ok)
                {
                    List<Services.Poco.DevicePoco> pocos = JsonConvert.DeserializeObject<List<Services.Poco.DevicePoco>>(data.GetStringExtra(Utils.ConstValue.NavBackKey));
                    SetNewDevice(pocos);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Merges scanned devices into the list: null or empty input changes nothing, and each
        /// device that IsDeviceExist does not find in devices is appended, unchecked, to both
        /// lists, so rescanning a known device adds no duplicate row. The adapter is notified once
        /// after the loop rather than per device.
        /// </summary>
        public void SetNewDevice(List<Services.Poco.DevicePoco> pocos)
        {
            if (pocos != null && pocos.Count > 0)
            {
                foreach (var item in pocos)
                {
                    bool isBelongTo = false;
                    int index = 0;
                    if (!Methods.AtomValidateMethods.IsDeviceExist(devices, item, out index, out isBelongTo))
                    {
                        BluetoothItems.Add(new Utils.NameChecked
                        {
                            Name = Methods.BaseTextMethods.CombineNameMac(item.Name, item.MacAddress),
                            Checked = false
                        });
                        devices.Add(item);
                    }
                }

                bluetoothDevicesAdapter.NotifyDataSetChanged();
            }
        }
    }
}
