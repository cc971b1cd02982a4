// Stand-in for Mono.Android's device APIs (Android.Bluetooth, Android.Hardware(.Usb/.Camera2), Android.Net(.Wifi),
// Android.Locations, Android.Telephony, Android.Speech.Tts, Android.Media): what a phone reports when no Bluetooth,
// USB, Wi-Fi or mobile network is attached; Devices.Settings.cs adds the positions and Bluetooth devices a setting names.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Bluetooth
{
    public enum State { Off = 10, TurningOn = 11, On = 12, TurningOff = 13, Disconnected = 0, Connecting = 1, Connected = 2, Disconnecting = 3 }
    public enum Bond { None = 10, Bonding = 11, Bonded = 12 }

    /// <summary>The phone's Bluetooth adapter, switched off at first.</summary>
    public sealed partial class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ActionDiscoveryStarted = "android.bluetooth.adapter.action.DISCOVERY_STARTED";
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";
        public const string ActionConnectionStateChanged = "android.bluetooth.adapter.action.CONNECTION_STATE_CHANGED";
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";
        public const string ExtraPreviousState = "android.bluetooth.adapter.extra.PREVIOUS_STATE";
        public const int Error = int.MinValue;

        static readonly BluetoothAdapter adapter = new BluetoothAdapter();
        public static BluetoothAdapter DefaultAdapter => adapter;
        public static bool CheckBluetoothAddress(string address) => address != null && System.Text.RegularExpressions.Regex.IsMatch(address, "^([0-9A-F]{2}:){5}[0-9A-F]{2}$");

        public string Name => "standin";
        public string Address => "02:00:00:00:00:00";
        public State State { get; private set; } = State.Off;
        public bool IsEnabled => State == State.On;
        public bool IsDiscovering { get; private set; }

        /// <summary>Switches on; the state change is broadcast as on a phone.</summary>
        public bool Enable() => Switch(State.On);
        public bool Disable() => Switch(State.Off);
        /// <summary>
        /// Jumps straight to the target state and sends a single STATE_CHANGED broadcast. Android
        /// first reports TurningOn or TurningOff and broadcasts each step.
        /// </summary>
        bool Switch(State to)
        {
            if (State == to) return true;
            var from = State; State = to;
            var i = new Intent(ActionStateChanged); i.PutExtra(ExtraState, (int)to); i.PutExtra(ExtraPreviousState, (int)from);
            Android.App.AndroidHost.SendBroadcast(i);
            return true;
        }
        public bool CancelDiscovery() { IsDiscovering = false; return true; }
        public BluetoothDevice GetRemoteDevice(string address)
        {
            if (!CheckBluetoothAddress(address)) throw new Java.Lang.IllegalArgumentException(address + " is not a valid Bluetooth address");
            return new BluetoothDevice(address);
        }
        public BluetoothServerSocket ListenUsingRfcommWithServiceRecord(string name, Java.Util.UUID uuid) =>
            IsEnabled ? new BluetoothServerSocket() : throw new Java.IO.IOException("Bluetooth is off");
    }

    /// <summary>A remote device by address; connecting fails, as no device answers.</summary>
    public sealed partial class BluetoothDevice : Java.Lang.Object
    {
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ActionBondStateChanged = "android.bluetooth.device.action.BOND_STATE_CHANGED";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
        internal BluetoothDevice(string address) { Address = address; }
        public string Address { get; }
        public bool SetPin(byte[] pin) => false;
        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);
        public BluetoothSocket CreateInsecureRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);
        public override string ToString() => Address;
    }

    public sealed class BluetoothSocket : Java.Lang.Object
    {
        internal BluetoothSocket(BluetoothDevice d) { RemoteDevice = d; }
        public BluetoothDevice RemoteDevice { get; }
        public bool IsConnected => false;
        public System.IO.Stream InputStream => throw new Java.IO.IOException("socket not connected");
        public System.IO.Stream OutputStream => throw new Java.IO.IOException("socket not connected");
        public void Connect() => throw new Java.IO.IOException("read failed, socket might closed or timeout: no device " + RemoteDevice.Address + " in range");
        public System.Threading.Tasks.Task ConnectAsync() => System.Threading.Tasks.Task.Run(Connect);
        public void Close() { }
    }

    public sealed class BluetoothServerSocket : Java.Lang.Object
    {
        bool closed;
        /// <summary>No device ever connects: Accept waits until the socket is closed, then throws as Android does.</summary>
        public BluetoothSocket Accept() { while (!closed) System.Threading.Thread.Sleep(50); throw new Java.IO.IOException("socket closed"); }
        public System.Threading.Tasks.Task<BluetoothSocket> AcceptAsync() => System.Threading.Tasks.Task.Run(Accept);
        public BluetoothSocket Accept(int timeout) { System.Threading.Thread.Sleep(Math.Max(0, timeout)); throw new Java.IO.IOException("Try again"); }
        public void Close() => closed = true;
    }
}

