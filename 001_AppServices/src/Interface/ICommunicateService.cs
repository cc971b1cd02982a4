/*
 * Declares the Bluetooth operations of a service: reading the adapter name and on/off state,
 * switching Bluetooth on or off, and discovering devices, which reports each found device to a
 * callback, returns a read-only list and accepts a cancellation token.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Bsi.Device;
using System.Threading.Tasks;
using System.Threading;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    public interface ICommunicateService : IService
    {
        /// <summary>
        /// 获取蓝牙设备名称.
        /// </summary>
        string BluetoothAdapterName { get; }

        /// <summary>
        /// 关闭蓝牙.
        /// </summary>
        void BluetoothSwitchOff();

        /// <summary>
        /// 打开蓝牙.
        /// </summary>
        bool BluetoothSwitchOn();

        /// <summary>
        /// 搜索蓝牙设备.
        /// </summary>
        Task<IReadOnlyList<IBluetoothDeviceDesc>> BluetoothDiscovery(Action<IBluetoothDeviceDesc> findDevice, CancellationToken cancellationToken);

        /// <summary>
        /// 获取蓝牙状态.
        /// </summary>
        bool GetBluetoothStatus();
        
        /// <summary>
        /// Carries no arguments, so handlers learn nothing beyond the change itself.
        /// </summary>
        event Action OnBluetoothStateOn;

        /// <summary>
        /// Counterpart of OnBluetoothStateOn, raised for the off state.
        /// </summary>
        event Action OnBluetoothStateOff;

    }
}
