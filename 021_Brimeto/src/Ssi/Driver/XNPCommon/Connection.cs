/*
 * Connects a driver to a sensor through an XNP client handler and turns request failures into
 * exceptions built by the driver's MapToException. Connect loads the protocol assemblies and
 * connects with a PIN/PUK callback. It then reads the sensor clock, instrument data, capabilities
 * and service date, registers event handlers and starts battery updates. Disconnect undoes those
 * steps, except in restart mode, where it only applies wireless changes so that the next Connect
 * switches the link instead. Every request object is sent through SendRequestWithInfo, and
 * SendRequest adds the throw on failure. Client callbacks are forwarded to subscribers of
 * lock-free events, several of them on thread-pool tasks, and ValidCapabilities must be loaded
 * before IsSimulator, Supports or the power-update methods run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Core.Battery;
using Brimeto.Core.CommonTypes;
using Brimeto.Core.CoreCommon;
using Brimeto.Core.Supervisor;
using Brimeto.Core.SupervisorManagement;
using Brimeto.Core.WirelessNetworking;
using Brimeto.Core.XnpProtocol;
using Brimeto.Ssi.Connection;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Xnp.Wrapper;
using Brimeto.Xnp.XnpClient.Interop;

namespace Brimeto.Ssi.Driver.XNPCommon
{
  /// <summary>
  /// XNP specific implementation of IConnection for SSi driver implementation
  /// </summary>
  internal partial class Connection : IDisposable
  {
    /// <summary>
    /// Used for SensorError; SimulatorPowerChanged raises it with the mapped exception when a
    /// timer-driven battery request fails while the connection still reports itself connected.
    /// </summary>
    internal delegate void SensorErrorDelegate(SsiException exception);

    #region Public Fields

    /// <summary>
    /// ManualResetEvent used internall to trigger the SendRequestAndWaitForEvent
    /// </summary>
    public readonly ManualResetEvent EventResetEvent = new ManualResetEvent(false);

    /// <summary>
    /// Session timeout in seconds, passed both when the client is created in the constructor and
    /// when JoinXnpClientSession joins an existing session.
    /// </summary>
    internal const int DefaultSessionTimeoutSeconds = 300;
    #endregion

    #region Private Fields

    /// <summary>
    /// The XNP xnpClient object
    /// </summary>
    private readonly XnpClientHandlerUser _xnpClient;

    /// <summary>
    /// Name of the driver, used as prefix in xnp client name.
    /// </summary>
    private readonly string name;

    /// <summary>
    /// DriverBase for this instrument.
    /// </summary>
    private readonly DriverBase sallInstrument;

    /// <summary>
    /// Executing assembly
    /// </summary>
    private readonly Assembly assembly;

    /// <summary>
    /// Timer for the simulator
    /// </summary>
    private Timer _simulatorTimer;

    /// <summary>
    /// Flag for connection process
    /// </summary>
    private bool _connecting;

    /// <summary>
    /// Flag for connection process
    /// </summary>
    private bool _disconnecting;

    /// <summary>
    /// Saved link info
    /// </summary>
    private LinkInfo _linkInfo;

    /// <summary>
    /// Reason for the PIN to be locked or PUK locked
    /// </summary>
    private PinPukStatus _pinPukStateReason;

    /// <summary>
    /// Number of triues remanaing
    /// </summary>
    private int _pinPukTriesRemaining;

    /// <summary>
    /// Connection Event
    /// </summary>
    private XnpConnectionEventHandler connectionEvent;

    /// <summary>
    /// The server event
    /// </summary>
    private XnpServerEventHandler serverEvent;

    /// <summary>
    /// Traffic callback
    /// </summary>
    private XnpTrafficCallback trafficEvent;

    /// <summary>
    /// Backing field for TraceEvent; XnpClientTrace forwards to it, and XnpClientIsTraceActive also
    /// requires it to be set before reporting tracing as active.
    /// </summary>
    private XnpClientApi.XnpClientTraceEventCallback traceEvent;

    /// <summary>
    /// Backing field for IsTraceActiveEvent; while either this or traceEvent is null, the client is
    /// told that tracing is inactive.
    /// </summary>
    private XnpClientApi.XnpClientIsTraceActiveCallback isTraceActiveCallback;

    /// <summary>
    /// Battery updated even when requested through <see cref="UpdatePower"/>
    /// </summary>
    private EventHandler<BatteryStatusUpdateEventArgs> batteryUpdated;

    /// <summary>
    /// sensor error event
    /// </summary>
    private SensorErrorDelegate sensorError;

    #endregion

    #region Public Events

    /// <summary>
    /// Connection event
    /// </summary>
    public event XnpConnectionEventHandler ConnectionEvent
    {
      // Lock-free add: Delegate.Combine builds a new delegate from the snapshot, and
      // CompareExchange stores it only if the field still holds that snapshot. If another thread
      // changed the field in between, CompareExchange returns the newer value and the loop retries
      // with it, so no subscription is lost. Example: two threads add A and B at once. One
      // exchange succeeds; the other sees current != previous and combines B into the list that
      // already holds A.
      add
      {
        XnpConnectionEventHandler previous;

        XnpConnectionEventHandler current = this.connectionEvent;

        do
        {
          previous = current;

          // CompareExchange returns the field's value from before the call, which equals previous
          // only when the store actually happened.
          current = Interlocked.CompareExchange(ref this.connectionEvent, (XnpConnectionEventHandler)Delegate.Combine(previous, value), previous);
        }
        while (current != previous);
      }

      // Removal mirrors the add loop using Delegate.Remove. Removing a handler that was never
      // added returns the same list, so the exchange succeeds and nothing changes.
      remove
      {
        XnpConnectionEventHandler previous;

        XnpConnectionEventHandler current = this.connectionEvent;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.connectionEvent, (XnpConnectionEventHandler)Delegate.Remove(previous, value), previous);
        }
        while (current != previous);
      }
    }

    /// <summary>
    /// Server Event
    /// </summary>
    public event XnpServerEventHandler ServerEvent
    {
      // Same compare-and-swap loop as ConnectionEvent, storing handlers in serverEvent.
      add
      {
        XnpServerEventHandler previous;

        XnpServerEventHandler current = this.serverEvent;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.serverEvent, (XnpServerEventHandler)Delegate.Combine(previous, value), previous);
        }
        while (current != previous);
      }

      remove
      {
        XnpServerEventHandler previous;

        XnpServerEventHandler current = this.serverEvent;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.serverEvent, (XnpServerEventHandler)Delegate.Remove(previous, value), previous);
        }
        while (current != previous);
      }
    }

    /// <summary>
    /// Traffic event
    /// </summary>
    public event XnpTrafficCallback TrafficEvent
    {
      // Handlers stored here are called by XnpClientTrafficEvent on a thread-pool task, so they
      // may run at the same time as the code that caused the traffic.
      add
      {
        XnpTrafficCallback previous;

        XnpTrafficCallback current = this.trafficEvent;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.trafficEvent, (XnpTrafficCallback)Delegate.Combine(previous, value), previous);
        }
        while (current != previous);
      }

      remove
      {
        XnpTrafficCallback previous;

        XnpTrafficCallback current = this.trafficEvent;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.trafficEvent, (XnpTrafficCallback)Delegate.Remove(previous, value), previous);
        }
        while (current != previous);
      }
    }

    /// <summary>
    /// Trace event
    /// </summary>
    public event XnpClientApi.XnpClientTraceEventCallback TraceEvent
    {
      // Subscribing here also affects XnpClientIsTraceActive, which answers false while traceEvent
      // is null, even when an IsTraceActive handler exists.
      add
      {
        XnpClientApi.XnpClientTraceEventCallback previous;

        XnpClientApi.XnpClientTraceEventCallback current = this.traceEvent;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.traceEvent, (XnpClientApi.XnpClientTraceEventCallback)Delegate.Combine(previous, value), previous);
        }
        while (current != previous);
      }

      remove
      {
        XnpClientApi.XnpClientTraceEventCallback previous;

        XnpClientApi.XnpClientTraceEventCallback current = this.traceEvent;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.traceEvent, (XnpClientApi.XnpClientTraceEventCallback)Delegate.Remove(previous, value), previous);
        }
        while (current != previous);
      }
    }

    /// <summary>
    /// Trace active query event
    /// </summary>
    public event XnpClientApi.XnpClientIsTraceActiveCallback IsTraceActiveEvent
    {
      // The handler stored here answers the client's trace-active queries. With several
      // subscribers, the combined delegate returns the last handler's result, as for any multicast
      // delegate with a return value.
      add
      {
        XnpClientApi.XnpClientIsTraceActiveCallback previous;

        XnpClientApi.XnpClientIsTraceActiveCallback current = this.isTraceActiveCallback;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.isTraceActiveCallback, (XnpClientApi.XnpClientIsTraceActiveCallback)Delegate.Combine(previous, value), previous);
        }
        while (current != previous);
      }

      remove
      {
        XnpClientApi.XnpClientIsTraceActiveCallback previous;

        XnpClientApi.XnpClientIsTraceActiveCallback current = this.isTraceActiveCallback;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.isTraceActiveCallback, (XnpClientApi.XnpClientIsTraceActiveCallback)Delegate.Remove(previous, value), previous);
        }
        while (current != previous);
      }
    }

    /// <summary>
    /// Battery updated event
    /// </summary>
    public event EventHandler<BatteryStatusUpdateEventArgs> BatteryUpdated
    {
      // BatteryUpdated is raised from three sources: a PowerChanged FI event on a thread-pool
      // task, UpdatePower on the caller's thread, and the simulator timer on a timer thread.
      // Handlers must therefore tolerate being called on any of these threads.
      add
      {
        EventHandler<BatteryStatusUpdateEventArgs> previous;

        EventHandler<BatteryStatusUpdateEventArgs> current = this.batteryUpdated;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.batteryUpdated, (EventHandler<BatteryStatusUpdateEventArgs>)Delegate.Combine(previous, value), previous);
        }
        while (current != previous);
      }

      remove
      {
        EventHandler<BatteryStatusUpdateEventArgs> previous;

        EventHandler<BatteryStatusUpdateEventArgs> current = this.batteryUpdated;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.batteryUpdated, (EventHandler<BatteryStatusUpdateEventArgs>)Delegate.Remove(previous, value), previous);
        }
        while (current != previous);
      }
    }

    /// <summary>
    /// sensor error event
    /// </summary>
    public event SensorErrorDelegate SensorError
    {
      // SensorError handlers receive the exception instead of it being thrown, because the timer
      // thread that detects the failure has no caller to throw to.
      add
      {
        SensorErrorDelegate previous;

        SensorErrorDelegate current = this.sensorError;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.sensorError, (SensorErrorDelegate)Delegate.Combine(previous, value), previous);
        }
        while (current != previous);
      }

      remove
      {
        SensorErrorDelegate previous;

        SensorErrorDelegate current = this.sensorError;

        do
        {
          previous = current;

          current = Interlocked.CompareExchange(ref this.sensorError, (SensorErrorDelegate)Delegate.Remove(previous, value), previous);
        }
        while (current != previous);
      }
    }
    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public Connection(Assembly assembly, DriverBase sallnicusInstrument)
    {
      // The driver supplies both the name used for the client and the MapToException used for
      // every failure in this class.
      this.assembly = assembly;
      this.name = sallnicusInstrument.Name();
      // The driver name becomes part of the client's name; a driver named "Foo" produces the
      // client name "Foo SSI driver".
      this._xnpClient = new XnpClientHandlerUser(string.Format("{0} SSI driver", this.name), Connection.DefaultSessionTimeoutSeconds);
      this.sallInstrument = sallnicusInstrument;
      // The wrapper's events are routed through this class's private handlers, which filter them
      // and re-raise them on this class's public events.
      this._xnpClient.ConnectionEvent += new XnpConnectionEventHandler(this.XnpClientConnectionEvent);
      // Traffic, trace and trace-active callbacks are set once here. Subscribers attach to this
      // class's events later, and the private handlers check at call time whether anyone is
      // listening.
      this._xnpClient.SetTrafficCallback(new XnpTrafficCallback(this.XnpClientTrafficEvent));
      this._xnpClient.SetIsTraceActiveCallback(new XnpClientApi.XnpClientIsTraceActiveCallback(this.XnpClientIsTraceActive));
      this._xnpClient.SetTraceEventCallback(new XnpClientApi.XnpClientTraceEventCallback(this.XnpClientTrace));
      // Starting false makes the first Connect take the full path (load assemblies, connect, read
      // sensor data) rather than SwitchLinkTo.
      this.IsConnectionRestarted = false;
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// The link protocol
    /// </summary>
    /// <returns></returns>
    public string GetLinkProtocol()
    {
      ProtocolVersion links = this._xnpClient.GetLinkProtocol();
      // Tag and number are joined with no separator; for example, a tag "V" and a number 2 give
      // "V2".
      return string.Format("{0}{1}", links.VersionTypeTag, links.VersionNumberId);
    }

    /// <summary>
    /// Firmware version of the sensor
    /// </summary>
    public string SensorDataFirmware { get; private set; }

    /// <summary>
    /// Model number of the sensor
    /// </summary>
    public string SensorDataModel { get; private set; }

    /// <summary>
    /// Name of the sensor
    /// </summary>
    public string SensorDataName { get; private set; }

    /// <summary>
    /// Serial number of the sensor
    /// </summary>
    public string SensorDataSerial { get; private set; }

    /// <summary>
    /// TimeSpan calculated from Sensor Clock
    /// </summary>
    public TimeSpan SensorSystemTimeOffset { get; private set; }

    /// <summary>
    /// Field containing the next service date.
    /// </summary>
    public TSyncTime SensorServiceDate { get; private set; }

    /// <summary>
    /// The Capabilities this sensor has.
    /// </summary>
    public CapabilityV2[] ActualCapabilities { get; private set; }

    /// <summary>
    /// The Capabilities that are detected in the sensor based on the actual capabilities.
    /// </summary>
    public CapabilityV2[] ValidCapabilities { get; private set; }

    /// <summary>
    /// The Capabilities that are actually detected in the sensor and where the main capabilities are not ok.
    /// </summary>
    public CapabilityV2[] BrokenCapabilities { get; private set; }

    /// <summary>
    /// The RootCauses of invalid main or detected capabilities.
    /// </summary>
    public List<string> RootCauses { get; set; }

    /// <summary>
    /// Are we using the cirronet (true) or the wifi (false) radio
    /// </summary>
    public bool UsesCirronet { get; private set; }

    /// <summary>
    /// Status of connection
    /// </summary>
    public bool IsConnected
    {
      // Reports false while _disconnecting is set, even if the client link is still up; Connect
      // clears that flag first.
      get { return this._xnpClient.IsConnected && !this._disconnecting; }
    }

    /// <summary>
    /// XNP connection state
    /// </summary>
    public bool IsConnectionRestarted { get; private set; }

    /// <summary>
    /// Connection event called from client wrapper
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="info"></param>
    private void XnpClientConnectionEvent(object sender, XnpConnectionInfo info)
    {
      // Events from any other sender are dropped. Subscribers receive this Connection as the
      // sender, not the wrapper.
      if (sender != this._xnpClient || this.connectionEvent == null)
        return;
      this.connectionEvent(this, info);
    }
    #endregion

    #region Connect/Disconnect

    /// <summary>
    /// Get the device information known to the supervisor
    /// </summary>
    /// <returns>
    /// The devices reported by the supervisor
    /// </returns>
    public DeviceInfo[] GetDevices()
    {
      GetDeviceInfo_Response response;
      // Asks the supervisor handler directly rather than going through SendRequestWithInfo. Any
      // failure is mapped and thrown, so a returned array always comes from a successful request.
      IRequestInfo requestInfo = this._xnpClient.SupervisorHandler.GetDeviceInfo(out response);
      if (!requestInfo.IsOk)
        throw this.sallInstrument.MapToException(requestInfo.Status, requestInfo.ErrorInfo, this.RootCauses);
      return response.Devices;
    }

    /// <summary>
    /// Connect to sensor from <see cref="LinkInfo"/>
    /// </summary>
    /// <param name="linkInfo">LinkInfo class with necessary information to connect</param>
    /// <param name="callback">The Callback method</param>
    public void Connect(LinkInfo linkInfo, ProgressCallback callback)
    {
      // Cleared before anything else, so IsConnected can report true as soon as the client link
      // comes up.
      this._disconnecting = false;
      string pin = null;
      string puk = null;
      this._connecting = true;
      // The link type comes from the runtime type of the XNP link info. Only XnpCirronetLinkInfo
      // counts as Cirronet; any other link-info type sets UsesCirronet to false.
      this.UsesCirronet = linkInfo.XnpLinkInfo is XnpCirronetLinkInfo;
      // Kept so that ProvidePinPuk, which the client calls during Connect, can read the PIN and
      // PUK and clear them.
      this._linkInfo = linkInfo;
      try
      {
        // After Disconnect(RestartConnection), the client link was not closed, so only the link is
        // switched. Sensor data, capabilities, event handlers and power updates from the earlier
        // connection are kept and not reloaded.
        if (this.IsConnectionRestarted)
        {
          XnpClientResult xnpClientResult = this._xnpClient.SwitchLinkTo(linkInfo.XnpLinkInfo);
          // Any result other than XNP_ESUCCESS is mapped to an exception, which the outer catch
          // turns into a Disconnect before rethrowing.
          if (xnpClientResult != XnpClientResult.XNP_ESUCCESS)
            throw this.sallInstrument.MapToException(xnpClientResult);
        }
        else
        {
          ((IXnpClientProtocolHandler)this._xnpClient).LoadAssembly(typeof(Connection).GetTypeInfo().Assembly);
          ((IXnpClientProtocolHandler)this._xnpClient).LoadAssembly(this.assembly);

          // A cancel that arrived before connecting throws here. The cancel delegate is then
          // attached only around the blocking client Connect, so a cancel request during the wait
          // calls CancelConnect.
          callback.ThrowIfCanceled();
          callback.AddCancelDelegate(new Action(CancelConnectEventHandler));
          // The PIN and PUK are copied first because ProvidePinPuk clears them on _linkInfo when
          // it hands them to the client. HandlePinPukRequest needs the values as given to tell
          // whether one was supplied.
          pin = linkInfo.Pin;
          puk = linkInfo.Puk;
          // The access-level callback returns 0 for every level and seed; PIN and PUK requests are
          // answered by ProvidePinPuk.
          IRequestInfo requestInfo = this._xnpClient.Connect(linkInfo.XnpLinkInfo, (AccessLevelCallback)((level, seed) => 0U), new PinPukCallback(this.ProvidePinPuk));
          // Detached as soon as the client Connect call returns, whatever its status, so a later
          // cancel no longer reaches CancelConnect.
          callback.RemoveCancelDelegate(new Action(CancelConnectEventHandler));
          if (!requestInfo.IsOk)
          {
            // Check if dialog should be shown
            if (requestInfo.ErrorInfo != null && requestInfo.ErrorInfo.ErrorCode == (TU8)28)
            {
              // HandlePinPukRequest always throws, so for error code 28 an AuthorizationException
              // replaces the mapped exception on the next line.
              this.HandlePinPukRequest(pin, puk);
            }
            // Reached for every other failed connect; the exception carries the RootCauses from
            // the previous capability load, if any.
            throw this.sallInstrument.MapToException(requestInfo.Status, requestInfo.ErrorInfo, this.RootCauses);
          }
          try
          {
            // Order matters: LoadCapabilitiesEx must run before LoadServiceInfos and
            // StartPowerUpdate, because Supports and IsSimulator read ValidCapabilities.
            // Cancellation is checked between these groups of steps, not inside them.
            callback.ThrowIfCanceled();
            this.LoadTime();
            this.LoadInstrumentInfo();
            this.LoadCapabilitiesEx();
            this.LoadServiceInfos();
            callback.ThrowIfCanceled();
            this.RegisterDefaultEvents();
            this.StartPowerUpdate();
            callback.ThrowIfCanceled();
          }
          catch (Exception ex)
          {
            // A failure after the link is up disconnects before rethrowing. On a first connect
            // ValidCapabilities may still be null at that point, which Disconnect checks before
            // stopping power updates.
            this.Disconnect();
            throw;
          }
        }
      }
      catch (Exception ex)
      {
        // Failures from SwitchLinkTo, the client Connect or the PIN/PUK path also disconnect
        // before the exception propagates.
        this.Disconnect();
        throw;
      }
      finally
      {
        // Cleared on every outcome, including cancellation and PIN/PUK failures.
        this._connecting = false;
      }
    }

    /// <summary>
    /// Never returns normally. The lock flags reflect the last status ProvidePinPuk recorded. The
    /// AtStart flags are true only when the caller supplied a non-empty value of that kind and the
    /// sensor reported that lock. Example: PIN "1234" given and last status PinLocked gives
    /// pinLocked and pinLockedAtStart true and both PUK flags false. triesRemaining keeps its last
    /// stored value if no callback arrived during this Connect.
    /// </summary>
    private void HandlePinPukRequest(string pin, string puk)
    {
      throw new AuthorizationException(
        "Accees denied",
        errorCode: 0,
        triesRemaining: _pinPukTriesRemaining,
        pinLocked: this._pinPukStateReason == PinPukStatus.PinLocked,
        pinLockedAtStart: !String.IsNullOrEmpty(pin) && this._pinPukStateReason == PinPukStatus.PinLocked,
        pukLocked: this._pinPukStateReason == PinPukStatus.PukLocked,
        pukLockedAtStart: !String.IsNullOrEmpty(puk) && this._pinPukStateReason == PinPukStatus.PukLocked);
        
    }

    /// <summary>
    /// Join XNP session
    /// </summary>
    /// <param name="xnpClient"></param>
    private void JoinXnpClientSession(IXnpClient xnpClient)
    {
      if (xnpClient == null)
        throw new ArgumentNullException(nameof(xnpClient));
      SessionInfo info;
      // The session id comes from the supervisor's own session info and is joined with the same
      // 300-second timeout used for new clients. A failure in either step is mapped and thrown.
      IRequestInfo sessionInfo = xnpClient.SupervisorHandler.GetSessionInfo(out info);
      if (!sessionInfo.IsOk)
        throw this.sallInstrument.MapToException(sessionInfo.Status, sessionInfo.ErrorInfo, this.RootCauses);
      sessionInfo = xnpClient.JoinSession((uint)info.SessionId, DefaultSessionTimeoutSeconds);
      if (!sessionInfo.IsOk)
        throw this.sallInstrument.MapToException(sessionInfo.Status, sessionInfo.ErrorInfo, this.RootCauses);
    }

    /// <summary>
    /// Register to server and FI events.
    /// </summary>
    private void RegisterDefaultEvents()
    {
      // Each handler is removed before it is added, so repeated connects through this path do not
      // stack duplicate subscriptions. Removing a handler that isn't attached has no effect.
      this._xnpClient.SupervisorHandler.ServerEvent -= new XnpServerEventHandler(this.XnpServerEvent);
      this._xnpClient.SupervisorHandler.ServerEvent += new XnpServerEventHandler(this.XnpServerEvent);
      this._xnpClient.SupervisorHandler.FiEvent -= new XnpFiEventHandler(this.XnpClientFiEvent);
      this._xnpClient.SupervisorHandler.FiEvent += new XnpFiEventHandler(this.XnpClientFiEvent);
      this._xnpClient.SupervisorHandler.FiEvent -= new XnpFiEventHandler(this.XnpClientFiEvent);
      this._xnpClient.SupervisorHandler.FiEvent += new XnpFiEventHandler(this.XnpClientFiEvent);
    }

    /// <summary>
    /// Retrieve the service date.
    /// </summary>
    private void LoadServiceInfos()
    {
      GetNextServiceDate_Request request = new GetNextServiceDate_Request();
      GetNextServiceDate_Response response;
      // Without a valid MainMaintenanceServiceDate capability, the request is skipped and
      // SensorServiceDate keeps its previous value. In the simulator, Supports is always true, so
      // the date is requested. Precondition: LoadCapabilitiesEx has already set ValidCapabilities.
      if (Supports(Brimeto.Core.CoreCommon.CapabilityId.MainMaintenanceServiceDate))
      {
        IRequestInfo info =this.SendRequestWithInfo< GetNextServiceDate_Response>(request, this._xnpClient.SupervisorHandler, out response);
        if (!info.IsOk)
          throw this.sallInstrument.MapToException(info.Status, info.ErrorInfo, "LoadServiceInfos failed;", this.RootCauses);
        this.SensorServiceDate = response.NextServiceDate;
      }
    }

    /// <summary>
    /// Load the time
    /// </summary>
    private void LoadTime()
    {
      GetSystemTime_Request request = new GetSystemTime_Request();
      IResponseData response;
      // Local UTC time is taken just before the request and again after it, so the round trip can
      // be measured.
      DateTime requestTime = DateTime.UtcNow;
      IRequestInfo requestInfo = this.SendRequestWithInfo(request, this._xnpClient.SupervisorHandler, out response);
      if (!requestInfo.IsOk)
        throw this.sallInstrument.MapToException(requestInfo.Status, requestInfo.ErrorInfo, "GetSystemTime failed;", this.RootCauses);
      DateTime utcNow = DateTime.UtcNow;
      GetSystemTime_Response response2 = response as GetSystemTime_Response;
      // A response of another type leaves SensorSystemTimeOffset unchanged and raises no error.
      if (response2 == null)
        return;
      TimeSpan timeSpan = utcNow - requestTime;
      DateTime utcTime;
      // Half the measured round trip is passed to the helper with the sensor time. Example: a
      // request sent at t and answered at t + 200 ms gives a 200 ms round trip and passes 100 ms.
      Helper.SyncTimeToUtcDateTime(response2.SystemTime, TimeSpan.FromMilliseconds(timeSpan.TotalMilliseconds / 2.0), out utcTime);
      // The offset is measured against the send time, so a positive value means the helper's
      // result lies after the local moment the request was sent.
      this.SensorSystemTimeOffset = utcTime - requestTime;

    }

    /// <summary>
    /// Fill sensor info data from sensor
    /// </summary>
    private void LoadInstrumentInfo()
    {
      IResponseData response;
      IRequestInfo instrumentInfo = this.SendRequestWithInfo((IRequestData)new GetInstrumentInfo_Request(), this._xnpClient.SupervisorHandler, out response);
      if (!instrumentInfo.IsOk)
        throw this.sallInstrument.MapToException(instrumentInfo.Status, instrumentInfo.ErrorInfo, "GetInstrumentInfo failed;", this.RootCauses);
      GetInstrumentInfo_Response instrumentInfoResponse = response as GetInstrumentInfo_Response;
      if (instrumentInfoResponse == null)
        return;
      this.SensorDataFirmware = (string)instrumentInfoResponse.FirmwareVersion;
      // The serial is the model number followed by the serial number padded to at least five
      // digits; model 12 with serial 345 gives "1200345", and serials above 99999 are printed in
      // full.
      this.SensorDataSerial = string.Format("{0}{1:00000}", instrumentInfoResponse.ModelNumber.Value, instrumentInfoResponse.SerialNumber.Value);
      this.SensorDataModel = (string)instrumentInfoResponse.ModelName;
      this.SensorDataName = (string)instrumentInfoResponse.InstrumentName;
    }

    /// <summary>
    /// Load capabilities from sensor
    /// </summary>
    internal void LoadCapabilitiesEx()
    {
      GetCapabilitiesV2_Request request1 = new GetCapabilitiesV2_Request();
      GetCapabilitiesV2_Response response1;
      // Three requests run in order: the V2 request for the actual and detected lists, then the
      // Main and Functional Ex lists. Any failure throws while RootCauses still holds the previous
      // value.
      IRequestInfo capabilities = this.SendRequestWithInfo(request1, this._xnpClient.SupervisorHandler, out response1);
      if (!capabilities.IsOk)
        throw this.sallInstrument.MapToException(capabilities.Status, capabilities.ErrorInfo, "GetCapabilities failed;", this.RootCauses);
      // Set before the Ex requests run, so a later failure leaves ActualCapabilities updated while
      // ValidCapabilities and BrokenCapabilities keep older values.
      this.ActualCapabilities = response1.ActualCapabilities;
      GetCapabilitiesEx_Request request2 = new GetCapabilitiesEx_Request((TBool)true, CapabilityType.Main, new TArray<TU16>());
      GetCapabilitiesEx_Response response2;
      IRequestInfo requestInfo = this.SendRequestWithInfo(request2, this._xnpClient.SupervisorHandler, out response2);
      if (!requestInfo.IsOk)
        throw this.sallInstrument.MapToException(requestInfo.Status, requestInfo.ErrorInfo, "GetCapabilitiesEx failed;", this.RootCauses);
      GetCapabilitiesEx_Request request3 = new GetCapabilitiesEx_Request((TBool)true, CapabilityType.Functional, new TArray<TU16>());
      GetCapabilitiesEx_Response response3;
      IRequestInfo mappedCapabilities = this.SendRequestWithInfo(request3, this._xnpClient.SupervisorHandler, out response3);
      if (!mappedCapabilities.IsOk)
        throw this.sallInstrument.MapToException(mappedCapabilities.Status, mappedCapabilities.ErrorInfo, "GetCapabilitiesEx failed;", this.RootCauses);
      // ValidCapabilities holds the Main entries followed by the Functional ones. For example, 3
      // main and 4 functional capabilities give 7 entries, with the functional ones at indices 3
      // to 6.
      this.ValidCapabilities = new CapabilityV2[response2.Caps.Length + response3.Caps.Length];
      response2.Caps.CopyTo((Array)this.ValidCapabilities, 0);
      response3.Caps.CopyTo((Array)this.ValidCapabilities, response2.Caps.Length);
      List<int> rootCauses = new List<int>();
      List<int> brokenMainCapabilities = new List<int>();
      // Only the MainOperationalSummary entry of the Main list is inspected. Each of its three
      // statuses that is NotOk triggers one CapabilityRootCause request for that status type, so
      // up to three requests are made.
      foreach (CapabilityV2 cap in response2.Caps.Where(capability => capability.Id == (TU16)(ushort)CapabilityId.MainOperationalSummary))
      {
        if (cap.FactoryCalibrated == CapabilityStatus.NotOk)
          this.AddRootCauses(CapabilityStatusType.FactoryCalibration, ref rootCauses, ref brokenMainCapabilities);
        if (cap.Valid == CapabilityStatus.NotOk)
          this.AddRootCauses(CapabilityStatusType.Valid, ref rootCauses, ref brokenMainCapabilities);
        if (cap.UserCalibrated == CapabilityStatus.NotOk)
          this.AddRootCauses(CapabilityStatusType.UserCalibration, ref rootCauses, ref brokenMainCapabilities);
      }
      // Broken capabilities are the detected capabilities whose id appears among the
      // main-capability ids returned by the root-cause requests. With no NotOk status, both lists
      // stay empty, and so does BrokenCapabilities.
      CapabilityV2[] invalidCapabilities = response1.DetectedCapabilities.SelectMany<CapabilityListV2, CapabilityV2>((Func<CapabilityListV2, IEnumerable<CapabilityV2>>)(detectedCapabilityList => detectedCapabilityList.Capabilities.Where(capability => brokenMainCapabilities.Contains((int)(ushort)capability.Id)))).ToArray();
      // MainWiFi entries are left out of BrokenCapabilities even when they match a broken main
      // capability.
      this.BrokenCapabilities = invalidCapabilities.Where(cap => cap.Id != (TU16)(ushort)CapabilityId.MainWiFi).ToArray();
      // Each id becomes an invariant-culture string; cause 17 becomes "17" under any locale. This
      // list replaces the previous one and is passed to later MapToException calls.
      this.RootCauses = rootCauses.Select<int, string>(cause => cause.ToString(CultureInfo.InvariantCulture)).ToList<string>();
    }

    /// <summary>
    /// Merges one root-cause response into both lists without duplicates, keeping first-seen order.
    /// Example: an existing list [5] and a response [5, 9] give [5, 9], so results from several
    /// status types accumulate.
    /// </summary>
    private void AddRootCauses(CapabilityStatusType statusType, ref List<int> rootCauses,  ref List<int> mainCapabilities)
    {
      CapabilityRootCause_Request request = new CapabilityRootCause_Request(statusType);
      CapabilityRootCause_Response response;
      IRequestInfo requestInfo = this.SendRequestWithInfo(request, this._xnpClient.SupervisorHandler, out response);
      if (!requestInfo.IsOk)
        throw this.sallInstrument.MapToException(requestInfo.Status, requestInfo.ErrorInfo, "CapabilityRootCause failed;", this.RootCauses);
      TU16[] source = response.RootCauses;
      for (int index = 0; index < source.Length; ++index)
      {
        TU16 rootCause = source[index];
        // A null list is skipped rather than created, so the caller decides which lists are
        // collected.
        if (rootCauses != null)
        {
          if (!rootCauses.Contains((int)(ushort)rootCause))
            rootCauses.Add((int)(ushort)rootCause);
        }
      }
      source = response.MainCapabilities;
      for (int index = 0; index < source.Length; ++index)
      {
        TU16 capability = source[index];
        if (mainCapabilities != null && !mainCapabilities.Contains((int)(ushort)capability))
          mainCapabilities.Add((int)(ushort)capability);
      }
    }

    /// <summary>
    /// Cancel Connect with event
    /// </summary>
    private void CancelConnectEventHandler()
    {
      // Invoked through the progress callback while the client Connect blocks, so that a cancel
      // can end the pending connect.
      this._xnpClient.CancelConnect();
    }

    /// <summary>
    /// Terminateconnection
    /// </summary>
    public void Disconnect()
    {
      // GoToLocalInterface unregisters events, stops power updates and disconnects the client; it
      // does not call EnterLocalInterface.
      this.Disconnect(DisconnectMode.GoToLocalInterface);
    }

    /// <summary>
    /// Terminate connection
    /// </summary>
    /// <param name="mode">Select clean or dirty disconnect.</param>
    public void Disconnect(DisconnectMode mode)
    {
      switch (mode)
      {
        // Restart returns before the client disconnect. The link stays up, wireless changes are
        // applied at once, and the next Connect sees IsConnectionRestarted and calls SwitchLinkTo.
        // Events and power updates stay registered.
        case DisconnectMode.RestartConnection:
          this.IsConnectionRestarted = true;
          this.ApplyImmediate();
          return;
        default:
          this.IsConnectionRestarted = false;
          this.UnregisterEvents();
          // ValidCapabilities is set only once LoadCapabilitiesEx has loaded the capability lists.
          // Without it, IsSimulator in StopPowerUpdate would hit a null ValidCapabilities.
          if (this.ValidCapabilities != null)
            this.StopPowerUpdate();
          // Only Wifi_Switch_Complete sends the two SetState requests, and it sends them while the
          // client is still connected, before the disconnect below.
          if (mode == DisconnectMode.Wifi_Switch_Complete)
          {
            this.EnterLocalInterface();
            break;
          }
          break;
      }
      // A failed client disconnect throws only after events and power updates have already been
      // stopped.
      IRequestInfo requestInfo = this._xnpClient.Disconnect();
      if (!requestInfo.IsOk)
        throw this.sallInstrument.MapToException(requestInfo.Status, requestInfo.ErrorInfo, this.RootCauses);
    }

    #endregion

    #region XNP Events

    /// <summary>
    /// Unregister server events.
    /// </summary>
    private void UnregisterEvents()
    {
      // Mirrors RegisterDefaultEvents; removing handlers that are not attached has no effect.
      this._xnpClient.SupervisorHandler.ServerEvent -= new XnpServerEventHandler(this.XnpServerEvent);
      this._xnpClient.SupervisorHandler.FiEvent -= new XnpFiEventHandler(this.XnpClientFiEvent);
      this._xnpClient.SupervisorHandler.FiEvent -= new XnpFiEventHandler(this.XnpClientFiEvent);
    }

    /// <summary>
    /// Xnp External Event caller
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="headFi">FiHead</param>
    /// <param name="eventData">EventData</param>
    private void XnpClientFiEvent(object sender,  FiHeader headFi, IEventData eventData)
    {
      // FI events other than PowerChanged_Event are ignored here. SendRequestAndWaitForEvent
      // attaches its own temporary handler for the events it waits on.
      PowerChanged_Event data = eventData as PowerChanged_Event;
      if (data == null)
        return;
      // Raised on a thread-pool task, so the client's callback returns without waiting for
      // subscribers. The field is read when the task runs, so handlers added or removed in the
      // meantime are taken into account.
      Task.Run((Action)(() =>
      {
        if (this.batteryUpdated != null)
          this.batteryUpdated.Invoke(this, new BatteryStatusUpdateEventArgs(data.Status));
      }));
    }

    /// <summary>
    /// xnp event caller
    /// </summary>
    /// <param name="length"></param>
    /// <param name="data"></param>
    private void XnpClientTrafficEvent(int length, byte[] data)
    {
      // The length and buffer are handed to the task as received, so every subscriber gets the
      // same array instance.
      if(this.trafficEvent != null)
        Task.Run((Action)(() => this.trafficEvent(length, data)));
    }

    /// <summary>
    /// xnp trace caller
    /// </summary>
    /// <param name="traceMask"></param>
    /// <param name="channel"></param>
    /// <param name="traceEventLength"></param>
    /// <param name="traceEventBuffer"></param>
    private void XnpClientTrace(uint traceMask, ushort channel, int traceEventLength, byte[] traceEventBuffer)
    {
      if (this.traceEvent == null)
        return;
      // Same hand-off to a thread-pool task; the four values are captured when the client callback
      // fires.
      Task.Run((Action)(() => this.traceEvent.Invoke(traceMask, channel, traceEventLength, traceEventBuffer)));
    }

    /// <summary>
    /// xnp trace active query
    /// </summary>
    /// <param name="traceMask"></param>
    /// <param name="channel"></param>
    private bool XnpClientIsTraceActive(uint traceMask, ushort channel)
    {
      // Tracing counts as active only when a trace handler exists to receive events and the
      // IsTraceActive handler answers true; otherwise the client gets false.
      if (this.isTraceActiveCallback != null && this.traceEvent != null)
        return this.isTraceActiveCallback(traceMask, channel);
      return false;
    }

    #endregion

    #region Client Registration Methods

    /// <summary>
    /// Register a client instance to the supervisor.
    /// </summary>
    /// <param name="deviceId">Instrument Manager(Unit) Device ID</param>
    /// <param name="deviceSerial">Serial Number of Instrument Manager</param>
    /// <param name="deviceHandler">Device Handler containing all module information</param>
    public void RegisterClient(byte deviceId, uint deviceSerial, out IXnpDeviceHandler deviceHandler)
    {
      // Forwards with useSecondaryClient set to false.
      this.RegisterClient(deviceId, deviceSerial, out deviceHandler, false);
    }

    /// <summary>
    /// Register a client instance to the supervisor.
    /// </summary>
    /// <param name="deviceId">Instrument Manager(Unit) Device ID</param>
    /// <param name="deviceSerial">Serial Number of Instrument Manager</param>
    /// <param name="deviceHandler">Device Handler containing all module information</param>
    /// <param name="useSecondaryClient"></param>
    public void RegisterClient(
      byte deviceId,
      uint deviceSerial,
      out IXnpDeviceHandler deviceHandler,
      bool useSecondaryClient)
    {
      // The device is added through the client, which returns its handler. On failure, the message
      // names the serial and type; serial 1001 of type 4 gives "Failed to register instrument
      // manager client 1001 of type 4;".
      IRequestInfo requestInfo = this._xnpClient.AddDevice(deviceId, deviceSerial, out deviceHandler);
      if (!requestInfo.IsOk)
        throw this.sallInstrument.MapToException(requestInfo.Status, requestInfo.ErrorInfo, string.Format("Failed to register instrument manager client {0} of type {1};", deviceSerial, deviceId), this.RootCauses);
    }


    /// <summary>
    /// Remove a device from the client on the sensor.
    /// </summary>
    /// <param name="deviceType">Instrument Manager(Unit) Device ID</param>
    /// <param name="serialNumber">Serial Number of Instrument Manager</param>
    public void RemoveDevice(byte deviceType, uint serialNumber)
    {
      // Removal also goes through the client itself; a failure is mapped with the serial number in
      // the message.
      IRequestInfo requestInfo = this._xnpClient.RemoveDevice(deviceType, serialNumber);
      if (!requestInfo.IsOk)
        throw this.sallInstrument.MapToException(requestInfo.Status, requestInfo.ErrorInfo, string.Format("Failed to unregister client {0};", serialNumber), this.RootCauses);
    }

    /// <summary>
    /// Unregister a client instance from the supervisor.
    /// </summary>
    /// <param name="deviceHandler"></param>
    public void UnregisterClient(IXnpDeviceHandler deviceHandler)
    {
      if (deviceHandler == null)
        throw new ArgumentNullException(nameof(deviceHandler), "Device handler must not be null.");
      // Unregistering goes through the supervisor handler, whereas RegisterClient and RemoveDevice
      // call the client directly.
      IRequestInfo requestInfo = this._xnpClient.SupervisorHandler.UnregisterClientFromDevice(deviceHandler);
      if (!requestInfo.IsOk)
        throw this.sallInstrument.MapToException(requestInfo.Status, requestInfo.ErrorInfo, string.Format("Failed to unregister client {0};", deviceHandler.Name), this.RootCauses);
    }

    #endregion

    #region Security Functions

    /// <summary>
    /// Authenticate with sensor
    /// </summary>
    /// <param name="pinPukStatus"></param>
    /// <param name="triesRemaining"></param>
    /// <returns></returns>
    private string ProvidePinPuk(PinPukStatus pinPukStatus, byte triesRemaining)
    {
      // Called by the client during Connect, possibly more than once. The status and tries are
      // stored for HandlePinPukRequest. A PIN is handed out at most once per LinkInfo: the first
      // PinLocked call returns it and clears _linkInfo.Pin, so a second PinLocked call returns an
      // empty string. With Pin "1234", the first call returns "1234" and the next returns empty.
      // PUK works the same way under PukLocked.
      this._pinPukTriesRemaining = (int)triesRemaining;
      string pin = this._linkInfo.Pin;
      string puk = this._linkInfo.Puk;
      this._pinPukStateReason = pinPukStatus;
      if (pinPukStatus == PinPukStatus.PinLocked && !string.IsNullOrEmpty(this._linkInfo.Pin))
      {
        this._linkInfo.Pin = string.Empty;
        return pin;
      }

      // Any status other than PukLocked, or a PUK lock with no PUK given, returns an empty string;
      // a PinLocked call without a PIN also ends here.
      if (pinPukStatus != PinPukStatus.PukLocked || string.IsNullOrEmpty(this._linkInfo.Puk))
        return string.Empty;
      this._linkInfo.Puk = string.Empty;
      return puk;
    }

    /// <summary>
    /// Sets a pin to authenticate to the sensor (xnp only)
    /// </summary>
    /// <param name="pin"></param>
    public void SetPin(string pin)
    {
      // Sent through SendRequest, so a failure throws: a mapped exception while connected,
      // NotConnectedException otherwise.
      SetPin_Request request = new SetPin_Request((TStringA)pin);
      SetPin_Response response;
      this.SendRequest<SetPin_Response>((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler, out response);
    }

    /// <summary>
    /// Get the pin/puk status from the sensor (xnp only)
    /// </summary>
    /// <returns></returns>
    public PinPukStatus GetPinPukStatus()
    {
      GetPinPukStatus_Request request = new GetPinPukStatus_Request();
      GetPinPukStatus_Response response;
      this.SendRequest<GetPinPukStatus_Response>((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler, out response);
      // Reached only after a successful request, because SendRequest throws on any failure.
      return response.Status;
    }

    #endregion

    #region Simulator Functions

    /// <summary>
    /// Enter local interface of sensor to reset front end.
    /// </summary>
    private void EnterLocalInterface()
    {
      // Sends two SetState requests in a fixed order; their return values are not used.
      this._xnpClient.SupervisorHandler.SetState((StateId)(byte)3);
      this._xnpClient.SupervisorHandler.SetState((StateId)(byte)1);
    }

    /// <summary>
    /// Subscription to events. This is performed for updating power.
    /// </summary>
    private void StartPowerUpdate()
    {
      if (this.IsSimulator())
      {
        // The simulator gets a timer instead of a subscription. The first tick runs at once (due
        // time 0) and then every 10000 ms, and each tick requests the battery status.
        this._simulatorTimer = new Timer(new TimerCallback(this.SimulatorPowerChanged), null, 0, 10000);
      }
      else
      {
        // On a real sensor, a subscription request is sent; StopPowerUpdate sends the same request
        // with a different command value. A failure throws through SendRequest, which Connect
        // answers with Disconnect.
        Subscribe_Request request = new Subscribe_Request((SubscriptionCommand)(byte)1, (TU8)(byte)9, (TU8)0, (TU16)(ushort)0, (TU32)0U);
        this.SendRequest((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler);
      }
    }

    /// <summary>
    /// Request the battery status from the sensor and raise <see cref="BatteryUpdated"/>.
    /// </summary>
    public void UpdatePower()
    {
      BatteryStatus_Request request = new BatteryStatus_Request();
      BatteryStatus_Response response;
      // Synchronous: subscribers are raised on the caller's thread after a successful request, and
      // a failure throws before any event is raised.
      this.SendRequest<BatteryStatus_Response>((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler, out response);
      if (this.batteryUpdated != null)
        this.batteryUpdated(this, new BatteryStatusUpdateEventArgs(response.Status));
    }

    /// <summary>
    /// Stop update power messages from the sensor.
    /// </summary>
    private void StopPowerUpdate()
    {
      // IsSimulator needs ValidCapabilities, which is why Disconnect checks it before calling this
      // method.
      if (this.IsSimulator())
      {
        // Returns when no timer exists. Otherwise the timer is disposed and cleared, so a second
        // stop returns here.
        if (this._simulatorTimer == null)
          return;
        this._simulatorTimer.Dispose();
        this._simulatorTimer = (Timer)null;
      }
      else
      {
        // When the link is already down, the request is skipped, since SendRequest would throw
        // NotConnectedException.
        if (!this._xnpClient.IsConnected)
          return;
        Subscribe_Request request = new Subscribe_Request((SubscriptionCommand)(byte)2, (TU8)(byte)9, (TU8)0, (TU16)(ushort)0, (TU32)0U);
        this.SendRequest((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler);
      }
    }

    /// <summary>
    /// Build simulator power changed.
    /// </summary>
    /// <param name="state"></param>
    private void SimulatorPowerChanged(object state)
    {
      // Runs on a timer thread; ticks that arrive after the connection is gone do nothing.
      if (!this.IsConnected)
        return;
      BatteryStatus_Request request = new BatteryStatus_Request();
      BatteryStatus_Response response;
      IRequestInfo info = this.SendRequestWithInfo(request, this._xnpClient.SupervisorHandler, out response);
      if (!info.IsOk)
      {
        // The connection state is checked again, so a failure caused by the link dropping is not
        // reported as a sensor error.
        if (!this.IsConnected)
          return;
        if (this.sensorError != null)
          this.sensorError(this.sallInstrument.MapToException(info.Status, info.ErrorInfo, this.RootCauses));
        // Disposing the timer ends the periodic ticks after the first reported failure; the error
        // reaches SensorError handlers instead of being thrown.
        this._simulatorTimer.Dispose();
      }
      else
      {
        if (this.batteryUpdated == null)
          return;
        this.batteryUpdated(this, new BatteryStatusUpdateEventArgs(response.Status));
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Throws ArgumentNullException from Any while ValidCapabilities is still null, that is, before
    /// LoadCapabilitiesEx has succeeded. A FuncSimulated entry counts whatever its Valid status.
    /// </summary>
    internal bool IsSimulator()
    {
      return this.ValidCapabilities.Any<CapabilityV2>(c => c.Id == (TU16)(ushort)CapabilityId.FuncSimulated);
    }

    /// <summary>
    /// In the simulator, every capability is reported as supported. Otherwise an entry with the
    /// same id and Valid equal to Ok is needed; an entry with that id but NotOk gives false.
    /// </summary>
    internal bool Supports(Brimeto.Core.CoreCommon.CapabilityId capability)
    {
      if (this.IsSimulator())
        return true;
      return this.ValidCapabilities.Any<CapabilityV2>(c =>
      {
        if ((ushort)c.Id == (ushort)capability)
          return c.Valid == CapabilityStatus.Ok;
        return false;
      });
    }

    #endregion

    #region Wifi Methods

    /// <summary>
    /// Get the active radio type
    /// </summary>
    /// <returns></returns>
    public LinkTypes GetActiveRadio()
    {
      GetActiveRadio_Request request = new GetActiveRadio_Request();
      GetActiveRadio_Response response;
      this.SendRequest<GetActiveRadio_Response>((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler, out response);
      // Any WiFi entry wins; a list without WiFi, including an empty one, yields Cirronet.
      if (response.Radios.Any<LinkTypeWrap>(t => t.Type == LinkTypes.WiFi))
        return LinkTypes.WiFi;
      return LinkTypes.Cirronet;
    }

    /// <summary>
    /// Get network info from sensor
    /// </summary>
    /// <returns></returns>
    public GetNetworkInfo_Response GetNetworkInfo()
    {
      GetNetworkInfo_Request request = new GetNetworkInfo_Request();
      GetNetworkInfo_Response responseData;
      // The raw response is returned only after a successful request, because SendRequest throws
      // on failure.
      this.SendRequest<GetNetworkInfo_Response>((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler, out responseData);
      return responseData;
    }

    /// <summary>
    /// Get channel range
    /// </summary>
    /// <returns></returns>
    public GetChannelRange_Response GetChannelRange()
    {
      GetChannelRange_Request request = new GetChannelRange_Request();
      GetChannelRange_Response responseData;
      this.SendRequest<GetChannelRange_Response>((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler, out responseData);
      return responseData;
    }

    /// <summary>
    /// Set channel range
    /// </summary>
    /// <param name="serverChannel"></param>
    /// <param name="frequency"></param>
    /// <param name="channels"></param>
    public void SetChannelRange(
      int serverChannel,
      RadioFrequency frequency,
      IEnumerable<int> channels)
    {
      // Each channel is cast to ushort in its original order, and the server channel is cast the
      // same way.
      SetChannelRange_Request request = new SetChannelRange_Request(frequency, (TArray<TU16>)((IEnumerable<int>)channels).Select<int, TU16>((Func<int, TU16>)(c => (TU16)(ushort)c)).ToArray<TU16>(), (TU16)(ushort)serverChannel);
      this.SendRequest((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler);
      // The new range is queued to take effect when the current connection closes, not
      // immediately.
      this.ApplyOnConnectionClose();
    }

    /// <summary>
    /// Get the network configuration from the Cirronet radio
    /// </summary>
    /// <param name="lockoutKey"></param>
    /// <param name="networkNumber"></param>
    public void GetCirronetConfiguration(out int lockoutKey, out int networkNumber)
    {
      GetCirronetNetworkConfiguration_Request request = new GetCirronetNetworkConfiguration_Request();
      GetCirronetNetworkConfiguration_Response networkConfiguration;
      this.SendRequest<GetCirronetNetworkConfiguration_Response>((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler, out networkConfiguration);
      // LockoutKey is read as a byte (0 to 255) and NetworkNumber as an sbyte (-128 to 127), then
      // both are widened to int.
      lockoutKey = (byte)networkConfiguration.LockoutKey;
      networkNumber = (sbyte)networkConfiguration.NetworkNumber;
    }

    /// <summary>
    /// Set the network configuration from the Cirronet radio
    /// </summary>
    /// <param name="lockoutKey"></param>
    /// <param name="networkNumber"></param>
    public void SetCirronetConfiguration(int lockoutKey, int networkNumber)
    {
      // The arguments are narrowed the other way: networkNumber to sbyte and lockoutKey to the
      // unsigned byte type.
      SetCirronetNetworkConfiguration_Request request = new SetCirronetNetworkConfiguration_Request((TS8)(sbyte)networkNumber, (TU8)lockoutKey);
      SetCirronetNetworkConfiguration_Response responseData;
      this.SendRequest<SetCirronetNetworkConfiguration_Response>((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler, out responseData);
      // The same deferral to connection close as SetChannelRange.
      this.ApplyOnConnectionClose();
    }

    /// <summary>
    /// Queues the wireless changes for when this connection closes; ApplyImmediate sends the same
    /// request with the Immediate timeframe and is used by Disconnect(RestartConnection).
    /// </summary>
    private void ApplyOnConnectionClose()
    {
      ApplyWirelessChanges_Request request = new ApplyWirelessChanges_Request(ApplyChangesTimeframe.CurrentConnectionClose);
      this.SendRequest((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler);
    }

    private void ApplyImmediate()
    {
      ApplyWirelessChanges_Request request = new ApplyWirelessChanges_Request(ApplyChangesTimeframe.Immediate);
      this.SendRequest((IRequestData)request, (IXnpDeviceHandler)this._xnpClient.SupervisorHandler);
    }
    #endregion

    #region Send Request Methods

    /// <summary>
    /// Send request to sensor and receive no response
    /// </summary>
    /// <param name="requestData"></param>
    /// <param name="deviceHandler"></param>
    public void SendRequest(IRequestData requestData, IXnpDeviceHandler deviceHandler)
    {
      // IResponseData as the type argument accepts any response type, and the response is
      // discarded.
      IResponseData responseData;
      this.SendRequest<IResponseData>(requestData, deviceHandler, out responseData);
    }

    /// <summary>
    /// Send srequest and receive reponse from sensor
    /// </summary>
    /// <typeparam name="TResponseData"></typeparam>
    /// <param name="requestData">Request data to send to sensor</param>
    /// <param name="deviceHandler">Sensor handler</param>
    /// <param name="responseData">Sensor response</param>
    public void SendRequest<TResponseData>(
      IRequestData requestData,
      IXnpDeviceHandler deviceHandler,
      out TResponseData responseData)
      where TResponseData : class, IResponseData
    {
      // Failures are classified by connection state. While IsConnected holds, the driver maps the
      // status; once the link is gone, every failure becomes NotConnectedException, whatever its
      // status.
      IRequestInfo info = this.SendRequestWithInfo<TResponseData>(requestData, deviceHandler, out responseData);
      if (info.IsOk)
        return;
      if (this.IsConnected)
        throw this.sallInstrument.MapToException(info.Status, info.ErrorInfo, this.RootCauses);
      throw new NotConnectedException();
    }

    /// <summary>
    /// Send xnp request
    /// </summary>
    /// <typeparam name="TResponseData"></typeparam>
    /// <param name="requestData"></param>
    /// <param name="deviceHandler"></param>
    /// <param name="responseData"></param>
    /// <returns></returns>
    public IRequestInfo SendRequestWithInfo<TResponseData>(
      IRequestData requestData,
      IXnpDeviceHandler deviceHandler,
      out TResponseData responseData)
      where TResponseData : class, IResponseData
    {
      // The handler does the actual exchange and returns its status, so a sensor-side failure
      // comes back in the returned info rather than as an exception.
      if (deviceHandler == null)
        throw new ArgumentNullException("Device handler.");
      return deviceHandler.SendRequest<TResponseData>(requestData, out responseData);
    }

    /// <summary>
    /// Wait for a event
    /// </summary>
    /// <typeparam name="TEventData"></typeparam>
    /// <param name="deviceHandler"></param>
    /// <param name="eventData"></param>
    public void WaitForEvent<TEventData>(IXnpDeviceHandler deviceHandler, out TEventData eventData)
    {
      // Uses a fixed 20000 ms timeout and the same failure classification as SendRequest.
      IRequestInfo requestInfo = deviceHandler.WaitForFiEvent<TEventData>(20000, out eventData);
      if (requestInfo.IsOk)
        return;
      if (this.IsConnected)
        throw this.sallInstrument.MapToException(requestInfo.Status, requestInfo.ErrorInfo, this.RootCauses);
      throw new NotConnectedException();
    }

    /// <summary>
    /// Send xnp request and wait for a event
    /// </summary>
    /// <typeparam name="TEventData"></typeparam>
    /// <param name="requestData"></param>
    /// <param name="deviceHandler"></param>
    /// <param name="timeOutMs"></param>
    /// <param name="eventData"></param>
    public void SendRequestAndWaitForEvent<TEventData>(
      IRequestData requestData,
      IXnpDeviceHandler deviceHandler,
      int timeOutMs,
      out TEventData eventData)
      where TEventData : class, IEventData
    {
      if (deviceHandler == null)
        throw new ArgumentNullException(nameof(deviceHandler));
      // Reset before subscribing, so a signal left over from an earlier call cannot end this wait
      // early.
      this.EventResetEvent.Reset();
      IEventData requestedEvent = null;
      // Captures any FI event that reaches this handler. Each later one overwrites requestedEvent
      // until the handler is detached.
      XnpFiEventHandler fiEventDelegate = (XnpFiEventHandler)((sender, headFi, data) =>
      {
        requestedEvent = data;
        this.EventResetEvent.Set();
      });
      bool hadLinkDown = false;
      // Records a link loss during the call, so that a timeout can be reported as a link-down
      // rather than a plain timeout.
      XnpConnectionEventHandler conectionEventDelegate = (XnpConnectionEventHandler)((sender, info) =>
      {
        if (info.ConnectionState != XnpConnectionState.LinkDown)
          return;
        hadLinkDown = true;
      });
      // Handlers are attached before the request is sent, so an event arriving right after the
      // response is not missed.
      deviceHandler.FiEvent += fiEventDelegate;
      this._xnpClient.ConnectionEvent += conectionEventDelegate;
      try
      {
        IResponseData response;
        IRequestInfo requestInfo = this.SendRequestWithInfo(requestData, deviceHandler, out response);
        if (!requestInfo.IsOk)
          throw this.sallInstrument.MapToException(requestInfo.Status, requestInfo.ErrorInfo, this.RootCauses);
        // On timeout, a link-down is reported first, then a timeout while still connected,
        // otherwise not-connected. Example: timeOutMs 5000, no event and the link fine gives an
        // OperationTimeoutException naming TEventData.
        if (!this.EventResetEvent.WaitOne(timeOutMs))
        {
          if (hadLinkDown)
            throw new NotConnectedException("Linkdown occured within command.");
          if (this.IsConnected)
            throw new OperationTimeoutException(string.Format("Timeout while waiting for {0}.", typeof (TEventData)));
          throw new NotConnectedException();
        }
      }
      finally
      {
        // Both lambdas are detached on every exit path.
        deviceHandler.FiEvent -= fiEventDelegate;
        this._xnpClient.ConnectionEvent -= conectionEventDelegate;
      }
      // Covers a wait that ended without any event data while the link dropped during the call.
      if (requestedEvent == null && hadLinkDown)
        throw new NotConnectedException("Linkdown occured within command.");
      // requestedEvent holds whatever FI event arrived. An ErrorEvent is mapped below, and any
      // other non-matching event is reported as "Unexpected Event".
      if (requestedEvent is TEventData)
      {
        eventData = (TEventData) requestedEvent;
      }
      else
      {
        // A sensor error delivered as an event becomes the driver's mapped exception, using the
        // status from the event's FI header.
        if (requestedEvent is ErrorEvent errorEvent)
          throw this.sallInstrument.MapToException(errorEvent.EventFiHeader.RequestStatus, errorEvent.ErrorInfo, this.RootCauses);
        // The unexpected event is included in the message through its ToString.
        throw new SsiException(string.Concat((object)"Unexpected Event: ", (object)requestedEvent), 0);
      }
    }

    #endregion

    #region IDisposable Support

    /// <summary>
    /// Dispose of the XNP connection used by this object.
    /// </summary>
    public void Dispose()
    {
      // Disconnects the client directly while IsConnected, without the event and power-update
      // teardown that Disconnect performs, and does not check the result. The client is then
      // disposed either way.
      if (this.IsConnected)
        this._xnpClient.Disconnect();
      this._xnpClient.Dispose();
    }
    #endregion
  }
}