namespace Android.Hardware
{
    public class SensorManager : Java.Lang.Object
    {
        public Sensor GetDefaultSensor(SensorType type) => null;
        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay rate) => false;
        public void UnregisterListener(ISensorEventListener listener) { }
        public void UnregisterListener(ISensorEventListener listener, Sensor sensor) { }
    }
    public enum SensorType { All = -1, Accelerometer = 1, Orientation = 3, Gyroscope = 4, Light = 5, Pressure = 6, Gravity = 9 }
    public enum SensorDelay { Ui = 2, Normal = 3 }
    public enum SensorStatus { }
    public class Sensor : Java.Lang.Object { public SensorType Type { get; } public string Name { get; } }
    public class SensorEvent : Java.Lang.Object { public Sensor Sensor { get; set; } public IList<float> Values { get; set; } public SensorStatus Accuracy { get; set; } public long Timestamp { get; set; } }
    public interface ISensorEventListener : IJavaObject
    {
        void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy);
        void OnSensorChanged(SensorEvent e);
    }
}

namespace Android.Hardware.Usb
{
    public class UsbDevice : Java.Lang.Object { public string DeviceName { get; set; } public int VendorId { get; set; } public int ProductId { get; set; } }

    /// <summary>No USB device or accessory is attached.</summary>
    public class UsbManager : Java.Lang.Object
    {
        public const string ActionUsbDeviceAttached = "android.hardware.usb.action.USB_DEVICE_ATTACHED";
        public const string ActionUsbDeviceDetached = "android.hardware.usb.action.USB_DEVICE_DETACHED";
        public const string ExtraDevice = "device";
        public IDictionary<string, UsbDevice> DeviceList => new Dictionary<string, UsbDevice>();
    }
}

namespace Android.Hardware.Camera2
{
    /// <summary>No camera is attached.</summary>
    public class CameraManager : Java.Lang.Object
    {
        public string[] GetCameraIdList() => new string[0];
    }
}

