// Stand-in for Mono.Android: the devices a setting of this machine puts near the phone. ANDROID_STANDIN_POSITIONS
// names a file of GPS fixes ("latitude,longitude,height,accuracy,time" a line, time in ISO 8601) that the location
// service plays; ANDROID_STANDIN_BLUETOOTH ("name=address;...") names the Bluetooth devices in range.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.Bluetooth
{
    public sealed partial class BluetoothAdapter
    {
        /// <summary>The devices in range, as ANDROID_STANDIN_BLUETOOTH names them.</summary>
        internal static IEnumerable<(string Name, string Address)> InRange =>
            (System.Environment.GetEnvironmentVariable("ANDROID_STANDIN_BLUETOOTH") ?? string.Empty).Split(';')
                .Select(p => p.Split('=')).Where(p => p.Length == 2).Select(p => (p[0].Trim(), p[1].Trim().ToUpperInvariant()));

        /// <summary>Discovery starts, finds each device in range and finishes, broadcast as on a phone.</summary>
        public bool StartDiscovery()
        {
            if (!IsEnabled) return false;
            Android.App.AndroidHost.SendBroadcast(new Intent(ActionDiscoveryStarted));
            foreach (var device in InRange)
                Android.App.AndroidHost.SendBroadcast(new Intent(BluetoothDevice.ActionFound).PutExtra(BluetoothDevice.ExtraDevice, new BluetoothDevice(device.Address)));
            Android.App.AndroidHost.SendBroadcast(new Intent(ActionDiscoveryFinished));
            return true;
        }
    }

    public sealed partial class BluetoothDevice : IParcelable
    {
        static readonly HashSet<string> bonded = new HashSet<string>();

        /// <summary>The name of a device in range; null for any other address.</summary>
        public string Name => BluetoothAdapter.InRange.Where(d => d.Address == Address).Select(d => d.Name).FirstOrDefault();
        public Bond BondState { get { lock (bonded) return bonded.Contains(Address) ? Bond.Bonded : Bond.None; } }

        /// <summary>Pairs with a device in range (at once); a device out of range cannot be paired.</summary>
        public bool CreateBond()
        {
            if (Name == null) return false;
            lock (bonded) bonded.Add(Address);
            return true;
        }

        // Hidden API, reached by reflection.
        bool RemoveBond() { lock (bonded) return bonded.Remove(Address); }

        public int DescribeContents() => 0;
        public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) => dest.WriteString(Address);
    }
}

namespace Android.Locations
{
    public partial class LocationManager
    {
        readonly Dictionary<ILocationListener, Handler> playing = new Dictionary<ILocationListener, Handler>();

        static string PositionsFile => System.Environment.GetEnvironmentVariable("ANDROID_STANDIN_POSITIONS");

        /// <summary>Only GPS is ever enabled, and only when a positions file is set.</summary>
        public bool IsProviderEnabled(string provider) => provider == GpsProvider && !string.IsNullOrEmpty(PositionsFile);

        /// <summary>Plays the file's fixes to the listener on the host's loop, spaced as their times are.</summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            if (!IsProviderEnabled(provider)) return;
            RemoveUpdates(listener);
            var fixes = System.IO.File.ReadLines(PositionsFile).Where(l => l.Trim().Length > 0).Select(l =>
            {
                var f = l.Split(',');
                return new Location(GpsProvider)
                {
                    Latitude = double.Parse(f[0], CultureInfo.InvariantCulture),
                    Longitude = double.Parse(f[1], CultureInfo.InvariantCulture),
                    Altitude = double.Parse(f[2], CultureInfo.InvariantCulture),
                    Accuracy = float.Parse(f[3], CultureInfo.InvariantCulture),
                    Time = DateTimeOffset.Parse(f[4].Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToUnixTimeMilliseconds()
                };
            }).ToList();
            var handler = new Handler();
            lock (playing) playing[listener] = handler;
            foreach (var fix in fixes)
                handler.PostDelayed(() => listener.OnLocationChanged(fix), fix.Time - fixes[0].Time);
        }

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener, Looper looper) =>
            RequestLocationUpdates(provider, minTime, minDistance, listener);

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (playing)
                if (playing.Remove(listener, out var handler)) Android.App.AndroidHost.RemoveQueued(handler, null);
        }
    }
}
