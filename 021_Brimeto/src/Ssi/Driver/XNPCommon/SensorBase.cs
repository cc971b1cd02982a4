/*
 * Drives an instrument over an XNP Connection on behalf of the common sensor base. Connect builds
 * serial-radio or TCP link info from the connection settings, fills any missing parameter with
 * defaults from CreateConnectionParameter, calls DoConnect, and moves ConnectionState through
 * Connecting to Idle, or back to Disconnected on failure. Once InitXnpConnection subscribes the
 * handlers, events from XnpConnection drive logging, capability checks and state changes such as
 * Idle to Restarted. Commands bracket their work with CommandBegin and CommandEnd, which share the
 * IsBusy flag that Disconnect also checks. Instrument errors and broken capabilities become
 * SsiException objects raised through OnErrorOccurred rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using Brimeto.Core.XnpProtocol;
using Brimeto.Core.SupervisorDiagnostic;
using Brimeto.Core.CommonTypes;
using Brimeto;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Types;
using Brimeto.Ssi.Driver;
using Brimeto.Xnp.Wrapper;
using Brimeto.Xnp.XnpClient.Interop;
using Brimeto.Core.Battery;
using Brimeto.Core.Supervisor;

namespace Brimeto.Ssi.Driver.XNPCommon
{
    internal abstract partial class SensorBase<TSallnicusInstrument, TCapabilityId> : Brimeto.Ssi.DriverCommon.SensorBase
        where TSallnicusInstrument : SallnicusInstrument
    {
        /// <summary>
        /// Trace events whose header data type id equals this value carry a string payload; all
        /// others are logged as non-string data.
        /// </summary>
        private const ushort TraceStringDataTypeId = 21;
        /// <summary>
        /// These message type codes are compared against the byte at index 1 of each traffic
        /// buffer, so the logger can flag query and query response traffic.
        /// </summary>
        private const byte QueryMessageType = 1;
        private const byte QueryResponseMessageType = 4;

        /// <summary>
        /// Shared by Connect, which resets it and passes it to DoConnect, and by CancelConnect,
        /// which requests cancellation on it while a connect is in progress.
        /// </summary>
        private readonly ProgressCallback connectionProgressCallback = new ProgressCallback();
        private readonly DriverBase driver;
        /// <summary>
        /// currentCommand names the command passed to the latest CommandBegin. runningCommand
        /// receives the previous value of currentCommand, so a busy error can name both commands.
        /// </summary>
        private string currentCommand;
        private string runningCommand;
        /// <summary>
        /// Makes the link protocol name get logged once per sensor instance; only the constructor
        /// sets it to false.
        /// </summary>
        private bool linkProtocolLogged;
        /// <summary>
        /// This class only reads and clears the list. GetInterface and the list methods query it in
        /// list order.
        /// </summary>
        protected readonly List<Brimeto.Ssi.ISsiInterface> Interfaces = new List<Brimeto.Ssi.ISsiInterface>();

        public Connection XnpConnection { get; protected set; }

        /// <summary>
        /// Set by MarkBusy and cleared by CommandEnd, both under lock(this). Disconnect refuses to
        /// run while it is true.
        /// </summary>
        private bool IsBusy { get; set; }

        public TSallnicusInstrument Instrument { get; protected set; }

        protected override Brimeto.Ssi.DriverCommon.ILogger Logger { get; set; }

        protected SensorBase(DriverBase driver)
        {
            this.driver = driver;
            // Each sensor gets its own logger, named after the driver's license name.
            this.Logger = new Brimeto.Ssi.DriverCommon.Logger(driver.LicenseName);
            this.linkProtocolLogged = false;
        }
        /// <summary>
        /// Dispose(false) returns at once, so the finalizer itself releases nothing.
        /// </summary>
        ~SensorBase() { this.Dispose(false); }

        /// <summary>
        /// XnpConnection must be assigned before this runs. Each call adds all six handlers again,
        /// so call it once per connection object.
        /// </summary>
        protected void InitXnpConnection()
        {
            this.XnpConnection.ConnectionEvent += XnpConnection_ConnectionEvent;
            this.XnpConnection.ServerEvent += XnpConnection_ServerEvent;
            this.XnpConnection.SensorError += SensorError;
            this.XnpConnection.TrafficEvent += XnpConnection_TrafficEvent;
            this.XnpConnection.TraceEvent += XnpConnection_TraceEvent;
            this.XnpConnection.IsTraceActiveEvent += XnpConnection_IsTraceActiveEvent;
            
        }

        #region Logging
        /// <summary>
        /// Answers the connection's trace query with the logger's enabled state and ignores the
        /// mask and channel.
        /// </summary>
        private bool XnpConnection_IsTraceActiveEvent(uint traceMask, ushort channel)
        {
            return this.Logger.Enabled();
        }

        private void XnpConnection_TraceEvent(uint traceMask, ushort channel, int traceEventLength, byte[] traceEventBuffer)
        {
            Trace_Event tEvent = new Trace_Event();
            // The whole buffer is read as one Trace_Event. When the header marks its
            // TraceData.Data as a string, that payload is parsed below.
            tEvent.ParseBinaryStream(new System.IO.BinaryReader(new System.IO.MemoryStream(traceEventBuffer)), 1);
            if (tEvent.TraceHeader.DataTypeId == (TU16)TraceStringDataTypeId)
            {
                var traceText = new TStringA();
                traceText.ParseBinaryStream(new System.IO.BinaryReader(new System.IO.MemoryStream(tEvent.TraceData.Data)), 1);
                // Each entry is logged as mask, channel and text, separated by vertical bars.
                this.Logger.Debug("SX10 Trace", "{0}| {1}| {2}", traceMask, channel, traceText.ToString());
                return;
            }
            this.Logger.Debug("SX10 Trace", "{0}| {1}| Non-string data.", traceMask, channel);
        }

        private void XnpConnection_TrafficEvent(int bufferLength, byte[] xnpBuffer)
        {
            String linkProtocol = null;

            // While the logger is missing or disabled, nothing is logged and the link protocol is
            // not queried.
            if (Logger != null && Logger.Enabled())
            {
                if (!this.linkProtocolLogged)
                {
                    // The link protocol is fetched on the first logged traffic and never again for
                    // this instance.
                    linkProtocol = this.XnpConnection.GetLinkProtocol();
                    this.Logger.Info("SX10 LOG", "XNP protocol [{0}]", linkProtocol);
                    this.linkProtocolLogged = true;
                }

                // Buffers over 512 bytes log only their first 512 bytes under the "XNP(T)" tag.
                // For example, an 800-byte buffer logs 512 bytes as XNP(T), while a 100-byte
                // buffer logs all 100 as XNP. The last argument is true when byte 1 holds the
                // query or query response type.
                Logger.Traffic(bufferLength > 512 ? "XNP(T)" : "XNP", xnpBuffer, bufferLength > 512 ? 512 : bufferLength, (xnpBuffer[1] == QueryMessageType || xnpBuffer[1] == QueryResponseMessageType));
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private void SensorError(SsiException ssiException)
        {
            // Connection-level sensor errors go to the same OnErrorOccurred path that the other
            // error reports in this class use.
            OnErrorOccurred(new SensorErrorEventArgs(this, ssiException));
        }

        #endregion

        protected abstract bool OnLinkReestablished();

        private void XnpConnection_ServerEvent(object sender, Server_Event serverEvent)
        {
            // Only CapabilitiesChanged is handled; every other reason falls through the switch
            // with no effect.
            switch (serverEvent.Reason)
            {
                case ServerEventReason.CapabilitiesChanged:
                    {
                        try
                        {
                            // Capabilities are reloaded only when the connection state is Idle.
                            // Every other state ignores the event.
                            if (this.ConnectionState != Ssi.Connection.ConnectionState.Idle)
                                return;
                            // Capabilities are reloaded first, so the broken-capability check that
                            // follows sees the new set.
                            XnpConnection.LoadCapabilitiesEx();

                            // Broken capabilities are reported through OnErrorOccurred, not
                            // thrown.
                            RetrieveBrokenCapabilities();
                        }
                        catch (SsiException ssiException)
                        {
                            // Errors are reported as sensor errors and not rethrown, so they never
                            // propagate back into the connection's event dispatch.
                            OnErrorOccurred(new SensorErrorEventArgs(this, ssiException));
                        }
                        catch(Exception e)
                        {
                            // Any other exception is wrapped in an SsiException with code 0, with
                            // the original kept as the inner exception.
                            OnErrorOccurred(new SensorErrorEventArgs(this,
                                new SsiException("Error while reacting on Changing Capabilities.",
                                    0,
                                    e)));
                        }
                    }
                    break;
            }
        }

        #region Connection
        /// <summary>
        /// Only the Idle and Restarted sensor states react. Connection events that arrive in
        /// Connecting, Busy or Disconnected are ignored, so Connect and Disconnect keep control of
        /// the state while they run.
        /// </summary>
        void XnpConnection_ConnectionEvent(object sender, Brimeto.Xnp.Wrapper.XnpConnectionInfo info)
        {
            if (this.ConnectionState == Ssi.Connection.ConnectionState.Idle)
            {
                // A plain disconnect seen from Idle goes straight to Disconnected.
                if (info.ConnectionState == XnpConnectionState.Disconnected)
                {
                    ConnectionState = Ssi.Connection.ConnectionState.Disconnected;
                    return;
                }
                // In Idle, only LinkDown leads to an evaluation; any other link state leaves
                // ConnectionState unchanged.
                if (info.ConnectionState != XnpConnectionState.LinkDown)
                    return;

                // EvaluateConnectionState uses the last battery status to choose Restarted or
                // Disconnected, or to keep the current state.
                var state = EvaluateConnectionState();
                ConnectionState = state;
                if (state == Ssi.Connection.ConnectionState.Restarted)
                {
                    // Recovery runs on a thread-pool task, so this event handler returns without
                    // waiting for HandleLinkReestablished.
                    Task.Run(() => this.HandleLinkReestablished());
                }
            }
            else if (this.ConnectionState == Ssi.Connection.ConnectionState.Restarted)
            {
                // From Restarted, Disconnected ends the session, while Connected brings the sensor
                // back to Idle and completes the restart cycle.
                if (info.ConnectionState == XnpConnectionState.Disconnected)
                {
                    ConnectionState = Ssi.Connection.ConnectionState.Disconnected;
                }
                else if (info.ConnectionState == XnpConnectionState.Connected)
                {
                    ConnectionState = Ssi.Connection.ConnectionState.Idle;
                }
            }
        }

        /// <summary>
        /// The checks run top to bottom. No battery status keeps the current state, and Busy stays
        /// Busy. Flag value 4 set gives Restarted. Software or button power-off, or critical system
        /// heat, gives Disconnected. Anything else gives Restarted. For example, a flag with only
        /// ButtonPowerOff set, and without the 4 bit, yields Disconnected.
        /// </summary>
        private Ssi.Connection.ConnectionState EvaluateConnectionState()
        {
            // OnDisconnecting clears LastBatteryStatus, so after a disconnect the state stays
            // unchanged until a new status arrives.
            if (Instrument.LastBatteryStatus == null)
                return this.ConnectionState;

            if (this.ConnectionState == Ssi.Connection.ConnectionState.Busy)
                return Ssi.Connection.ConnectionState.Busy;

            var batteryFlag = Instrument.LastBatteryStatus.BatteryFlag;
            // The 4 bit is tested before the power-off flags, so it yields Restarted even when
            // those flags are also set.
            if (((int)batteryFlag & 4) == 4)
                return Ssi.Connection.ConnectionState.Restarted;

            if ((batteryFlag & Flag.SoftwarePowerOff) == Flag.SoftwarePowerOff
                || (batteryFlag & Flag.SystemHeatCritical) == Flag.SystemHeatCritical
                || (batteryFlag & Flag.ButtonPowerOff) == Flag.ButtonPowerOff)
                return Ssi.Connection.ConnectionState.Disconnected;

            return Ssi.Connection.ConnectionState.Restarted;
        }

        public void FireSensorError(Brimeto.Xnp.Wrapper.ErrorEvent errorEvent)
        {
            // The driver maps the event's request status and error info to an exception and adds
            // the instrument's root causes.
            SsiException exception = driver.MapToException(errorEvent.EventFiHeader.RequestStatus, errorEvent.ErrorInfo, Instrument.GetRootCause());
            FireSensorError(exception);
        }

        public void FireSensorError(SsiException exception)
        {
            OnErrorOccurred(new SensorErrorEventArgs(this, exception));
        }

        #endregion
        #region Commands

        /// <summary>
        /// Pair each call with CommandEnd. It throws NotConnectedException unless the state is
        /// Idle, and SensorBusyException while another command holds the busy flag.
        /// </summary>
        public void CommandBegin(string command)
        {
            this.CheckConnected();
            // The previous command name is saved before it is overwritten, so MarkBusy can name
            // it. For example, CommandBegin("B") while "A" is busy throws "Executing operation 'B'
            // failed because 'A' is executing."
            this.runningCommand = this.currentCommand;
            this.currentCommand = command;
            this.MarkBusy();
        }

        private void MarkBusy()
        {
            // Locking on this makes checking and setting IsBusy a single step, so two concurrent
            // CommandBegin calls cannot both pass.
            lock (this)
            {
                if (this.IsBusy)
                {
                    // When either name is missing, the exception without a message is thrown
                    // instead.
                    if (string.IsNullOrEmpty(this.currentCommand) || string.IsNullOrEmpty(this.runningCommand))
                        throw new SensorBusyException();
                    throw new SensorBusyException(string.Format("Executing operation '{0}' failed because '{1}' is executing.", this.currentCommand, this.runningCommand), null);
                }
                this.IsBusy = true;
            }
        }

        public void CheckConnected()
        {
            // Only Idle counts as connected; Restarted, Busy and Connecting all throw.
            if (this.ConnectionState != Ssi.Connection.ConnectionState.Idle)
                throw new NotConnectedException();
        }

        public void CommandEnd()
        {
            lock (this)
            {
                this.IsBusy = false;
            }
        }

        public override IEnumerable<Ssi.Connection.ConnectionType> ListSupportedConnectionTypes()
        {
            return driver.ListAllConnectionTypes();
        }

        public override IEnumerable<DisconnectMode> ListSupportedDisconnectModes()
        {
            return driver.ListAllDisconnectModes();
        }

        public override IEnumerable<ConnectionParameterType> ListSupportedConnectionParameterTypes(Ssi.Connection.ConnectionType connectionType)
        {
            // ToArray takes a snapshot of the driver's sequence.
            return driver.ListAllConnectionParameterTypes(connectionType).ToArray();
        }


        /// <summary>
        /// Returns a new parameter object filled with defaults. Connect calls this to replace any
        /// parameter missing from its settings.
        /// </summary>
        public override Ssi.Connection.IConnectionParameter CreateConnectionParameter(ConnectionParameterType connectionParameterType)
        {
            switch (connectionParameterType)
            {
                case ConnectionParameterType.IPSettings:
                    {
                        // Host and port default to the wrapper's default remote endpoint.
                        var remote = Brimeto.Xnp.Wrapper.XnpTcpLinkInfo.DefaultRemoteIPEndpoint;
                        var tcpSettings = new Brimeto.Ssi.DriverCommon.Connection.ConnectionParameterIPSettings();
                        tcpSettings.Host = remote.Address.ToString();
                        tcpSettings.Port = remote.Port;
                        return tcpSettings;
                    }
                case ConnectionParameterType.SerialSettings:
                    {
                        var serialSettings = new Brimeto.Ssi.DriverCommon.Connection.ConnectionParameterSerialSettings();
                        serialSettings.Port = 1; // This port is typically USB
                        return serialSettings;
                    }
                case ConnectionParameterType.RadioCommonSettings:
                    {
                        var radioSettings = new Brimeto.Ssi.DriverCommon.Connection.ConnectionParameterRadioCommonSettings();
                        // The defaults are channel 1 and network id 1, inside the advertised
                        // ranges of 0–63 and 0–255.
                        radioSettings.Channel = 1;
                        radioSettings.NetworkId = 1;
                        radioSettings.ChannelMaximum = 63;
                        radioSettings.ChannelMinimum = 0;
                        radioSettings.NetworkIdMaximum = 255;
                        radioSettings.NetworkIdMinimum = 0;
                        return radioSettings;

                    }
                case ConnectionParameterType.Pin:
                    return new Brimeto.Ssi.DriverCommon.Connection.ConnectionParameterPin();
                case ConnectionParameterType.Puk:
                    return new Brimeto.Ssi.DriverCommon.Connection.ConnectionParameterPuk();
                case ConnectionParameterType.WifiSettings:
                    return new Brimeto.Ssi.DriverCommon.Connection.ConnectionParameterWifiSettings();
                default:
                    throw new ArgumentException("Unsupported connection parameter type", "connectionParameterType");
            }
        }


        /// <summary>
        /// Order matters here. Arguments and link info are built before the state changes, so
        /// validation failures leave ConnectionState untouched; only failures inside the try reset
        /// it to Disconnected.
        /// </summary>
        public override void Connect(Ssi.Connection.ConnectionSettings connectionSettings)
        {
            if (connectionSettings == null) throw new ArgumentNullException("connectionSettings");
            // Connecting is allowed only from Disconnected or when the connection reports a
            // restart, which lets a Restarted sensor reconnect.
            if (this.ConnectionState != Ssi.Connection.ConnectionState.Disconnected && !this.XnpConnection.IsConnectionRestarted) throw new Ssi.Connection.AlreadyConnectedException("Can't connect because already connected!");
            // The shared callback is reset, so a cancellation left over from an earlier attempt
            // does not affect this one.
            this.connectionProgressCallback.Reset();

            this.ConnectionSettings = connectionSettings;

            LinkInfo info = null;

            // Missing PIN and PUK parameters are replaced by default objects, and pin and puk are
            // then read from those defaults.
            Ssi.Connection.IConnectionParameterPin pinSettings = this.ConnectionSettings.GetParameter<Ssi.Connection.IConnectionParameterPin>();
            if (pinSettings == null)
                pinSettings = (Ssi.Connection.IConnectionParameterPin)CreateConnectionParameter(ConnectionParameterType.Pin);
            string pin = pinSettings.Pin;

            Ssi.Connection.IConnectionParameterPuk pukSettings = this.ConnectionSettings.GetParameter<Ssi.Connection.IConnectionParameterPuk>();
            if (pukSettings == null)
                pukSettings = (Ssi.Connection.IConnectionParameterPuk)CreateConnectionParameter(ConnectionParameterType.Puk);
            string puk = pukSettings.Puk;

            switch (connectionSettings.ConnectionType)
            {
                case Ssi.Connection.ConnectionType.Serial:
                    Ssi.Connection.IConnectionParameterSerialSettings serial;
                    {
                        serial = connectionSettings.GetParameter<Ssi.Connection.IConnectionParameterSerialSettings>();
                        if (serial == null)
                            serial = (Ssi.Connection.IConnectionParameterSerialSettings)CreateConnectionParameter(ConnectionParameterType.SerialSettings);
                    }

                    Ssi.Connection.IConnectionParameterRadioCommonSettings radioSettings;
                    {
                        radioSettings = connectionSettings.GetParameter<Ssi.Connection.IConnectionParameterRadioCommonSettings>();

                        if (radioSettings == null)
                            //set default values
                            radioSettings = (Ssi.Connection.IConnectionParameterRadioCommonSettings)CreateConnectionParameter(ConnectionParameterType.RadioCommonSettings);
                    }

                    Brimeto.Xnp.Wrapper.XnpCirronetLinkInfo.CarrierDetect carrierDetect;
                    {
                        carrierDetect = XnpCirronetLinkInfo.CarrierDetect.DCD;
                    }

                    // The serial port number becomes a COM name; for example, port 1 gives "COM1".
                    // Channel and network id go through checked conversions that throw
                    // OverflowException outside the sbyte and byte ranges, for example channel
                    // 200.
                    info = new LinkInfo(
                        new Brimeto.Xnp.Wrapper.XnpCirronetLinkInfo(string.Format("COM{0}", serial.Port), Convert.ToSByte(radioSettings.Channel),
                                                Convert.ToByte(radioSettings.NetworkId),
                                                carrierDetect)
                        , pin, puk
                        );


                    break;
                case Ssi.Connection.ConnectionType.IPConnection:
                case Ssi.Connection.ConnectionType.Wifi:
                    // IP and Wifi share one TCP link, from the default local endpoint to the
                    // configured remote one.
                    IPEndPoint local;
                    {
                        local = Brimeto.Xnp.Wrapper.XnpTcpLinkInfo.DefaultLocalIPEndpoint;
                        Ssi.Connection.IConnectionParameterIPSettings remoteSettings;
                        {
                            remoteSettings = connectionSettings.GetParameter<Ssi.Connection.IConnectionParameterIPSettings>();
                            if (remoteSettings == null)
                                remoteSettings = (Ssi.Connection.IConnectionParameterIPSettings)CreateConnectionParameter(ConnectionParameterType.IPSettings);
                        }

                        IPEndPoint remote;
                        {
                            // IPAddress.Parse accepts only literal addresses, so a host name
                            // throws FormatException here, before the state changes.
                            remote = new IPEndPoint(IPAddress.Parse(remoteSettings.Host), remoteSettings.Port);
                        }

                        info = new LinkInfo(new Brimeto.Xnp.Wrapper.XnpTcpLinkInfo(local, remote), pin, puk);
                    }
                    break;
                default:
                    throw new ArgumentException("Unknown or unsupported connection type!", "connectionSettings");
            }

            try
            {
                // A cancellation requested before connecting throws at once.
                this.connectionProgressCallback.ThrowIfCanceled();
                this.ConnectionState = Ssi.Connection.ConnectionState.Connecting;
                this.DoConnect(info, connectionProgressCallback);

                // A cancel that arrives while DoConnect runs is honoured afterwards: the link is
                // torn down and then the exception is thrown, which the catch turns into
                // Disconnected.
                if (connectionProgressCallback.IsCancelationRequested)
                {
                    this.DoDisconnect(DisconnectMode.Normal);
                    this.connectionProgressCallback.ThrowIfCanceled();
                }
                this.ConnectionState = Ssi.Connection.ConnectionState.Idle;
            }
            catch
            {
                // Any failure, cancellation included, leaves the sensor Disconnected before the
                // exception propagates.
                this.ConnectionState = Ssi.Connection.ConnectionState.Disconnected;
                throw;
            }
        }

        public override T GetInterface<T>()
        {
            // Interfaces are handed out only while the state is Idle.
            this.CheckConnected();
            return this.GetInterfaceInternal<T>();
        }

        public T GetInterfaceInternal<T>() where T : Brimeto.Ssi.ISsiInterface
        {
            // Returns the first entry assignable to T, or the default of T when none matches.
            return this.Interfaces.OfType<T>().FirstOrDefault();
        }

        public override IEnumerable<InterfaceType> ListSupportedInterfaceTypes()
        {
            return this.Interfaces.Select(interf => interf.InterfaceType);
        }

        /// <summary>
        /// Lazily yields the same types as ListSupportedInterfaceTypes, one per entry in
        /// Interfaces.
        /// </summary>
        public override IEnumerable<Ssi.InterfaceType> ListLicensedInterfaceTypes()
        {
            foreach (var interf in this.Interfaces)
            {
                yield return interf.InterfaceType;
            }
        }
        public override void CancelConnect()
        {
            // Outside Connecting there is nothing to cancel. The request only sets a flag on the
            // shared callback, which Connect and the connection check.
            if (this.ConnectionState != ConnectionState.Connecting)
                return;
            
                this.connectionProgressCallback.RequestCancelation();
               
        }


        public override void Disconnect(Ssi.Connection.DisconnectMode disconnectMode)
        {
            // The busy check comes first, so a running command blocks a disconnect even while
            // connected.
            if (this.IsBusy)
                throw new SensorBusyException();
            if (this.ConnectionState != Ssi.Connection.ConnectionState.Idle && this.ConnectionState != Ssi.Connection.ConnectionState.Restarted)
                throw new NotConnectedException();

            if (this.IsSupported(disconnectMode))
            {
                try
                {
                    // While the state is Busy, ConnectionEvent ignores link events, so
                    // DoDisconnect's own events cannot change the state.
                    this.ConnectionState = Ssi.Connection.ConnectionState.Busy;
                    this.DoDisconnect(disconnectMode);
                    // Restart mode leaves the sensor Restarted so Connect may run again; every
                    // other supported mode leaves it Disconnected.
                    this.ConnectionState = disconnectMode == DisconnectMode.Restart ? Ssi.Connection.ConnectionState.Restarted : Ssi.Connection.ConnectionState.Disconnected;
                }
                catch
                {
                    // A failed disconnect returns the state to Idle, treating the link as still
                    // up.
                    this.ConnectionState = Ssi.Connection.ConnectionState.Idle;
                    throw;
                }
            }
            else
            {
                throw new NotSupportedModeException(String.Format("DisconnectMode: {0} not supported.", disconnectMode));
            }

        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "Brimeto.Ssi.Driver.XNP.SensorBase.Disconnect(Brimeto.Ssi.Connection.DisconnectMode)")]
        public override void Disconnect()
        {
            // Shorthand for a Normal disconnect.
            this.Disconnect(DisconnectMode.Normal);
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void DoConnect(LinkInfo linkInfo, ProgressCallback callback)
        {
            // The link opens first, and the capability check then runs against the connected
            // instrument.
            this.XnpConnection.Connect(linkInfo, callback);
            try
            {
                this.RetrieveBrokenCapabilities();
            }
            catch(Exception)
            {
                // Closing the link on failure keeps a half-open connection from outliving the
                // Disconnected state that Connect sets.
                this.XnpConnection.Disconnect();
                throw;
            }
        }
          
        protected virtual void DoDisconnect(Ssi.Connection.DisconnectMode mode)
        {
            // Connect also calls this to drop a link that was opened after a cancellation was
            // requested.
            this.XnpConnection.Disconnect(mode);
        }
        protected override void OnConnected()
        {
            base.OnConnected();
            // Power information is refreshed once the base connection handling is done.
            Instrument.UpdatePower();
        }
        protected override void OnDisconnecting()
        {
            // The battery status is cleared first, so later link events keep the current state in
            // EvaluateConnectionState.
            Instrument.LastBatteryStatus = null;
            base.OnDisconnecting();
        }
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments", MessageId = "Brimeto.Ssi.Driver.XNP.SensorBase.Sensor", Justification = "When Sensor is null an exception must be thrown.")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyFormatProvider")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions shall be catched and raised as OnSensorError")]
        private void RetrieveBrokenCapabilities()
        {
            // Collects the broken capabilities and, when any exist, reports them in one
            // SsiException with code 0 through OnErrorOccurred. For example, names A and B plus
            // root cause X give "Instrument Errors:", then A and B on separate lines, then
            // "RootCauses: X".
            Brimeto.Core.CommonTypes.CapabilityV2[] brokenCapabilities = Instrument.GetBrokenCapabilities();
            if (brokenCapabilities.Any())
            {
                string[] brokenCaps = brokenCapabilities.Select(c => getCabilityName(c.Id)).ToArray();

                // get the Instrument error messages.
                List<String> rootCauses = Instrument.GetRootCause();
                String errorMessage = String.Join(Environment.NewLine, brokenCaps);
                // The root-cause line is added only when at least one cause exists, and several
                // causes are joined with commas.
                if (rootCauses.Count > 0)
                {
                    errorMessage += Environment.NewLine;
                    errorMessage += "RootCauses: ";
                    errorMessage += String.Join(", ", rootCauses.ToArray());
                }

                OnErrorOccurred(new SensorErrorEventArgs(this, new SsiException("Instrument Errors:" + Environment.NewLine + errorMessage, 0)));
            }
        }

        private static string getCabilityName(int id)
        {
            try
            {
                // Enum.Parse works on the numeric text. An id with no named member still parses
                // and prints as its number, so "Unknown" appears only when parsing itself fails.
                return Enum.Parse(typeof(TCapabilityId), id.ToString(System.Globalization.CultureInfo.InvariantCulture), false).ToString();
            }
            catch
            {
                return "Unknown";
            }
        }

        #endregion

        #region Some other Helper Methods

        /// <summary>
        /// Calls the function up to tries times and stops at the first true result; zero or
        /// negative tries never call it. An exception is swallowed and the call retried while the
        /// sensor stays Idle, but the loop ends once it is not Idle. For example, with tries 3 and
        /// results false, an exception in Idle, then true, the function runs three times. When
        /// every try fails, nothing is thrown.
        /// </summary>
        public void RetryRecover(int tries, Func<bool> functionToRetry)
        {
            while (tries-- > 0)
            {
                try
                {
                    if (functionToRetry())
                    {
                        return;
                    }
                }
                catch (Exception) 
                {
                    if(this.ConnectionState != ConnectionState.Idle)
                        return;
                }
            }
        }



        //Helper Method for Exception Mapping
        public SsiException MapToException(RequestStatus status, GenericError genericError, String message, List<String> rootCauses)
        {
            // A null error is replaced by an empty GenericError so the message can still be
            // attached.
            if (genericError == null)
            {
                genericError = new GenericError();
            }
            // The caller's GenericError is changed in place. For example, message "Timeout" with
            // error string "E1" becomes "Timeout(E1) ".
            genericError.ErrorString = (TStringA)String.Format("{0}({1}) ", message, genericError.ErrorString);
            return driver.MapToException(status, genericError, rootCauses);
        }

        public SsiException MapToException(RequestStatus status, GenericError genericError, List<String> rootCauses)
        {
            // An empty message is passed, so only the wrapped original text remains.
            return MapToException(status, genericError, "", rootCauses);
        }

        #endregion
        //Overridden Method from DriverCommon Sensor class
        protected override void Dispose(bool disposing)
        {
            // On the finalizer path, managed members are not touched.
            if (disposing == false)
                return;

            // Disconnect is attempted only from Idle, where it is allowed; other states skip
            // straight to disposal.
            if (this.ConnectionState == Ssi.Connection.ConnectionState.Idle)
            {
                this.Disconnect();
            }
            // The instrument and the connection are disposed after the disconnect, because
            // Disconnect still uses them.
            this.Instrument.Dispose();

            this.XnpConnection.Dispose();
            this.Interfaces.Clear();
        }
    }
}
