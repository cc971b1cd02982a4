/*
 * Listens for the system's Wi-Fi scan-results broadcast and republishes the scan list held by the
 * supplied WifiManager as a .NET event. Registering and unregistering come from
 * BroadcastReceiverMonitor.Start and Stop, which use the filter built here.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// A Utility class to monitor the wifi scan results
    /// </summary>
    [Android.Content.BroadcastReceiverAttribute]
    [Brimeto.Ems.Cross.Code(Brimeto.Ems.Cross.Developers.Ethan)]
    class WifiMonitor : Bsl.Util.BroadcastReceiverMonitor
    {

        public event EventHandler<Brimeto.Ems.Cross.Types.EventArgs<IEnumerable<Android.Net.Wifi.ScanResult>>> OnScanResultAvailable;

        /// <summary>
        /// A monitor built without a WifiManager still receives broadcasts, but OnReceive raises
        /// nothing.
        /// </summary>
        public WifiMonitor()
        {

        }

        public WifiMonitor(Android.Net.Wifi.WifiManager wifiManager)
        {
            _wifiManager = wifiManager;
        }

        /* --------------------  Access method of Base Class  --------------------- */

        protected override Android.Content.IntentFilter Filter
        {
            get
            {
                var filter = new Android.Content.IntentFilter();

                filter.AddAction("android.net.wifi.SCAN_RESULTS");

                return filter;
            }
        }

        private Android.Net.Wifi.WifiManager _wifiManager;
        /// <summary>
        /// This handle constructor is used by the Android runtime binding when it wraps an existing
        /// Java receiver object.
        /// </summary>
        protected WifiMonitor(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        /* -------------------  Implement from  Base Class  ----------------------- */

        /// <summary>
        /// override base
        /// </summary>
        public override void OnReceive(Context context, Intent intent)
        {
            // Reads ScanResults at the moment of the broadcast, so subscribers get the manager's
            // current list.
            if (_wifiManager != null)
            {
                OnScanResultAvailable?.Invoke(this, new Cross.Types.EventArgs<IEnumerable<Android.Net.Wifi.ScanResult>>(_wifiManager.ScanResults));
            }
        }
    }
}
