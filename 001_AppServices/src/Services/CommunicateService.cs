/*
 * Forwards Bluetooth control and status to an injected IDeviceControlManager and re-raises its
 * on/off notifications as its own events. The constructor subscribes to the manager's events, and
 * ReleaseManagedResources removes those subscriptions. Discovery is passed to the manager only
 * while Bluetooth reports on.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Threading;
using System.Threading.Tasks;
using App.Services.Interface;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;

namespace App.Services.Services
{
    [Shared]
    [Export(typeof(ICommunicateService))]
    public class CommunicateService : ServiceBase, ICommunicateService
    {
        /// <summary>
        /// The manager is set once by the composition constructor. Every member except
        /// ReleaseManagedResources dereferences it without a null check.
        /// </summary>
        private IDeviceControlManager deviceCtrlManager;
        public event Action OnBluetoothStateOn;

        public event Action OnBluetoothStateOff;

        [ImportingConstructor]
        public CommunicateService(IDeviceControlManager deviceCtrlManager)
        {
            this.deviceCtrlManager = deviceCtrlManager;
            // These subscriptions let the manager reach this service until ReleaseManagedResources
            // removes them.
            this.deviceCtrlManager.OnBluetoothStateOn += BluetoothStateOn;
            this.deviceCtrlManager.OnBluetoothStateOff += BluetoothStateOff;
        }

        protected override void ReleaseManagedResources()
        {
            try
            {
                if (deviceCtrlManager != null)
                {
                    this.deviceCtrlManager.OnBluetoothStateOn -= BluetoothStateOn;
                    this.deviceCtrlManager.OnBluetoothStateOff -= BluetoothStateOff;
                }
            }
            catch (Exception e)
            {
                // An unsubscription failure is logged and not rethrown, so releasing resources
                // still completes.
                this.Logger().Error(e.ToString());
            }
        }

        private void BluetoothStateOn()
        {
            // Nothing happens when no one has subscribed.
            OnBluetoothStateOn?.Invoke();
        }

        private void BluetoothStateOff()
        {
            OnBluetoothStateOff?.Invoke();
        }

        /// <summary>
        /// 获取蓝牙设备名字
        /// </summary>
        public string BluetoothAdapterName
        {
            get { return deviceCtrlManager.BluetoothAdaptername; }
        }

        /// <summary>
        /// Bluetooth switch on.
        /// </summary>
        public bool BluetoothSwitchOn()
        {
            return deviceCtrlManager.EnableBluetooth();
        }

        /// <summary>
        /// Bluetooths the switch off.
        /// </summary>
        public void BluetoothSwitchOff()
        {
            deviceCtrlManager.DisableBluetooth();
        }

        /// <summary>
        /// Bluetooths the discovery.
        /// </summary>
        /// <param name="findDevice">The find device.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public Task<IReadOnlyList<IBluetoothDeviceDesc>> BluetoothDiscovery(Action<IBluetoothDeviceDesc> findDevice, CancellationToken cancellationToken)
        {
            // When Bluetooth is off, the method returns a completed task holding an empty list.
            // The manager is not called and findDevice is never invoked.
            if (!GetBluetoothStatus())
            {
                return Task.FromResult<IReadOnlyList<IBluetoothDeviceDesc>>(new List<IBluetoothDeviceDesc>());
            }
            return deviceCtrlManager.DiscoverBluetooth(findDevice, cancellationToken);
        }

        /// <summary>Gets the bluetooth status.</summary>
        /// <value>The bluetooth status.</value>
        public bool GetBluetoothStatus()
        {
            return deviceCtrlManager.BluetoothState;
        }
    }
}
