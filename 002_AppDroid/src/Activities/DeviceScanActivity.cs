/*
 * Lets the user pick Bluetooth devices and returns them as JSON to the calling activity.
 * InitConfig reads a name-filter setting and the known device list, then starts one of two scans.
 * In receiver mode the scan goes through the receiver service; otherwise it uses the phone's
 * Bluetooth discovery, but only when Bluetooth is switched on. Found devices fill
 * BluetoothLvItems, and tapping a row toggles its check. OK cancels discovery and turns the
 * checked rows into DevicePoco objects. In instrument mode each device is first updated or added
 * through the instrument service. cancelTokenSrc is shared by discovery, refresh, OK and Close.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Bsi.Sensors;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    [Activity(Label = "DeviceActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait,
    ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection)]
    public class DeviceScanActivity : AtomBaseActivity
    {
        #region 控件属性
        LinearLayout bluetoothLayout;
        Button bluetoothSearch;
        ImageView bluetoothLocalImage;
        TextView bluetoothLocal;
        ProgressBar bluetoothProgress;
        ListView bluetoothDevices;

        LinearLayout wifiLayout;
        Button ok;
        #endregion

        ListViewImageTextCheckAdapter bluetoothLvAdapter;
        /// <summary>
        /// Defaults to true and is replaced by the system setting when one exists. It controls both
        /// the device listing and the discovery filter.
        /// </summary>
        bool filterInstrumentName = true;
        public List<ImageTextChecked> BluetoothLvItems { get; set; } = new List<ImageTextChecked>();
        /// <summary>
        /// Devices the instrument service already knows; Ok_Click checks new selections against it
        /// to decide between updating and adding.
        /// </summary>
        List<DevicePoco> deviceList;
        NewDeviceParam deviceParam;

        /// <summary>
        /// Cancels phone Bluetooth discovery. A cancelled CancellationTokenSource stays cancelled,
        /// so a refresh creates a new one before searching again.
        /// </summary>
        CancellationTokenSource cancelTokenSrc;
        /// <summary>
        /// Modal dialog used only during the receiver scan; DestroyObjects dismisses it if it is
        /// still open.
        /// </summary>
        ProgressDialogView progress;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.DeviceScanActivity);
        }

        protected override void Initialize()
        {
            // deviceParam must be set before the base call, because FindViews reads
            // IsReceiverBluetooth to choose the header icon.
            deviceParam = JsonConvert.DeserializeObject<NewDeviceParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void OnResume()
        {
            // The title is set on every resume, not only once at creation.
            base.OnResume();
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.tip_device_connect), PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        {
            if (bluetoothSearch != null)
            {
                bluetoothSearch.Click -= BluetoothSearch_Click;
            }

            if (bluetoothDevices != null)
            {
                bluetoothDevices.ItemClick -= bluetoothDevices_ItemClick;
            }

            if (ok != null)
            {
                ok.Click -= Ok_Click;
            }
        }

        protected override void DestroyObjects()
        {
            if(progress != null)
            {
                progress.Dismiss();
            }
        }

        protected override void FindViews()
        {
            bluetoothLayout = BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.bluetoothLayout);
            bluetoothSearch = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.btn_refresh);
            bluetoothLocalImage = BaseViewMethods.FindViewById<ImageView>(viewList, this, Resource.Id.image);
            // Header icon by mode: a receiver icon when scanning through the receiver, otherwise
            // the GNSS Bluetooth icon.
            if (deviceParam.IsReceiverBluetooth)
                bluetoothLocalImage.SetImageResource(Resource.Drawable.ic_list_item_device_bluetooth);
            else
                bluetoothLocalImage.SetImageResource(Resource.Drawable.ic_imageview_device_gnss_bluetooth);
            bluetoothLocal = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.tv_name_bluetooth_info);
            bluetoothProgress = BaseViewMethods.FindViewById<ProgressBar>(viewList, this, Resource.Id.progressBar);
            bluetoothDevices = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.listview_listitems);
            // The adapter wraps BluetoothLvItems itself; the scans change that list through
            // BaseCollectionMethods, passing the adapter as well.
            bluetoothLvAdapter = new ListViewImageTextCheckAdapter(this, BluetoothLvItems);
            bluetoothDevices.Adapter = bluetoothLvAdapter;

            wifiLayout = BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.wifiLayout);
            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.btn_ok);
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(this, Resource.String.tip_device_searching, true);
            deviceList = new List<DevicePoco>();
            cancelTokenSrc = new CancellationTokenSource();
        }

        protected override void InitConfig()
        {
            try
            {
                #region 获取过滤条件
                // If the settings or their Miscellaneous section are missing, the default filter
                // value stays in place.
                var systemSettingPoco = PlateauService.systemSettingService.Open();
                if (systemSettingPoco != null && systemSettingPoco.Miscellaneous != null)
                {
                    filterInstrumentName = systemSettingPoco.Miscellaneous.FilterInstrumentName;
                }
                #endregion

                //获取设备列表
                var nms = PlateauService.instrumentService.ListDevice(filterInstrumentName, PlateauService.instrumentService.CurrentInstrumentSerie);
                if (nms != null)
                {
                    // Each listed name is turned into a DevicePoco through GetDevice; if the
                    // listing is null, deviceList stays as the empty list from InitFields.
                    deviceList = nms.Select(x => { return PlateauService.instrumentService.GetDevice(x); }).ToList();
                    if (deviceList == null)
                        deviceList = new List<DevicePoco>();
                }

                // Only the Bluetooth type starts a scan. In Wi-Fi mode the layouts are switched,
                // and Ok_Click does nothing because it only handles Bluetooth.
                if (deviceParam.connectType == InstrumentConnectionType.Bluetooth)
                {
                    bluetoothLayout.Visibility = ViewStates.Visible;
                    wifiLayout.Visibility = ViewStates.Gone;

                    //搜索所有设备
                    if (deviceParam.IsReceiverBluetooth)
                    {
                        // Receiver mode shows the selected device's combined name and MAC. The
                        // inline progress bar is hidden because the receiver scan uses the modal
                        // dialog instead.
                        var device = PlateauService.instrumentService.GetSelectedDevice();
                        bluetoothLocal.Text = device.Name.CombineNameMac(device.MacAddress);
                        bluetoothProgress.Visibility = ViewStates.Gone;
                        SearchAvailableBluetoothDeviceByReceiver(true);
                    }
                    else
                    {
                        // With Bluetooth off, no search starts and the local name label is left
                        // unset.
                        if (PlateauService.communicateService.BluetoothSwitchOn())
                        {
                            bluetoothLocal.Text = PlateauService.communicateService.BluetoothAdapterName;
                            SearchAvailableBluetoothDevice(true);
                        }
                    }                   
                }
                else if (deviceParam.connectType == InstrumentConnectionType.Wifi)
                {
                    bluetoothLayout.Visibility = ViewStates.Gone;
                    wifiLayout.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                Logger<DeviceScanActivity>(this).Error($"{ex.ToString()}");
            }
        }

        /// <summary>
        /// 搜索蓝牙设备
        /// </summary>
        /// <param name="filter">是否用规则进行过滤</param>
        private void SearchAvailableBluetoothDevice(bool filter)
        {
            // The old results are cleared and the button is disabled, so a second search cannot
            // start while this one runs.
            BaseCollectionMethods.CollectionViewClear(BluetoothLvItems, bluetoothLvAdapter);
            bluetoothSearch.Enabled = false;
            bluetoothSearch.SetText(Resource.String.tip_device_searching);
            bluetoothProgress.Visibility = ViewStates.Visible;
            try
            {
                // The callback runs once for each discovered device. A device is listed only if
                // its name belongs to the current instrument series under the filter setting, and
                // its icon depends on the instrument type.
                PlateauService.communicateService.BluetoothDiscovery(x =>
                {
                    //如果能生成设备便加入可选择列表中
                    if (PlateauService.instrumentService.IsInstrumentInCurrentSeries(x.Name, filterInstrumentName))
                    {
                        BaseCollectionMethods.CollectionViewAdd(BluetoothLvItems, bluetoothLvAdapter, new ImageTextChecked
                        {
                            imageId = PlateauService.utilService.GetInstrumentType() == PositionInstrumentType.CatsOverBluetooth ? Resource.Drawable.ic_list_item_device_bluetooth2 : Resource.Drawable.ic_list_item_device_bluetooth,
                            text = x.Name.CombineNameMac(x.Address),
                            isChecked = false,
                        });
                    }
                }, cancelTokenSrc.Token).ContinueWith(t =>
                {
                    // The continuation runs on the UI context once discovery ends in any state,
                    // cancelled or failed included, so the button and progress bar are always
                    // restored.
                    bluetoothSearch.Enabled = true;
                    bluetoothSearch.SetText(Resource.String.COMMON_REFRESH);      
                    bluetoothProgress.Visibility = ViewStates.Gone;
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch(Exception ex)
            {
                // This covers an exception thrown while starting discovery, before any
                // continuation exists, so the UI is restored here.
                bluetoothSearch.Enabled = true;
                bluetoothSearch.SetText(Resource.String.COMMON_REFRESH);
                bluetoothProgress.Visibility = ViewStates.Gone;
 
                Logger<DeviceScanActivity>(this).Error($"{ex.ToString()}");
            }
        }

        private void SearchAvailableBluetoothDeviceByReceiver(bool filter)
        {
            try
            {
                // The continuation runs on the UI context. It clears and refills the list only
                // when the scan returns at least one device, so an empty result keeps the previous
                // rows.
                PlateauService.receiverService.ScanReceiverByBluetooth().ContinueWith(t =>
                {
                    progress.Dismiss();
                    if (t.Result != null && t.Result.Count() > 0)
                    {
                        BaseCollectionMethods.CollectionViewClear(BluetoothLvItems, bluetoothLvAdapter);
                        foreach (var desc in t.Result)
                        {
                            // Of the receiver's results, only names in the Bluetooth RTK series
                            // are listed.
                            if (PlateauService.instrumentService.IsBluetoothRtkSeries(desc.Name))
                            {
                                BaseCollectionMethods.CollectionViewAdd(BluetoothLvItems, bluetoothLvAdapter, new ImageTextChecked
                                {
                                    imageId = Resource.Drawable.ic_list_item_device_bluetooth,
                                    text = desc.Name.CombineNameMac(desc.Address),
                                    isChecked = false,
                                });
                            }
                        }
                    }

                }, TaskScheduler.FromCurrentSynchronizationContext());
                // The continuation is posted to this UI thread, so it cannot run before this
                // method returns; Show therefore always comes before its Dismiss.
                progress.Show();
            }
            catch (Exception ex)
            {
                // Dismissed only if it is still open, since the failure may happen before Show is
                // reached.
                if (progress.IsShowing)
                {
                    progress.Dismiss();
                }

                Logger<DeviceScanActivity>(this).Error($"{ex.ToString()}");
            }
        }


        protected override void InitViews()
        {
            bluetoothSearch.Click += BluetoothSearch_Click;
            bluetoothDevices.ItemClick += bluetoothDevices_ItemClick;
            ok.Click += Ok_Click;
        }

        #region 页面事件

        private void BluetoothSearch_Click(object sender, EventArgs e)
        {
            BluetoothSearch(true);
        }

        /// <summary>
        /// 蓝牙搜索
        /// </summary>
        /// <param name="filter"></param>
        private void BluetoothSearch(bool filter)
        {
            // Receiver mode scans again with no token. Instrument mode first replaces the token
            // source, because OK or an earlier cancel may have cancelled it.
            if (deviceParam.IsReceiverBluetooth)
            {
                SearchAvailableBluetoothDeviceByReceiver(filter);
            }
            else
            {
                cancelTokenSrc = new CancellationTokenSource();
                SearchAvailableBluetoothDevice(filter);
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the Bluetooth type produces a result; any other type leaves the screen open
                // without setting one.
                if (deviceParam.connectType == InstrumentConnectionType.Bluetooth)
                {
                    //设置本地设备参数
                    CancelBluetoothSearch();

                    // Discovery is cancelled before the list is read, so no late callback can add
                    // rows while the selection is collected.
                    var devices = new List<DevicePoco>();
                    foreach (var item in BluetoothLvItems)
                    {
                        if (item.isChecked)
                        {
                            var device = new DevicePoco();
                            // Name and MAC are split back out of the display text that
                            // CombineNameMac built during the scan.
                            device.Name = item.text.GetNameByFullName();
                            device.MacAddress = item.text.GetMacByFullName();
                            device.connectionType = InstrumentConnectionType.Bluetooth;
                            //如果是接收机类型，则保存
                            if (deviceParam.IsReceiverBluetooth)
                                devices.Add(device);
                            else
                            {
                                //如果是仪器
                                int index;
                                bool b;
                                // A known device with b false is updated in the service before it
                                // is returned. With b true it is returned unchanged. An unknown
                                // device is added under its name. A failed update or add shows a
                                // toast and leaves that device out of the result.
                                if (AtomValidateMethods.IsDeviceExist(deviceList, device, out index, out b))
                                {
                                    if (!b)
                                    {
                                        //不匹配，修改原来的，并加入结果集
                                        if (PlateauService.instrumentService.UpdateDevice(device))
                                        {
                                            devices.Add(device);
                                        }
                                        else
                                        {
                                            BasePopupMethods.ToastShow(this, $"{Resources.GetString(Resource.String.TXT_DEVICE)} {device.Name} {Resources.GetString(Resource.String.error_servie_device_update)}", ToastLength.Short);
                                        }
                                    }
                                    else
                                    {
                                        //匹配，直接加入结果集
                                        devices.Add(device);
                                    }
                                }
                                else if (PlateauService.instrumentService.AddDevice(device.Name, device))
                                {
                                    devices.Add(device);
                                }
                                else
                                {
                                    BasePopupMethods.ToastShow(this, $"{Resources.GetString(Resource.String.TXT_DEVICE)} {device.Name} {Resources.GetString(Resource.String.error_service_device_add)}", ToastLength.Short);
                                }
                            }
                        }
                    }
                    // Called even when nothing was checked, in which case the caller receives an
                    // empty JSON array.
                    Ok(devices);
                }
            }
            catch (Exception ex)
            {
                Logger<DeviceScanActivity>(this).Error($"{ex.ToString()}");

            }
        }

        private void bluetoothDevices_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Toggles the row's check; Ok_Click later reads isChecked to build the result.
                BluetoothLvItems[e.Position].isChecked = !BluetoothLvItems[e.Position].isChecked;
                bluetoothLvAdapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Logger<DeviceScanActivity>(this).Error($"{ex.ToString()}");

            }
        }
        #endregion

        #region 取消蓝牙设备搜索
        public void CancelBluetoothSearch()
        {
            // Cancels only discovery; a receiver scan that is running is not affected by this
            // token.
            if(cancelTokenSrc != null)
            {
                cancelTokenSrc.Cancel();
            }
        }
        #endregion

        private void Ok(List<DevicePoco> x)
        {
            // The result intent targets the activity type given in the launch parameter and
            // carries the selected devices as JSON.
            var result = new Intent(this, deviceParam.typeActivity);
            result.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(x));
            SetResult(Android.App.Result.Ok, result);
            Close();
        }

        public override void Close()
        {
            // Discovery is cancelled before closing, so a running search does not go on after the
            // activity is gone.
            CancelBluetoothSearch();
            base.Close();
        }
    }
}
