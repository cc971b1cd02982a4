using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimeto.Ems.Lsi;
using System.Composition;
using Brimeto.Ems.Cross;
using App.Services.Interface;
using Brimeto.Ems.Bsi.Sensors;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using App.Services.Poco;

namespace App.Services.Services
{
    /// <summary>
    /// includes high level methods for instrument service, it is higher than ems instrument manager class.
    /// Such as set instrument series, list device(ble, nfc), power status change event, instrument status change event, set gnss instrument manager or opticial instrument manager
    /// </summary>
    [Export(typeof(IInstrumentService))]
    [Shared]
    public class InstrumentService : ServiceBase, IInstrumentService
    {
        /// <summary>
        /// power status rechange notification, UI must use this event to update power status.
        /// </summary>
        public event Action<PowerStatus> OnPowerStatusChanged;

        /// <summary>
        /// instrument status rechange notification, UI must use this event to update instrument connection status.
        /// </summary>
        public event Action<InstrumentStatus> OnInstrumentStatusChanged;

        /// <summary>
        /// set the rover instrument manager and optical instrument manager 
        /// </summary>
        [ImportingConstructor]
        public InstrumentService(IGnssInstrumentManager gnssInstrumentManager, IOpticalInstrumentManager opticalInstrumentManager, IConfigureManager configManager)
        {
            this.gnssInstrumentManager = gnssInstrumentManager;
            this.opticalInstrumentManager = opticalInstrumentManager;
            this.configManager = configManager;
            InitPower();
            //init event subscribe
            InitEvent();
        }

