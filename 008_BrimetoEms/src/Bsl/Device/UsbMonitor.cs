using System;
using Android.Content;
using Android.Hardware.Usb;
using Android.Runtime;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;
using EventArgs = Brimeto.Ems.Cross.Types.EventArgs;


namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// Registered for media mount and removal broadcasts on the file scheme.
    /// </summary>
    [BroadcastReceiver]
    [Code(Developers.Drameto)]
    internal class UsbMonitor : BroadcastReceiverMonitor
    {
        #region Fields and Events
        private UsbManager _manager;

        /// <summary>
        /// Initializes a new instance of the <see cref="UsbMonitor" /> class.
        /// </summary>
        public UsbMonitor()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsbMonitor"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public UsbMonitor(UsbManager manager)
        {
            _manager = manager;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Needed by Xamarin.Android to wrap an existing Java instance; _manager stays null on this
        /// path.
        /// </summary>
        protected UsbMonitor(IntPtr javaReference,
            JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {}

        #endregion

        #region Overriden from BroadcastReceiverMonitor

        #region Properties and Events
        public event EventHandler<EventArgs<bool>> OnUsbConnectionStateChanged;
        #endregion

        /// <summary>
        /// Media actions with a file data URI and USB attach and detach actions without a data URI
        /// get through this filter, so the branches in OnReceive are matched.
        /// </summary>
        protected override IntentFilter Filter
        {
            get
            {
                var filter = new IntentFilter();
                filter.AddAction(Intent.ActionMediaMounted);
                filter.AddAction(Intent.ActionMediaChecking);
                filter.AddAction(Intent.ActionMediaEject);
                filter.AddAction(Intent.ActionMediaRemoved);
                filter.AddAction(UsbManager.ActionUsbDeviceAttached);
                filter.AddAction(UsbManager.ActionUsbDeviceDetached);
                filter.AddDataScheme("file");
                filter.AddDataScheme("");
                return filter;
            }
        }

        /// <summary>
        /// Called when receive.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="intent">The intent.</param>
        public override void OnReceive(Context context, Intent intent)
        {
            // Only USB attach and detach raise the event, with true for attached and false for
            // detached; every other action is ignored.
            var action = intent.Action;

            if (action == UsbManager.ActionUsbDeviceAttached)
            {
                OnUsbConnectionStateChanged?.Invoke(this, new EventArgs<bool>(true));
            }
            else if (action == UsbManager.ActionUsbDeviceDetached)
            {
                OnUsbConnectionStateChanged?.Invoke(this, new EventArgs<bool>(false));
            }

        }

        #endregion
    }
}
