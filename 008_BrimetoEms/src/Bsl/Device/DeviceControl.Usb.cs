using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross.Types;

namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// The USB part of the device control: relays the USB controller while the monitor is enabled.
    /// </summary>
    partial class DeviceControl
    {
        public bool UsbMonitorState { get; private set; }

        public bool EnableUsbMonitor()
        {
            if (!UsbMonitorState && UsbController.Instance.EnableUsbMonitor())
            {
                UsbController.Instance.OnUsbConnectionStateChanged += UsbStateChanged;
                UsbMonitorState = true;
            }
            return UsbMonitorState;
        }

        public void DisableUsbMonitor()
        {
            if (UsbMonitorState)
            {
                UsbController.Instance.OnUsbConnectionStateChanged -= UsbStateChanged;
                UsbController.Instance.DisableUsbMonitor();
                UsbMonitorState = false;
            }
        }

        public IReadOnlyList<string> QueryUsbDevice()
        {
            return UsbController.Instance.QueryUsbDevices();
        }

        /// <summary>
        /// Port forwarding through ADB is set up from the PC end; the handheld has no ADB host.
        /// </summary>
        public string ConfigureAdb(string deviceDesc, string parameter = "")
        {
            throw new NotSupportedException("ADB is configured from the PC, not on the device.");
        }

        private void UsbStateChanged(object sender, EventArgs<bool> e)
        {
            UsbConnectionStateChanged?.Invoke(this, e);
        }
    }
}
