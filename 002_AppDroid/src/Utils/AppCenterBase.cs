/*
 * Starts App Center analytics and crash reporting, then turns log messages into tracked errors.
 * Init starts the SDK, registers a tracer with the shared Log, and caches device, network and user
 * details in static fields. The tracer hands each message it receives to ExceptionListener.
 * ExceptionListener wraps the message in an Exception and sends it with brand, model, IP, user id
 * and network type as properties. Init must run before those properties carry values; until then
 * each is null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.Content;
using Android.OS;
using Android.Telephony;
using Java.Util;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Brimeto.Ems.Cross;

namespace App.Droid.Utils
{
    public class AppCenterBase
    {

        protected static void Init(Context context, string id, string token)
        {
            try
            {
                AppCenter.Start(token, typeof(Analytics), typeof(Crashes));

                // The tracer is registered before the device details are read. If a later step in
                // the try block throws, messages still reach App Center, but every field not yet
                // reached stays null.
                Log.Tracers.Add(Tracer);
                UserId = id;
                Brand = Build.Brand;
                Manufacture = Build.Manufacturer;
                Model = Build.Model;
                CpuAbi = Build.CpuAbi;
                AndroidVersion = Build.VERSION.Release;
                AndroidSdk = Build.VERSION.Sdk;

                // Only the first address returned for the local host name is kept; an empty result
                // leaves IP null.
                IPAddress[] ipAddress = Dns.GetHostAddresses(Dns.GetHostName());
                if (ipAddress != null && ipAddress.Length > 0)
                {
                    IP = ipAddress[0].ToString();
                }

                // Network type and country are read only when the telephony service is available;
                // otherwise both stay null.
                TelephonyManager telephonyManager = (TelephonyManager)context.GetSystemService(Context.TelephonyService);
                if (telephonyManager != null)
                {
                    NetworkType = telephonyManager.NetworkType.ToString();
                    Country = telephonyManager.NetworkCountryIso;
                }
                Lanugage = Locale.Default.DisplayLanguage;
            }
            catch (Exception e)
            {
                Log.Logger("AppCenterBase").Error(e.ToString());
            }
        }

        /// <summary>
        /// Each call builds a new Exception from the message text, so the report has no original
        /// stack trace; the tag argument is not sent.
        /// </summary>
        private static void ExceptionListener(string exception, string tag)
        {
            var ex = new Exception(exception);
            var properties = new Dictionary<string, string>();
            properties.Add("Brand", Brand);
            properties.Add("Model", Model);
            properties.Add("IP", IP);
            properties.Add("UserId", UserId);
            properties.Add("NetworkType", NetworkType);
            Crashes.TrackError(ex, properties);
        }

        private static AppCenterTracer Tracer = new AppCenterTracer();
        class AppCenterTracer : ILogTracer
        {
            public LogLevel Level => LogLevel.Critical;

            public void Flush()
            {

            }

            public void Trace(LogLevel level, string tag, string message)
            {
                ExceptionListener(message, tag);
            }
        }

        private static string Brand;
        private static string Manufacture;
        private static string Model;
        private static string CpuAbi;
        private static string AndroidVersion;
        private static string AndroidSdk;
        private static string IP;
        private static string UserId;
        private static string NetworkType;
        private static string Country;
        private static string Lanugage;
    }

    public class MyAppCenter : AppCenterBase
    {
        private static readonly string token = "YOUR_APPCENTER_APP_SECRET";
        /// <summary>
        /// Passes the first id in the list as the user id, or an empty string when the list is null
        /// or empty, together with the class's fixed token.
        /// </summary>
        public static void Init(Context context, List<string> ids)
        {
            if (ids != null && ids.Count > 0)
            {
                Init(context, ids[0], token);
            }
            else
            {
                Init(context, string.Empty, token);
            }
        }
    }
}
