/*
 * Contract for switching Bluetooth, Wi-Fi and mobile data on and off and for reading their state.
 * Bluetooth and Wi-Fi scans run as cancellable tasks that return read-only lists.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Joshua)]
    public interface IDeviceControlManager : IManager
    {
        event Action OnBluetoothStateOn;
        event Action OnBluetoothStateOff;
        bool BluetoothState {get;}
        string BluetoothAdaptername {get;}
        /// <summary>
        /// Each Enable method returns a bool, while each Disable method returns nothing.
        /// </summary>
        bool EnableBluetooth();
        void DisableBluetooth();
        /// <summary>
        /// DeviceFound is invoked with an IBluetoothDeviceDesc, and the task result is a read-only
        /// list of them.
        /// </summary>
        Task<IReadOnlyList<IBluetoothDeviceDesc>> DiscoverBluetooth(Action<IBluetoothDeviceDesc> DeviceFound,CancellationToken ct);

        bool WifiState {get;}
        bool EnableWifi();
        void DisableWifi();

        bool MobileDataState { get;}
        bool EnableMobileData();
        void DisableMobileData();

        Task<IReadOnlyList<IWifiApDesc>> DiscoverWifi(CancellationToken ct);
        /// <summary>
        /// When no password is passed it defaults to an empty string.
        /// </summary>
        bool WifiConnect(IWifiApDesc ap, string password = @"");
    }
}
