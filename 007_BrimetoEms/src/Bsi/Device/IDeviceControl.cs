/*
 * Contract for switching device radios and USB monitoring and querying them. Each Enable method
 * returns a bool while its Disable counterpart returns nothing, and a matching State property
 * reads the current setting. Bluetooth and Wi-Fi discovery each run as a task that a
 * CancellationToken can stop. The Bluetooth scan also hands each device to a callback as it is
 * found, and an IWifiApDesc from Wi-Fi discovery is what WifiConnect takes, with the password
 * defaulting to empty.
 */
using System;
using Brimeto.Ems.Cross;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Brimeto.Ems.Cross.Types;
namespace Brimeto.Ems.Bsi.Device
{
    [Code(Developers.Joshua)]
    public interface IDeviceControl
    {
        bool WifiState { get; }
        bool MobileDataState { get; }
        bool BluetoothState { get; }
        string BluetoothAdapterName { get; }
        bool UsbMonitorState { get; }
        event EventHandler<EventArgs<bool>> UsbConnectionStateChanged;

        bool EnableWifi();
        void DisableWifi();
        bool EnableMobileData();
        void DisableMobileData();
        bool EnableBluetooth();
        void DisableBluetooth();
        event Action OnBluetoothStateOn;
        event Action OnBluetoothStateOff;
        bool EnableUsbMonitor();
        void DisableUsbMonitor();

        IReadOnlyList<String> QueryUsbDevice();

        String ConfigureAdb(String deviceDesc, String parameter = "");

        Task<IReadOnlyList<IBluetoothDeviceDesc>> DiscoverBluetooth(Action<IBluetoothDeviceDesc> DeviceFound, CancellationToken ct);
        Task<IReadOnlyList<IWifiApDesc>> DiscoverWifi(CancellationToken ct);
        bool WifiConnect(IWifiApDesc ap, String password = "");

    }

}
