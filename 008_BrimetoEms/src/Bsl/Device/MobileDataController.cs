/*
 * Reports whether the mobile data network is connected and switches mobile data on or off through
 * a lazily created single instance. The constructor looks up the ConnectivityManager and, through
 * Java reflection, its setMobileDataEnabled(boolean) method, which Enable and Disable then invoke.
 * State reports connection rather than the enabled setting. Enable therefore returns the
 * connection state read right after the switch call.
 */
using System;
using Android.Content;
using Android.Net;
using Java.Lang;
using Java.Lang.Reflect;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Cross;


namespace Brimeto.Ems.Bsl.Device
{
    [Code(Developers.Drameto)]
    internal class MobileDataController
    {
        #region Fields

        /// <summary>
        /// Volatile together with the double-checked lock in Instance, so the constructor runs at
        /// most once.
        /// </summary>
        private static volatile MobileDataController _instance;
        private static readonly object _syncRoot = new object();
        readonly ConnectivityManager _manager;
        readonly Method _setMobileDataEnabled;

        #endregion

        #region Constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="MobileDataController"/> class from being created.
        /// </summary>
        MobileDataController()
        {
            _manager = DroidUtils.GetSystemService<ConnectivityManager>(Context.ConnectivityService);

            var enable = Java.Lang.Boolean.Type;
            // This lookup runs outside any try. If the method cannot be found, Java reflection
            // throws and the Instance getter fails.
            _setMobileDataEnabled = _manager.Class.GetMethod("setMobileDataEnabled", enable);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static MobileDataController Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new MobileDataController();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        public bool State
        {
            get
            {
                // A device without a mobile network type gives null here, which is reported as
                // false.
                var mobile = _manager.GetNetworkInfo(ConnectivityType.Mobile);
                if (mobile == null)
                    return false;
                return mobile.IsConnected;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Enables this instance.
        /// </summary>
        public bool Enable()
        {
            // An existing mobile connection short-circuits, so nothing is invoked.
            if (State) return true;

            try
            {
                _setMobileDataEnabled.Invoke(_manager, new Java.Lang.Object[] { Java.Lang.Boolean.True });
                // Connecting takes time, so this can be false even when the call itself succeeded.
                return State;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Disables this instance.
        /// </summary>
        public void Disable()
        {
            try
            {
                // Every exception is swallowed and nothing is returned, so callers cannot tell
                // whether mobile data was turned off.
                _setMobileDataEnabled.Invoke(_manager, new Java.Lang.Object[] { Java.Lang.Boolean.False });

            }
            catch (System.Exception ex)
            {
            }
        }

        #endregion
    }
}
