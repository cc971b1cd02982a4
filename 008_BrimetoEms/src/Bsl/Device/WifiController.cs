/*
 * Controls Wi-Fi through one lazily created controller: it reads and toggles the radio, scans for
 * access points and connects to one. The constructor creates a WifiMonitor, subscribes to its
 * scan-result event and then starts it. Discover stores a fresh completion source in _tcsScan and
 * starts a scan, and OnScanResultAvailable later converts the results to WifiApDesc objects and
 * completes that source. Connect reuses a saved network whose quoted SSID matches, or builds a
 * configuration from the access point's capability text, adds and saves it, and then enables the
 * network.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Net.Wifi;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;


namespace Brimeto.Ems.Bsl.Device
{
    [Code(Developers.Drameto)]
    internal class WifiController
    {
        #region Constructors

        static volatile WifiController _instance;
        static readonly object _syncRoot = new object();
        readonly WifiManager _manager;
        WifiMonitor _monitor;
        /// <summary>
        /// Only the most recent Discover call's source is held here and completed by results. An
        /// earlier pending task ends only through its own cancellation token.
        /// </summary>
        TaskCompletionSource<IReadOnlyList<IWifiApDesc>> _tcsScan;

        WifiController()
        {
            _manager = DroidUtils.GetSystemService<WifiManager>(Context.WifiService);

            _monitor = new WifiMonitor (_manager);
            // The subscription is made before Start, so no result event raised right after
            // starting is missed.
            _monitor.OnScanResultAvailable += OnScanResultAvailable;
            _monitor.Start ();
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Finalizes an instance of the <see cref="WifiController"/> class.
        /// </summary>
        ~WifiController()
        {
            // Stops and disposes the monitor but leaves the scan-result handler attached.
            _monitor.Stop();
            _monitor.Dispose();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static WifiController Instance {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new WifiController();
                    }
                }

                return _instance;
            }
        }

        public bool State
        {
            get
            {
                // Reflects whether the Wi-Fi radio is enabled, not whether it is connected.
                return  _manager.IsWifiEnabled;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Try to enable wifi
        /// </summary>
        /// <returns></returns>
        public bool Enable()
        {
            if (State)
                return true;

            // Returns whether the enable request was accepted, not whether Wi-Fi has finished
            // turning on.
            return _manager.SetWifiEnabled(true);
        }

        /// <summary>
        /// Disables wifi
        /// </summary>
        public void Disable()
        {
            if (!State)
                return;

            _manager.SetWifiEnabled(false);
        }

        /// <summary>
        /// Discover all the scannable wifi spots
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        public Task<IReadOnlyList<IWifiApDesc>> Discover(CancellationToken ct)
        {
            // A new source is created for every call and replaces the previous one in _tcsScan.
            var tcs = new TaskCompletionSource<IReadOnlyList<IWifiApDesc>>();
            _tcsScan = tcs;

            // The callback reads a captured local rather than the field, so canceling an older
            // token cannot cancel a newer scan.
            ct.Register(() =>
            {
                // A task already completed with results is left as it is; only a still-pending
                // task is canceled.
                if (!tcs.Task.IsCompleted)
                    tcs.TrySetCanceled();
            });

            // When the scan cannot be started, an already completed empty list is returned instead
            // of an error. _tcsScan is cleared so that stray results are ignored.
            if (!_manager.StartScan())
            {
                _tcsScan = null;
                return Task.FromResult((IReadOnlyList<IWifiApDesc>) new List<IWifiApDesc>());
            }

            return _tcsScan.Task;
        }

        /// <summary>
        /// Try to connect the given wifi
        /// </summary>
        /// <param name="ap">Wifi description</param>
        /// <param name="password">Password for the connection</param>
        /// <returns></returns>
        public bool Connect(IWifiApDesc ap, string password = "")
        {
            // ConfiguredNetworks can be null when Wi-Fi is off; in that case no saved
            // configuration is matched.
            var configs = _manager.ConfiguredNetworks;
            // -1 is the "no network" value, and AddNetwork also returns -1 when it fails.
            int networkId = -1;
            // Saved configurations store SSIDs in double quotes, so Lab is matched as "Lab"
            // including the quotes.
            var ssid = "\"" + ap.Ssid + "\"";
            var config = configs == null ? null : configs.FirstOrDefault(c => c.Ssid == ssid);

            if (config != null)
                networkId = config.NetworkId;
            else
            {
                //Not previously configured, must be secured
                config = new WifiConfiguration();
                config.Ssid = ssid;
                // Marks the network as hidden so the SSID is probed explicitly.
                config.HiddenSSID = true;
                config.StatusField = WifiStatus.Disabled;

                //Now WifiConfig for WPA
                if (ap.Capabilities.Contains("WPA"))
                {
                    config.AllowedProtocols.Set((int)ProtocolType.Wpa);
                    config.AllowedProtocols.Set((int)ProtocolType.Rsn);

                    config.AllowedKeyManagement.Set((int)KeyManagementType.WpaPsk);

                    config.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Ccmp);
                    config.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Tkip);

                    config.AllowedGroupCiphers.Set((int)GroupCipherType.Wep40);
                    config.AllowedGroupCiphers.Set((int)GroupCipherType.Wep104);
                    config.AllowedGroupCiphers.Set((int)GroupCipherType.Tkip);
                    config.AllowedGroupCiphers.Set((int)GroupCipherType.Ccmp);

                    // The quotes mark the key as a passphrase: password abc is stored as "abc"
                    // with its quotes.
                    config.PreSharedKey = "\"" + password + "\"";
                }
                //WifiConfig for WEP
                else if (ap.Capabilities.Contains("WEP"))
                {
                    config.Priority = 40;
                    config.AllowedKeyManagement.Set((int)KeyManagementType.None);

                    config.AllowedProtocols.Set((int)ProtocolType.Wpa);
                    config.AllowedProtocols.Set((int)ProtocolType.Rsn);

                    config.AllowedAuthAlgorithms.Set((int)AuthAlgorithmType.Open);
                    config.AllowedAuthAlgorithms.Set((int)AuthAlgorithmType.Shared);

                    config.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Ccmp);
                    config.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Tkip);

                    config.AllowedGroupCiphers.Set((int)GroupCipherType.Wep40);
                    config.AllowedGroupCiphers.Set((int)GroupCipherType.Wep104);

                    // Slot 0 gets the raw password and slot 1 the quoted form. The transmit index
                    // 0 selects slot 0.
                    config.WepKeys[0] = password;
                    config.WepKeys[1] = "\"" + password + "\"";
                    config.WepTxKeyIndex = 0;
                }
                //WifiConfig for Open
                else
                {
                    config.AllowedKeyManagement.Set((int)KeyManagementType.None);

                    config.AllowedProtocols.Set((int)ProtocolType.Wpa);
                    config.AllowedProtocols.Set((int)ProtocolType.Rsn);

                    config.AllowedAuthAlgorithms.Clear();

                    config.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Ccmp);
                    config.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Tkip);

                    config.AllowedGroupCiphers.Set((int)GroupCipherType.Wep40);
                    config.AllowedGroupCiphers.Set((int)GroupCipherType.Wep104);

                    config.AllowedGroupCiphers.Set((int)GroupCipherType.Tkip);
                    config.AllowedGroupCiphers.Set((int)GroupCipherType.Ccmp);
                }

                // Wi-Fi is switched on before the network is added; the result of that call is not
                // checked.
                _manager.SetWifiEnabled(true);
                networkId = _manager.AddNetwork(config);
                _manager.SaveConfiguration();
            }

            // Passing true asks Android to disable other networks while this one is enabled. A
            // missing network id gives false without any call.
            return networkId != -1 ? _manager.EnableNetwork(networkId, true) : false;
        }

        #endregion

        #region Private Methods

        void OnScanResultAvailable(object sender, EventArgs<IEnumerable<ScanResult>> e)
        {
            // With no pending scan, including after StartScan failed, the results are dropped.
            if (_tcsScan != null && e.Value != null)
            {
                var result = new List<IWifiApDesc>();

                foreach (var item in e.Value)
                {
                    result.Add(new WifiApDesc(item.Ssid, item.Bssid, item.Level, item.Capabilities));
                }

                // This has no effect if the task was already canceled or completed. Because
                // _tcsScan is not cleared, later result events hit the finished task and do
                // nothing.
                _tcsScan.TrySetResult(result);
            }
        }

        #endregion
    }
}