namespace Android.Net
{
    public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9, Bluetooth = 7, Dummy = 8 }

    public class NetworkInfo : Java.Lang.Object
    {
        public NetworkInfo(ConnectivityType type) { Type = type; }
        public ConnectivityType Type { get; }
        public string TypeName => Type.ToString().ToUpperInvariant();
        public bool IsConnected => false;
        public NetworkInfoState GetState() => NetworkInfoState.Disconnected;
    }
    public enum NetworkInfoState { Connecting = 0, Connected = 1, Suspended = 2, Disconnecting = 3, Disconnected = 4, Unknown = 5 }

    /// <summary>No network is connected: ActiveNetworkInfo is null and every network reports disconnected.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => null;
        /// <summary>
        /// Every type gets a disconnected NetworkInfo here, whereas Android returns null for a
        /// network type the device does not support.
        /// </summary>
        public NetworkInfo GetNetworkInfo(ConnectivityType type) => new NetworkInfo(type);
    }

    /// <summary>A URI (scheme:ssp#fragment); file paths are the local path.</summary>
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;
        Uri(string s) { text = s; }
        public static Uri Parse(string s) => new Uri(s);
        public static Uri FromFile(Java.IO.File f) => new Uri("file://" + f.AbsolutePath);
        public static readonly Uri Empty = new Uri("");
        /// <summary>
        /// A null string gives an empty one here, where Android's Uri.encode returns null.
        /// System.Uri.EscapeDataString also escapes ! ' ( ) *, which Android's encode leaves as
        /// they are.
        /// </summary>
        public static string Encode(string s) => System.Uri.EscapeDataString(s ?? "");
        public static string Encode(string s, string allow)
        {
            var sb = new System.Text.StringBuilder();
            foreach (var c in s ?? "") sb.Append(allow != null && allow.IndexOf(c) >= 0 ? c.ToString() : System.Uri.EscapeDataString(c.ToString()));
            return sb.ToString();
        }
        /// <summary>
        /// Null gives an empty string here, where Android's Uri.decode returns null.
        /// </summary>
        public static string Decode(string s) => System.Uri.UnescapeDataString(s ?? "");
        public string Scheme => text.IndexOf(':') > 0 ? text.Substring(0, text.IndexOf(':')) : null;
        /// <summary>
        /// For schemes other than file, the path comes from System.Uri.AbsolutePath, which stays
        /// percent-escaped, whereas Android's getPath returns it decoded.
        /// </summary>
        public string Path => Scheme == "file" ? Decode(text.Substring(7)) : System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u.AbsolutePath : text;
        public string Host => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u.Host : null;
        public override string ToString() => text;
        public int DescribeContents() => 0;
        public void WriteToParcel(Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags) => dest.WriteString(text);
    }
}

namespace Android.Net.Wifi
{
    public enum WifiState { Disabling = 0, Disabled = 1, Enabling = 2, Enabled = 3, Unknown = 4 }
    public enum WifiStatus { Current = 0, Disabled = 1, Enabled = 2 }
    public enum ProtocolType { Wpa = 0, Rsn = 1 }
    public enum KeyManagementType { None = 0, WpaPsk = 1 }
    public enum PairwiseCipherType { None = 0, Tkip = 1, Ccmp = 2 }
    public enum GroupCipherType { Wep40 = 0, Wep104 = 1, Tkip = 2, Ccmp = 3 }
    public enum AuthAlgorithmType { Open = 0, Shared = 1 }

    public class ScanResult : Java.Lang.Object
    {
        public string Ssid { get; set; }
        public string Bssid { get; set; }
        public string Capabilities { get; set; }
        public int Level { get; set; }
        public int Frequency { get; set; }
    }