        /// <summary>
        /// release resource of the instrument manager
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            try
            {
                // Null checks guard unsubscribing, while InitEvent assumes both managers are
                // non-null and would throw during construction otherwise.
                if (gnssInstrumentManager != null)
                {
                    gnssInstrumentManager.OnInstrumentStatusChanged -= instrumentManager_OnInstrumentStatusChanged;
                    gnssInstrumentManager.OnPowerStatusChanged -= instrumentManager_OnPowerStatusChanged;
                }
                if (opticalInstrumentManager != null)
                {
                    opticalInstrumentManager.OnInstrumentStatusChanged -= instrumentManager_OnInstrumentStatusChanged;
                    opticalInstrumentManager.OnPowerStatusChanged -= instrumentManager_OnPowerStatusChanged;
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// return the property of using device in ble. when no device use, the return is null.
        /// </summary>
#pragma warning disable 618
        public DevicePoco UsedDevice { get; set; }

        /// <summary>
        /// return the battery power status by instrument. Null if we haven't gotten one yet.
        /// </summary>
        public PowerStatus LastPowerStatus { get; private set; }

        /// <summary>
        /// the instrument driver category.
        /// </summary>
        private DriverCategory driverCategory;

        /// <summary>
        /// the series of instrument, it is used in instrument operation.
        /// </summary>
        private InstrumentSeries currentInstrumentSerie;

        /// <summary>
        /// return the property of current instrument status
        /// </summary>
        public InstrumentStatus InstrumentStatus => instrumentManager.InstrumentStatus;

        /// <summary>
        /// return the property of power status by instrument
        /// </summary>
        public PowerStatus PowerStatus => instrumentManager.PowerStatus;

        /// <summary>
        /// return the property of all subscriptions with Rtk
        /// </summary>
        public IEnumerable<Subscription> Subscriptions => instrumentManager.GetSubscriptions();

        /// <summary>
        /// return return instrument capabilities, such as support outputformat, support log rates, support subscriptions
        /// </summary>
        public InstrumentCapability InstrumentCapability
        {
            get
            {
                // Capabilities are hidden until the active manager reports ready, returning null
                // before that.
                if (IsReady)
                    return instrumentManager.InstrumentCapabilities;
                else
                    return null;
            }
        }

        /// <summary>
        /// return instrument properties include power status, log config, position parameter
        /// </summary>
        public InstrumentProperty InstrumentProperties => instrumentManager.InstrumentProperties;

        /// <summary>
        /// real-time instrument type
        /// </summary>
        public PositionInstrumentType InstrumentType { get; set; }

        /// <summary>
        /// return the current instrument series.
        /// </summary>
        public InstrumentSeries CurrentInstrumentSerie => currentInstrumentSerie;

        /// <summary>
        /// return whether instrument is ready.
        /// </summary>
        public bool IsReady => instrumentManager.IsReady;

        /// <summary>
        /// return the rover or optical instrument manager by current instrument serie
        /// </summary>
        private IInstrumentManager instrumentManager
        {
            get
            {
                // The two total-station series route to the optical manager; every other series,
                // None included, routes to the GNSS manager, so a new optical series must be added
                // here, in the status handler and in ResetDriver.
                if (currentInstrumentSerie == InstrumentSeries.TotalStationNikon ||
                currentInstrumentSerie == InstrumentSeries.TotalStationBrimetoByNikon)
                    return opticalInstrumentManager;
                else
                    return gnssInstrumentManager;
            }
        }

        /// <summary>
        /// the gnss instrument manager, it is handled by CAS and controlled by instrument changed
        /// </summary>
        private IGnssInstrumentManager gnssInstrumentManager;

        /// <summary>
        /// the tps instrument manager, it is handled by CAS and controlled by instrument changed
        /// </summary>
        private IOpticalInstrumentManager opticalInstrumentManager;

        /// <summary>
        /// config manager to get and store the last passed instrument serie and instrument info
        /// </summary>
        private IConfigureManager configManager;

        /// <summary>
        /// initial power status, set low battery, then if instrument retrun right value, this event with refresh.
        /// </summary>
        private void InitPower()
        {
            // Zero charge with a bad battery state is the placeholder shown until the instrument
            // reports its real power.
            LastPowerStatus = new PowerStatus(PowerSourceType.Battery, 0, false, Brimeto.Ems.Definition.BatteryState.Critical.ToString(), false);
        }

        /// <summary>
        /// init event subscribe 
        /// </summary>
        private void InitEvent()
        {
            // Both managers are subscribed at once, so events from the inactive manager also reach
            // the UI.
            gnssInstrumentManager.OnInstrumentStatusChanged += instrumentManager_OnInstrumentStatusChanged;
            gnssInstrumentManager.OnPowerStatusChanged += instrumentManager_OnPowerStatusChanged;
            opticalInstrumentManager.OnInstrumentStatusChanged += instrumentManager_OnInstrumentStatusChanged;
            opticalInstrumentManager.OnPowerStatusChanged += instrumentManager_OnPowerStatusChanged;
        }

        /// <summary>
        /// power status change rapid notification
        /// </summary>
        public void instrumentManager_OnPowerStatusChanged(PowerStatus obj)
        {
            // A Pro instrument ignores power reports not flagged as internal Pro GNSS, so
            // LastPowerStatus and the UI keep the last internal reading.
            if (InstrumentType == PositionInstrumentType.ProInstrument && !obj.IsInternalProGnss)
                return;
            LastPowerStatus = obj;
            this.OnPowerStatusChanged?.Invoke(obj);
        }

        /// <summary>
        /// instrument status change notification, UI use it to update instrument connection status
        /// </summary>
        private void instrumentManager_OnInstrumentStatusChanged(InstrumentStatus obj)
        {
            // Status values without a case here are swallowed and never reach the UI.
            switch (obj)
            {
                // Losing the instrument clears UsedDevice before notifying, so listeners already
                // see no device in use.
                case InstrumentStatus.Disconnected:
                case InstrumentStatus.NotConnected:
                    UsedDevice = null;
                    this.OnInstrumentStatusChanged?.Invoke(obj);
                    break;
                case InstrumentStatus.Connected:
                case InstrumentStatus.ReConnected:
                case InstrumentStatus.Ready:
                    // Only a GNSS instrument reaching ready starts a static check, and only when
                    // its capabilities list a "Check" survey log session type; Connected and
                    // ReConnected are just forwarded.
                    if (obj == InstrumentStatus.Ready && currentInstrumentSerie != InstrumentSeries.TotalStationNikon
                    && currentInstrumentSerie != InstrumentSeries.TotalStationBrimetoByNikon)
                    {
                        if (gnssInstrumentManager.GnssInstrumentCapabilities.SupportSurveyLogSessionType.Contains("Check"))
                            gnssInstrumentManager.StartStaticCheck();
                    }
                    this.OnInstrumentStatusChanged?.Invoke(obj);
                    break;
            }
        }

        /// <summary>
        /// set instrument series driver 
        /// </summary>
        public async Task<bool> SetInstrumentSeriesDriver(InstrumentSeries series, string appName, string appId)
        {
            bool success = false;
            // Series not listed fall through with success left false and no driver change; None
            // maps to the database category.
            switch (series)
            {
                case InstrumentSeries.None:
                    success = await ResetDriver(DriverCategory.DataBase, appName, appId);
                    break;
                case InstrumentSeries.SP:
                    success = await ResetDriver(DriverCategory.GnssBluetooth, appName, appId);
                    break;
                case InstrumentSeries.R4s:
                    success = await ResetDriver(DriverCategory.GnssBluetooth, appName, appId);
                    break;
                case InstrumentSeries.R8s:
                case InstrumentSeries.SPS:
                case InstrumentSeries.R2:
                case InstrumentSeries.R10:
                case InstrumentSeries.R12:
                    success = await ResetDriver(DriverCategory.GnssInternal, appName, appId);
                    break;
                case InstrumentSeries.TotalStationBrimetoByNikon:
                case InstrumentSeries.TotalStationNikon:
                    success = await ResetDriver(DriverCategory.TpsInternal, appName, appId);
                    break;
            }
            return success;
        }

        /// <summary>
        /// return whether the instrument name is included by the current instrument serie if the filter is true.
        /// </summary>
        public bool IsInstrumentInCurrentSeries(string name, bool filter)
        {
            // Without the filter every name passes, including a null name, which would otherwise
            // throw on ToUpperInvariant.
            if (!filter) return true;
            // Matching is case-insensitive substring search, so "my-sp80 unit" counts as SP
            // through "SP8"; R2 also matches names such as "R20".
            var instrumentName = name.ToUpperInvariant();
            switch (currentInstrumentSerie)
            {
                case InstrumentSeries.SP:
                    return instrumentName.Contains("SP60") ||
                           instrumentName.Contains("SP_") ||
                           instrumentName.Contains("SP8") ||
                           instrumentName.Contains("SP90") ||
                           instrumentName.Contains("FAZA2") ||
                           instrumentName.Contains("MPS865") ||
                           instrumentName.Contains("S-MAX");
                case InstrumentSeries.R2:
                    return instrumentName.Contains("R2");
                case InstrumentSeries.R4s:
                    return instrumentName.Contains("R4S");
                case InstrumentSeries.R8s:
                    return instrumentName.Contains("R8S");
                case InstrumentSeries.R10:
                    return instrumentName.Contains("R10");
                case InstrumentSeries.R12:
                    return instrumentName.Contains("R12");
                case InstrumentSeries.SPS:
                    return instrumentName.Contains("SPS");
                case InstrumentSeries.TotalStationNikon:
                    return instrumentName.Contains("FOCUS") ||
                    instrumentName.Contains("NIVO") ||
                    instrumentName.Contains("DTM") ||
                    instrumentName.Contains("NPL") ||
                    instrumentName.Contains("NIKON");
                case InstrumentSeries.TotalStationBrimetoByNikon:
                    return instrumentName.Contains("C3") ||
                    instrumentName.Contains("C5") ||
                    instrumentName.Contains("BRIMETO");
            }
            // With the None series or any unlisted series, no name passes the filter.
            return false;
        }

        /// <summary>
        /// return whether the instrument is Bluetooth series
        /// </summary>
        public bool IsBluetoothRtkSeries(string name)
        {
            // The same name fragments as the SP filter plus R4S, matching the series that use the
            // GnssBluetooth driver.
            var instrumentName = name.ToUpperInvariant();
            return instrumentName.Contains("SP60") ||
                   instrumentName.Contains("SP_") ||
                   instrumentName.Contains("SP8") ||
                   instrumentName.Contains("SP90") ||
                   instrumentName.Contains("FAZA2") ||
                   instrumentName.Contains("MPS865") ||
                   instrumentName.Contains("S-MAX") ||
                   instrumentName.Contains("R4S");
        }

        /// <summary>
        /// restart the instrument driver, if the driver category was changed.
        /// </summary>
        private async Task<bool> ResetDriver(DriverCategory category, string appName, string appId)
        {
            try
            {
                // Same category as last time means the running driver is kept and reported as
                // started; switching between series of one category, such as R8s and R12, never
                // restarts the driver.
                if (driverCategory.Equals(category))
                    return true;
                // The category is forgotten while the old driver stops and stored only after the
                // new one has started, so after a failed start any category is started again.
                driverCategory = default(DriverCategory);
                //if current series was none, reset the current driver
                if (currentInstrumentSerie == InstrumentSeries.None)
                {
#pragma warning disable 4014
                    // With no series stored yet, the manager to stop is chosen from the requested
                    // category instead of the current series; these StopDriver calls are not
                    // awaited, so the new driver may start before the old one has stopped.
                    if (category == DriverCategory.TpsInternal)
                        opticalInstrumentManager.StopDriver();
                    else
                        gnssInstrumentManager.StopDriver();
#pragma warning restore 4014
                }
                else
                {
                    // Otherwise the driver of the current series is stopped, which may be the
                    // other manager than the one started below when the series changes between
                    // GNSS and total station.
                    if (currentInstrumentSerie == InstrumentSeries.TotalStationNikon ||
                        currentInstrumentSerie == InstrumentSeries.TotalStationBrimetoByNikon)
                        opticalInstrumentManager.StopDriver();
                    else
                        gnssInstrumentManager.StopDriver();
                }

                // Start the driver on the manager that matches the requested category, since
                // TpsInternal is the only optical category.
                bool started;
                if (category == DriverCategory.TpsInternal)
                    started = (await opticalInstrumentManager.StartDriver(category, appName, appId)).IsSuccess();
                else
                    started = (await gnssInstrumentManager.StartDriver(category, appName, appId)).IsSuccess();
                if (started)
                    driverCategory = category;
                return started;
            }
            catch (Exception ex)
            {
                this.Logger().Error("ResetDriver failed: ", ex.ToString());
            }
            return false;
        }
        /// <summary>
        /// get the way that connect to instrument in config storage
        /// </summary>
        public InstrumentSeries GetInstrumentSerie()
        {
            try
            {
                //get as class model from config manager
                string serie;
                // A missing or unreadable entry seeds None in storage; the result is cached in
                // currentInstrumentSerie, which drives manager selection.
                var code = configManager.TryGetValue(ConfigTags.GnssInstrumentSerie, out serie);
                if (!code.IsSuccess())
                {
                    this.currentInstrumentSerie = CreateInstrumentSerie();
                }
                else
                {
                    //use serie
                    this.currentInstrumentSerie = serie.DeserialContent<InstrumentSeries>();
                }

                return this.currentInstrumentSerie;
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
            // On an exception the cached series is left unchanged, though None is returned.
            return InstrumentSeries.None;
        }

        /// <summary>
        /// set the way that connect to instrument to config storage
        /// </summary>
        public bool SetInstrumentSerie(InstrumentSeries instrumentSerie)
        {
            try
            {
                // The cached series changes even when storing it fails, so manager selection
                // follows the new series while false is returned.
                this.currentInstrumentSerie = instrumentSerie;

                //convert as string for serial
                string serie = instrumentSerie.SerialContent<InstrumentSeries>();

                return configManager.Update(ConfigTags.GnssInstrumentSerie, serie).IsSuccess();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// if IsInstrumentSerie is false, create instrument as default none, and use it.
        /// </summary>
        private InstrumentSeries CreateInstrumentSerie()
        {
            //convert to string for serial obj
            string content = InstrumentSeries.None.SerialContent();
            // Adding with false is expected not to overwrite an existing entry; whatever the
            // outcome, None is returned.
            if (configManager.Add(ConfigTags.GnssInstrumentSerie, content, false).IsSuccess())
            {
                //get again
                string device;
                var code = configManager.TryGetValue(ConfigTags.GnssInstrumentSerie, out device);
                if (!code.IsSuccess())
                {
                    configManager.Remove(ConfigTags.GnssInstrumentSerie);
                    return InstrumentSeries.None;
                }
                else
                {
                    return InstrumentSeries.None;
                }
            }
            else
            {
                return InstrumentSeries.None;
            }
        }

        /// <summary>
        /// list devices from service, which were queried from config db. Filter parameter will decide whether queries are filtered by current instrument serie, series value is 
        /// to filter base on series
        /// </summary>
        public List<NamePoco> ListDevice(bool filter, InstrumentSeries series = InstrumentSeries.None)
        {
            // Entries come back as tuples whose second item is the serialized device and whose
            // third is used as its update time; null storage results give null rather than an
            // empty list.
            var devices = configManager.GetValuesNameLike(ConfigTags.ReceiverDevicePattern);
            if (devices != null)
            {
                List<NamePoco> devicesList = new List<NamePoco>();
                devices.ForEach(item =>
                {
                    var poco = item.Item2.DeserialContent<DevicePoco>();
                   

                    //if series is not default, filter series name 
                    if (series != InstrumentSeries.None)
                    {
                        if(IsInstrumentInCurrentSeries(poco.Name,filter))
                            devicesList.Add(new NamePoco {Name= poco.Name, UpdateTime = item.Item3 });
                    }
                    else
                    {
                        devicesList.Add(new NamePoco { Name = poco.Name, UpdateTime = item.Item3 });
                    }
                }
                );
                return devicesList;
            }
            return null;
        }

        /// <summary>
        /// return device devicePoco by DeviceTable
        /// </summary>
#pragma warning disable 618
        public DevicePoco GetDevice(NamePoco poco)
        {
            // Devices are keyed by ReceiverDeviceHead plus the device name, so two devices with
            // the same name share one entry.
            string tag = ConfigTags.ReceiverDeviceHead + poco.Name;
            Tuple<string, DateTime, DateTime> device;
            var code = configManager.TryGetValueWithTime(tag, out device);
            if (code.IsSuccess())
            {
                var value = device.Item1.DeserialContent<DevicePoco>();
                // A value that fails to deserialize is returned as null without setting a time.
                if(value!=null)
                    value.UpdateTime = device.Item3;
                return value;
            }
            return null;
        }

        /// <summary>
        /// add device devicePoco by DeviceTable and tagValue
        /// </summary>
        public bool AddDevice(string name, DevicePoco poco)
        {
            // The update time is stamped on the caller's object before serializing, so the caller
            // sees the new time too.
            poco.UpdateTime = DateTime.Now;
            string tag = ConfigTags.ReceiverDeviceHead + name;
            var value = poco.SerialContent();
            return configManager.Add(tag, value, false).IsSuccess();
        }

        /// <summary>
        /// update device DevicePoco by devicePoco
        /// </summary>
        public bool UpdateDevice(DevicePoco poco)
        {
            poco.UpdateTime = DateTime.Now;
            string tag = ConfigTags.ReceiverDeviceHead + poco.Name;
            var value = poco.SerialContent();
            return configManager.Update(tag, value).IsSuccess();
        }

        /// <summary>
        /// delete device DevicePoco by DevicePoco
        /// </summary>
        public bool DeleteDevice(NamePoco poco)
        {
            string tag = ConfigTags.ReceiverDeviceHead + poco.Name;
            // If the deleted device is the selected one, the selection is dropped so auto
            // connection does not reach a removed device.
            var device = GetSelectedDevice();
            if (device != null && device.Name == poco.Name)
            {
                //remove the selected device
                configManager.Remove(ConfigTags.ReceiverSelectedDevice);
            }
            return configManager.Remove(tag).IsSuccess();
        }

        /// <summary>
        /// save the selected device to local cache, it is used for auto connection
        /// </summary>
        public bool SaveSelectedDevice(string name, DevicePoco poco)
        {
            //to get selected device
            string device;
            // The selected device lives under one fixed tag, so saving replaces any earlier
            // selection; the name argument is not used.
            var code = configManager.TryGetValue(ConfigTags.ReceiverSelectedDevice, out device);
            if (!code.IsSuccess())
            {
                //add

                code = configManager.Add(ConfigTags.ReceiverSelectedDevice, poco.SerialContent(), false);

            }
            else
            {
                //update value by tag
                code = configManager.Update(ConfigTags.ReceiverSelectedDevice, poco.SerialContent());
            }
            return code.IsSuccess();
        }

        /// <summary>
        /// get current selected device
        /// </summary>
#pragma warning disable 618
        public DevicePoco GetSelectedDevice()
        {
            //to get selected device
            string device;
            var code = configManager.TryGetValue(ConfigTags.ReceiverSelectedDevice, out device);
            if (code.IsSuccess())
                return device.DeserialContent<DevicePoco>();
            return null;
        }

        /// <summary>
        /// connect the bluetooth or nfc device in instrument manager
        /// </summary>
        public async Task<bool> Connect(Brimeto.Ems.Bsi.Sensors.PositionInstrumentType instrumentType, DevicePoco devicePoco, InstrumentConnectionType connectionType = InstrumentConnectionType.Bluetooth)
        {
            // Only TST and total station connections use the MAC address and are remembered as
            // used and selected; a failed connect returns false.
            if (instrumentType == PositionInstrumentType.TstInstrument || instrumentType == PositionInstrumentType.TotalStation)
            {
                var returnCode = await instrumentManager.Connect(connectionType, 
                    devicePoco.MacAddress);

                if (returnCode.IsSuccess())
                {
                    UsedDevice = devicePoco;
                    // A successful connect still returns false if saving the selection fails,
                    // while UsedDevice stays set.
                    return SaveSelectedDevice(devicePoco.Name, devicePoco);
                }
            }
            //if instrument type is ProIGnss, return true if connect right.
            else if (instrumentType == PositionInstrumentType.ProInstrument)
            {
                // A Pro instrument is connected with an empty address and is neither recorded as
                // used device nor saved for auto connection.
                var returnCode = await instrumentManager.Connect(connectionType, string.Empty);
                return returnCode.IsSuccess();
            }
            return false;
        }

        /// <summary>
        /// disconnect the bluetooth device in instrument manager
        /// </summary>
        public async Task<bool> Disconnect(string mode)
        {
            var returnCode = await instrumentManager.Disconnect(mode);
            if (returnCode.IsSuccess())
            {
                // After a successful disconnect the used device is cleared and, except for Pro
                // instruments, the power display drops back to the low battery default.
                Reset();
                return true;
            }
            return false;
        }

        public async Task<bool> CancelConnect()
        {
            var returnCode = await instrumentManager.CancelConnect();
            if (returnCode.IsSuccess())
            {
                Reset();
                return true;
            }
            return false;
        }

        private void Reset()
        {
            UsedDevice = null;
            // Pro instruments keep their last power status, because their power reports come from
            // the internal GNSS rather than the disconnected device.
            if (this.InstrumentType != PositionInstrumentType.ProInstrument)
                InitPower();
        }
    }
}
