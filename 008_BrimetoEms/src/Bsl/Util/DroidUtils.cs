#if __ANDROID__
using Android.Net;
using Android.Net.Wifi;
using Android.Content;
using Android.Locations;
using Android.Telephony;
using Android.Hardware;
using Android.Hardware.Camera2;
using Android.App;
using Android.Bluetooth;
using Android.Media;
using Android.OS;

namespace Brimeto.Ems.Bsl.Util
{
    /// <summary>
    /// A Utility class to interact with system
    /// </summary>
    [Brimeto.Ems.Cross.Code(Brimeto.Ems.Cross.Developers.Ken)]
    internal static class DroidUtils
    {
        /// <summary>
        /// Get a system service from Android system
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="service"></param>
        /// <returns></returns>
        public static T GetSystemService<T>(string service) where T : class
        {
            return Android.App.Application.Context.GetSystemService(service) as T;
        }

        /// <summary>
        /// Get the connectivity manager
        /// </summary>
        public static ConnectivityManager ConnectivityManager
        {
            get { return GetSystemService<ConnectivityManager>(Context.ConnectivityService); }
        }

        /// <summary>
        /// The activity manager
        /// </summary>
        public static ActivityManager ActivityManager
        {
            get { return GetSystemService<ActivityManager>(Context.ActivityService); }
        }

        /// <summary>
        /// Lcoation manager
        /// </summary>
        public static LocationManager LocationManager
        {
            get { return GetSystemService<LocationManager>(Context.LocationService); }
        }

        public static TelephonyManager TelephonyManager
        {
            get { return GetSystemService<TelephonyManager>(Context.TelephonyService); }
        }

        public static SensorManager SensorManager
        {
            get { return GetSystemService<SensorManager>(Context.SensorService); }
        }

        public static Android.Hardware.Camera2.CameraManager CameraManager
        {
            get { return GetSystemService<Android.Hardware.Camera2.CameraManager>(Context.CameraService); }
        }

        /// <summary>
        /// To start a activity in a specified context
        /// If context is null, default context will be used
        /// </summary>
        /// <param name="context"></param>
        /// <param name="intent"></param>
        public static void StartActivity(Context context, Intent intent)
        {
            if (context != null)
                context.StartActivity(intent);
            else
            {
                intent.SetFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(intent);
            }
        }

        /// <summary>
        /// To start a activity in a default context
        /// </summary>
        /// <param name="intent"></param>
        public static void StartActivity(Intent intent)
        {
            StartActivity(null, intent);
        }

            /// <summary>
        /// To start a activity in a default context
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="context"></param>
        public static void StartActivity<T>(Context context = null)
        {
            if (context != null)
                context.StartActivity(typeof(T));
            else
                Android.App.Application.Context.StartActivity(typeof(T));
        }

        /// <summary>
        /// Register a BroadcastReceiver in a targeted context
        /// </summary>
        /// <param name="context"></param>
        /// <param name="receiver"></param>
        /// <param name="intentFilter"></param>
        /// <returns></returns>
        public static Intent RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter intentFilter)
        {
            Intent intent = null;

            if (context != null)
            {
                intent = context.RegisterReceiver(receiver, intentFilter);
            }
            else
            {
                intent = Android.App.Application.Context.RegisterReceiver(receiver, intentFilter);
            }
            return intent;
        }

        /// <summary>
        /// Register a BroadcastReceiver in the default context
        /// </summary>
        /// <param name="receiver"></param>
        /// <param name="intentFilter"></param>
        /// <returns></returns>
        public static Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter intentFilter)
        {
            return RegisterReceiver(null, receiver, intentFilter);
        }

        /// <summary>
        /// Unregister a broadcast receiver in a specified context
        /// </summary>
        /// <param name="context"></param>
        /// <param name="receiver"></param>
        public static void UnregisterReceiver(Context context, BroadcastReceiver receiver)
        {
            if (context != null)
                context.UnregisterReceiver(receiver);
            else
                Android.App.Application.Context.UnregisterReceiver(receiver);
        }

        /// <summary>
        /// Unregister a broadcast receiver in a default context
        /// </summary>
        /// <param name="receiver"></param>
        public static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            UnregisterReceiver(null, receiver);
        }
    }
}
#endif
