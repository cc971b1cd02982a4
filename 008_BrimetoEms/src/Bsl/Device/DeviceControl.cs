/*
 * Exposes the device's Wi-Fi, mobile data and Bluetooth radios through one shared, exported object
 * that forwards each query and command to the matching controller singleton. Bluetooth on and off
 * notifications go from BluetoothController into this object's private handlers and out again
 * through its own events, so subscribers never attach to the controller directly. Apart from those
 * event subscriptions, no state is kept here.
 */
using System;
using Android.Content;
using Android.Net.Wifi;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Android.Net;
using System.Composition;

namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// Device Control implementation
    /// </summary>
    [Export(typeof(Brimeto.Ems.Bsi.Device.IDeviceControl))]
    [System.Composition.Shared]
    [Brimeto.Ems.Cross.Code(Brimeto.Ems.Cross.Developers.Ethan)]
    partial class DeviceControl : Brimeto.Ems.Bsi.Device.IDeviceControl
    {
        /// <summary>
        /// Subscribes once per instance. Because the export is shared, a composition container
        /// hands out a single instance, so each controller notification is re-raised once.
        /// </summary>
        public DeviceControl()
        {
            BluetoothController.Instance.OnStateOn += BluetoothStateOn;
            BluetoothController.Instance.OnStateOff += BluetoothStateOff;
        }

        public bool WifiState => WifiController.Instance.State;

        public bool MobileDataState => MobileDataController.Instance.State;

        public bool BluetoothState => BluetoothController.Instance.State;

        public event Action OnBluetoothStateOn;

        /// <summary>
        /// Handles the controller's on-event. The null-conditional call makes the notification a
        /// no-op when nobody has subscribed.
        /// </summary>
        private void BluetoothStateOn()
        {
            OnBluetoothStateOn?.Invoke();
        }

        public event Action OnBluetoothStateOff;

        private void BluetoothStateOff()
        {
            OnBluetoothStateOff?.Invoke();
        }

        public string BluetoothAdapterName => BluetoothController.Instance.AdapterName;

        public event EventHandler<Cross.Types.EventArgs<bool>> UsbConnectionStateChanged;

        /// <summary>
        /// Returns the controller's result unchanged. The disable methods return nothing, so
        /// callers can only confirm the off state by reading WifiState afterwards.
        /// </summary>
        public bool EnableWifi()
        {
            return WifiController.Instance.Enable();
        }

        public void DisableWifi()
        {
            WifiController.Instance.Disable();
        }

        public bool EnableMobileData()
        {
            return MobileDataController.Instance.Enable();
        }

        public void DisableMobileData()
        {
            MobileDataController.Instance.Disable();
        }

        public bool EnableBluetooth()
        {
            return BluetoothController.Instance.Enable();
        }

        public void DisableBluetooth()
        {
            BluetoothController.Instance.Disable();
        }

        /// <summary>
        /// Passes deviceFound through, so callers see each device as the controller reports it
        /// while the returned task yields the full list. Cancellation is likewise left to the
        /// controller.
        /// </summary>
        public Task<IReadOnlyList<Bsi.Device.IBluetoothDeviceDesc>> DiscoverBluetooth(Action<Bsi.Device.IBluetoothDeviceDesc> deviceFound, System.Threading.CancellationToken ct)
        {
            return BluetoothController.Instance.Discover(deviceFound, ct);
        }

        public Task<IReadOnlyList<Bsi.Device.IWifiApDesc>> DiscoverWifi(System.Threading.CancellationToken ct)
        {
            return WifiController.Instance.Discover(ct);
        }

        /// <summary>
        /// The default empty password is forwarded unchanged to WifiController.Connect.
        /// </summary>
        public bool WifiConnect(Bsi.Device.IWifiApDesc ap, string password = "")
        {
            return WifiController.Instance.Connect(ap, password);
        }
    }
}