    public class WifiConfiguration : Java.Lang.Object
    {
        public string Ssid { get; set; }
        public string Bssid { get; set; }
        public int NetworkId { get; set; } = -1;
        public bool HiddenSSID { get; set; }
        public WifiStatus StatusField { get; set; }
        public string PreSharedKey { get; set; }
        public int Priority { get; set; }
        public IList<string> WepKeys { get; } = new string[4];
        public int WepTxKeyIndex { get; set; }
        public Java.Util.BitSet AllowedProtocols { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedKeyManagement { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedPairwiseCiphers { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedGroupCiphers { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedAuthAlgorithms { get; } = new Java.Util.BitSet();
    }

    /// <summary>The phone's Wi-Fi: it can be switched on, but no access point is ever in range, so no network joins.</summary>
    public class WifiManager : Java.Lang.Object
    {
        public const string ScanResultsAvailableAction = "android.net.wifi.SCAN_RESULTS";
        public const string WifiStateChangedAction = "android.net.wifi.WIFI_STATE_CHANGED";
        public const string ExtraWifiState = "wifi_state";
        public const string ExtraPreviousWifiState = "previous_wifi_state";
        readonly List<WifiConfiguration> configured = new List<WifiConfiguration>();
        public bool IsWifiEnabled { get; private set; }
        public WifiState WifiState => IsWifiEnabled ? WifiState.Enabled : WifiState.Disabled;
        public bool SetWifiEnabled(bool enabled)
        {
            if (IsWifiEnabled == enabled) return true;
            var from = WifiState; IsWifiEnabled = enabled;
            var i = new Intent(WifiStateChangedAction); i.PutExtra(ExtraWifiState, (int)WifiState); i.PutExtra(ExtraPreviousWifiState, (int)from);
            Android.App.AndroidHost.SendBroadcast(i);
            return true;
        }
        /// <summary>A scan finds nothing; its results are broadcast as on a phone.</summary>
        public bool StartScan()
        {
            if (!IsWifiEnabled) return false;
            Android.App.AndroidHost.SendBroadcast(new Intent(ScanResultsAvailableAction));
            return true;
        }
        public IList<ScanResult> ScanResults => new List<ScanResult>();
        public IList<WifiConfiguration> ConfiguredNetworks => IsWifiEnabled ? new List<WifiConfiguration>(configured) : null;
        public int AddNetwork(WifiConfiguration config)
        {
            if (!IsWifiEnabled) return -1;
            config.NetworkId = configured.Count; configured.Add(config); return config.NetworkId;
        }
        public bool SaveConfiguration() => IsWifiEnabled;
        public bool EnableNetwork(int netId, bool disableOthers) => IsWifiEnabled && configured.Exists(c => c.NetworkId == netId);
        public bool Disconnect() => IsWifiEnabled;
    }
}

namespace Java.Util
{
    public class BitSet : Java.Lang.Object
    {
        readonly HashSet<int> bits = new HashSet<int>();
        /// <summary>
        /// A negative index is simply stored here, while Java's BitSet throws
        /// IndexOutOfBoundsException for it.
        /// </summary>
        public void Set(int i) => bits.Add(i);
        public void Clear(int i) => bits.Remove(i);
        public void Clear() => bits.Clear();
        public bool Get(int i) => bits.Contains(i);
    }
}

namespace Android.Locations
{
    public enum Availability { OutOfService = 0, Available = 2 }
    public enum GpsEvent { Started = 1, Stopped = 2, SatelliteStatus = 4 }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        /// <summary>
        /// Extras are not copied here, unlike Android's copy constructor, which copies them along
        /// with the other fields.
        /// </summary>
        public Location(Location l) { Provider = l.Provider; Latitude = l.Latitude; Longitude = l.Longitude; Altitude = l.Altitude; Accuracy = l.Accuracy; Time = l.Time; Speed = l.Speed; Bearing = l.Bearing; }
        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Speed { get; set; }
        public float Bearing { get; set; }
        public long Time { get; set; }
        /// <summary>
        /// Presence is read from a non-zero value, so an accuracy, speed or bearing set to 0
        /// reports false here. Android keeps a flag set by the setter, so an explicit 0 still
        /// counts as present.
        /// </summary>
        public bool HasAccuracy => Accuracy != 0;
        public bool HasSpeed => Speed != 0;
        public bool HasBearing => Bearing != 0;
        public Bundle Extras { get; set; }
        /// <summary>Great-circle distance on a sphere of radius 6371 km, in metres.</summary>
        public float DistanceTo(Location dest)
        {
            // Android measures this distance on the WGS84 ellipsoid, so results here can differ
            // slightly from a phone's.
            double r = Math.PI / 180, dLat = (dest.Latitude - Latitude) * r, dLon = (dest.Longitude - Longitude) * r;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Latitude * r) * Math.Cos(dest.Latitude * r) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return (float)(6371000 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
        }
    }

    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
    }

    public class GpsSatellite : Java.Lang.Object
    {
        public float Azimuth { get; set; }
        public float Elevation { get; set; }
        public int Prn { get; set; }
        public float Snr { get; set; }
        public bool UsedInFix() => false;
    }

    public class GpsStatus : Java.Lang.Object
    {
        public IEnumerable<GpsSatellite> Satellites => new List<GpsSatellite>();
        public interface IListener : IJavaObject { void OnGpsStatusChanged([GeneratedEnum] GpsEvent e); }
    }

    /// <summary>The phone's location service with no network position.</summary>
    public partial class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public bool AddGpsStatusListener(GpsStatus.IListener listener) => true;
        public void RemoveGpsStatusListener(GpsStatus.IListener listener) { }
        public GpsStatus GetGpsStatus(GpsStatus status) => status ?? new GpsStatus();
    }
}

namespace Android.Telephony
{
    public enum SimState { Unknown = 0, Absent = 1, Ready = 5 }
    public enum DataConnectionStatus { Disconnected = 0, Connecting = 1, Connected = 2, Suspended = 3 }
    public enum PhoneType { None = 0 }
    public enum NetworkType { Unknown = 0, Nr = 20 }

