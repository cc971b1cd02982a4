/*
 * Forwards Bluetooth, Wi-Fi and mobile-data control to an injected IDeviceControl, and passes its
 * Bluetooth on and off notifications on to this class's own subscribers. The constructor
 * subscribes to the device events once, so listeners here learn of state changes without holding
 * the device object. Every other member returns the device's own result unchanged.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;


namespace Brimeto.Ems.Lsl {
	[Export(typeof(IDeviceControlManager))]
	[Shared]
	[Code(Developers.Joshua)]
	internal class DeviceControlManager : ManagerBase , IDeviceControlManager
        {
	    /// <summary>
	    /// Set once in the constructor and never replaced, so the subscriptions made there stay
	    /// attached to the same device object.
	    /// </summary>
	    private IDeviceControl _device_control;

	    public event Action OnBluetoothStateOn;
	    public event Action OnBluetoothStateOff;

        [ImportingConstructor]
	    public DeviceControlManager(IDeviceControl device_control)
	    {
		Requires.NotNull(device_control , "DeviceContrl");
		this._device_control = device_control;
		// These handlers relay device events for the whole life of this shared instance; nothing
		// here unsubscribes them.
		this._device_control.OnBluetoothStateOn += this.BluetoothStateOn;
		this._device_control.OnBluetoothStateOff += this.BluetoothStateOff;
	    }

	    private void BluetoothStateOn()
	    {
		// The null-conditional call turns a state change with no subscribers into a no-op.
		this.OnBluetoothStateOn?.Invoke();
	    }

	    private void BluetoothStateOff()
	    {
		this.OnBluetoothStateOff?.Invoke();
	    }


	    public bool BluetoothState => this._device_control.BluetoothState;

	    public string BluetoothAdaptername => this._device_control.BluetoothAdapterName;

	    public bool EnableBluetooth()
	    {
		return this._device_control.EnableBluetooth();
	    }

	    public void DisableBluetooth()
		{
		this._device_control.DisableBluetooth();
		}

	    /// <summary>
	    /// The callback and the cancellation token go straight to the device layer, and its task is
	    /// returned as is.
	    /// </summary>
	    public Task<IReadOnlyList<IBluetoothDeviceDesc>> DiscoverBluetooth(Action<IBluetoothDeviceDesc> DeviceFound, CancellationToken ct)
	    {
		return this._device_control.DiscoverBluetooth(DeviceFound, ct);
	    }
	    public bool WifiState => this._device_control.WifiState;

        public bool EnableWifi()
        {
            return this._device_control.EnableWifi();
        }

        public void DisableWifi()
        {
            this._device_control.DisableWifi();
        }

	    public Task<IReadOnlyList<IWifiApDesc>> DiscoverWifi(CancellationToken ct)
	    {
		return this._device_control.DiscoverWifi(ct);
	    }

	    public bool WifiConnect(IWifiApDesc ap, string password = "")
	    {
		return this._device_control.WifiConnect(ap, password);
	    }

	    public bool MobileDataState => this._device_control.MobileDataState;

        public bool EnableMobileData()
        {
            return this._device_control.EnableMobileData();
        }

        public void DisableMobileData()
        {
            this._device_control.DisableMobileData();
        }

    }
}
