/*
 * Provides one lazily created controller that owns a UsbMonitor and re-raises its USB attach and
 * detach events to the controller's subscribers. The constructor gets the UsbManager, starts the
 * monitor and subscribes to it. The finalizer unsubscribes, stops and disposes the monitor.
 * QueryUsbDevices lists the attached devices as strings from the UsbManager, and the enable and
 * disable methods leave the monitor untouched.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Hardware.Usb;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;
using EventArgs = Brimeto.Ems.Cross.Types.EventArgs;


namespace Brimeto.Ems.Bsl.Device
{
    [Code(Developers.Drameto)]
    internal class UsbController
    {
        #region Fields

        /// <summary>
        /// Singleton storage. It is volatile and paired with a double-checked lock so that only one
        /// controller and one monitor are created.
        /// </summary>
        static volatile UsbController _instance = null;
        static readonly object _syncRoot = new object();

        private UsbMonitor _monitor;
        private readonly UsbManager _manager;

        #endregion
        #region Events
        public event EventHandler<EventArgs<bool>> OnUsbConnectionStateChanged;
        #endregion
        #region Constructors
        private UsbController()
        {
            _manager = DroidUtils.GetSystemService<UsbManager>(Context.UsbService);
            _monitor = new UsbMonitor(_manager);
            _monitor.Start();
            // Monitor events are forwarded to whatever handlers are attached to the controller
            // at the time each event is raised.
            _monitor.OnUsbConnectionStateChanged += Monitor_OnUsbConnectionStateChanged;
        }

        #endregion

        #region Destructors
        /// <summary>
        /// Finalizes an instance of the <see cref="UsbController"/> class.
        /// </summary>
        ~UsbController()
        {
            // The handler is removed before the monitor is stopped and disposed, so no event is
            // forwarded during teardown.
            _monitor.OnUsbConnectionStateChanged -= Monitor_OnUsbConnectionStateChanged;
            _monitor.Stop();
            _monitor.Dispose();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static UsbController Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new UsbController();
                    }
                }

                return _instance;
            }
        }

        #endregion

        #region Methods

        private void Monitor_OnUsbConnectionStateChanged(object sender, EventArgs<bool> e)
        {
            // The monitor, not this controller, is passed on as the sender. The value is true for
            // attach and false for detach.
            OnUsbConnectionStateChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Enables the usb monitor
        /// </summary>
        /// <returns></returns>
        public bool EnableUsbMonitor()
        {
            // Always returns true and changes nothing; monitoring already starts in the
            // constructor.
            return true;
        }

        /// <summary>
        /// Disables the usb monitor
        /// </summary>
        public void DisableUsbMonitor()
        {
        }

        /// <summary>
        /// Queries the attached usb devices
        /// </summary>
        /// <returns></returns>
        public IReadOnlyList<string> QueryUsbDevices()
        {
            var list = new List<string>();

            // DeviceList maps device names to devices. Each device's ToString text is added, and
            // the list is empty when nothing is attached.
            foreach (var device in _manager.DeviceList)
            {
                list.Add(device.Value.ToString());
            }

            return list;
        }
        #endregion
    }
}