    /// <summary>A phone with no SIM card.</summary>
    public class TelephonyManager : Java.Lang.Object
    {
        public SimState SimState => SimState.Absent;
        public DataConnectionStatus DataState => DataConnectionStatus.Disconnected;
        public PhoneType PhoneType => PhoneType.None;
        public string NetworkOperator => "";
        public string NetworkOperatorName => "";
        public string NetworkCountryIso => "";
        public string SimCountryIso => "";
        public bool IsNetworkRoaming => false;
        public string DeviceId => null;
        public string GetImei(int slot) => null;
        public string GetMeid(int slot) => null;
        public NetworkType NetworkType => NetworkType.Unknown;
    }
}

namespace Android.Speech.Tts
{
    public enum OperationResult { Error = -1, Success = 0 }

    /// <summary>No speech engine is installed: initialisation reports an error and nothing is spoken.</summary>
    public class TextToSpeech : Java.Lang.Object
    {
        public TextToSpeech(Context context, IOnInitListener listener)
        {
            Android.App.AndroidHost.Enqueue(null, () => listener?.OnInit(OperationResult.Error), 0);
        }
        public OperationResult Stop() => OperationResult.Success;
        public interface IOnInitListener : IJavaObject { void OnInit([GeneratedEnum] OperationResult status); }
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer();
        public void Start() { }
        public void Stop() { }
        public void Release() { }
        public void Reset() { }
        public void SetVolume(float left, float right) { }
        /// <summary>
        /// Nothing plays, so Completion is never raised here, unlike Android, which raises it when
        /// playback ends.
        /// </summary>
        public event EventHandler Completion;
    }
}

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public bool FillAfter { get; set; }
        public int RepeatCount { get; set; }
        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;
        public IInterpolator Interpolator { get; set; }
        bool running;
        /// <summary>Runs on the host's loop: AnimationStart at once, AnimationEnd after Duration x (RepeatCount + 1); an infinite repeat (-1) never ends by itself.</summary>
        internal void Begin()
        {
            running = true;
            Android.App.AndroidHost.Enqueue(null, () => AnimationStart?.Invoke(this, new AnimationStartEventArgs()), 0);
            if (RepeatCount >= 0) Android.App.AndroidHost.Enqueue(null, End, Duration * (RepeatCount + 1));
        }
        void End() { if (!running) return; running = false; AnimationEnd?.Invoke(this, new AnimationEndEventArgs()); }
        public void Cancel() => End();
        public void Reset() => running = false;
        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        public class AnimationStartEventArgs : EventArgs { }
        public class AnimationEndEventArgs : EventArgs { }
    }
    public enum RepeatMode { Restart = 1, Reverse = 2 }
    /// <summary>
    /// The alpha values are ignored here: the animation only times its start and end events and
    /// never changes the view, unlike Android's AlphaAnimation.
    /// </summary>
    public class AlphaAnimation : Animation { public AlphaAnimation(float fromAlpha, float toAlpha) { } }
    public interface IInterpolator : IJavaObject { }
    public class LinearInterpolator : Java.Lang.Object, IInterpolator { }
    public class RotateAnimation : Animation
    {
        /// <summary>
        /// The angles and pivots are ignored here, so the view is never rotated, unlike on Android.
        /// </summary>
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotX, Dimension pivotYType, float pivotY) { }
    }
    /// <summary>
    /// The offsets are ignored here, so the view never moves, unlike on Android.
    /// </summary>
    public class TranslateAnimation : Animation { public TranslateAnimation(float fromX, float toX, float fromY, float toY) { } }
    public enum Dimension { Absolute = 0, RelativeToSelf = 1 }
}

// Namespaces the code imports without using a type from them.
namespace Android.Location { internal static class NamespaceMarker { } }
namespace Android.Bluetooth.LE { internal static class NamespaceMarker { } }
