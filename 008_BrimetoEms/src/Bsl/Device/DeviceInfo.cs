/*
 * Answers device and environment queries for the rest of the app: build identifiers, memory,
 * screen, storage paths and hardware availability. Each property reads live values from Android
 * build constants, Android and .NET environment folders, or system services obtained through
 * DroidUtils. The screen size is the only cached value. AppStorageDirectory creates its directory
 * when read, and RFIDAvailable and ScannerAvailable are constant false.
 */
using System;
using System.Composition;
using System.IO;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Telephony;
using Android.Util;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Cross;
using Android.Content.PM;
using Android.Hardware.Camera2;
using Android.Locations;
using Android.Net;


namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// Shared means the composition container hands the same instance to every importer of
    /// IDeviceInfo, so the cached screen size is shared by all of them.
    /// </summary>
    [Code(Developers.RenreDex)]
    [Export(typeof(IDeviceInfo))]
    [Shared]
    internal class DeviceInfo : IDeviceInfo
    {
        #region Fields

        /// <summary>
        /// Null until the first ScreenSize read. The metrics captured then are returned on every
        /// later read, even if the display metrics change afterwards.
        /// </summary>
        Screen _screenSize;

        #endregion
        #region Implementation of IDeviceInfo Auto Properties
        public string Identifier => Android.OS.Build.Display;

        public string OSVersion => Android.OS.Build.VERSION.Release;

        public string DeviceModel => Android.OS.Build.Model;

        public string Manufacturer => Android.OS.Build.Manufacturer;

        public string MetaData => Application.Context.PackageName;

        public string SerialNumber => Android.OS.Build.Serial;

        public long RAMSize
        {
            get
            {
                ActivityManager.MemoryInfo memoryInfo = new ActivityManager.MemoryInfo();
                DroidUtils.ActivityManager.GetMemoryInfo(memoryInfo);
                // Integer division gives whole megabytes of total system memory; for example,
                // 1,610,612,736 bytes gives 1536.
                return memoryInfo.TotalMem / (1024 * 1024);
            }
        }

        /// <summary>
        /// Counts only the managed heap, without forcing a collection, in whole megabytes:
        /// 5,000,000 bytes gives 4.
        /// </summary>
        public long AppRAMSize => GC.GetTotalMemory(false) / (1024 * 1024);

        public Screen ScreenSize
        {
            get
            {
                if (_screenSize == null)
                {
                    DisplayMetrics displayMetrics = Application.Context.Resources.DisplayMetrics;
                    _screenSize = new Screen(displayMetrics.WidthPixels, displayMetrics.HeightPixels, displayMetrics.Xdpi, displayMetrics.Ydpi);
                }
                return _screenSize;
            }
        }

        /// <summary>
        /// This is the system download cache directory, not a path belonging to this app.
        /// </summary>
        public string CacheDirectory => Android.OS.Environment.DownloadCacheDirectory.AbsolutePath;

        /// <summary>
        /// The version name of this app's own package. Flags 0 requests no extra package details.
        /// </summary>
        public string AppVersion => Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;

        /// <summary>
        /// Returns the same folder as AppDocumentsDirectory.
        /// </summary>
        public string AppDataDirectory => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public string AppStorageDirectory
        {
            get
            {
                // Uses the external root when it is mounted, otherwise the data directory, then
                // appends the package name. For example, a mounted external root gives "{external
                // root}/{package name}". Reading the property creates that directory if it is
                // missing.
                var path = Path.Combine(ExternalStorageAvailable ? ExternalStorageDirectory : InternalStorageDirectory, MetaData);

                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                return path;
            }
        }

        public string CpuArch => Android.OS.Build.CpuAbi;

        /// <summary>
        /// Only a plain mounted state counts. A read-only mount reports a different state string
        /// and is treated as unavailable.
        /// </summary>
        public bool ExternalStorageAvailable => Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaMounted;

        public string InternalStorageDirectory => Android.OS.Environment.DataDirectory.AbsolutePath;

        public string ExternalStorageDirectory => Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;

        public bool BluetoothAvailable => BluetoothAdapter.DefaultAdapter != null;

        public bool CameraAvailable => DroidUtils.CameraManager.GetCameraIdList().Length > 0;

        /// <summary>
        /// The type pattern also covers a null service: null fails the match, so the result is
        /// false.
        /// </summary>
        public bool PhoneAvailable => DroidUtils.TelephonyManager is TelephonyManager TeleMgr && TeleMgr.PhoneType != PhoneType.None;

        /// <summary>
        /// No active network gives null, which is not equal to true, so the result is false.
        /// </summary>
        public bool NetworkConnected => DroidUtils.ConnectivityManager.ActiveNetworkInfo?.IsConnected == true;

        public bool GPSAvailable => DroidUtils.LocationManager.IsProviderEnabled(LocationManager.GpsProvider);

        public bool RFIDAvailable => false;

        public bool ScannerAvailable => false;

        public string Product => Android.OS.Build.Product;

        public string Hardware => Android.OS.Build.Hardware;

        /// <summary>
        /// Returns the same release string as OSVersion.
        /// </summary>
        public string Firmware => Android.OS.Build.VERSION.Release;

        public string ExternalStorageState => Android.OS.Environment.ExternalStorageState;

        public string RoamAppDataDirectory => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public string FontsDirectory => Environment.GetFolderPath(Environment.SpecialFolder.Fonts);

        public string AppDocumentsDirectory => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public string AppMusicsDirectory => Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);

        public string AppPicturesDirectory => Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

        public string AppVideosDirectory => Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);

        public string TemplatesDirectory => Environment.GetFolderPath(Environment.SpecialFolder.Templates);

        public string UserProfileDirectory => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        #endregion
    }
}
