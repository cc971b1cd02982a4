using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;

namespace Brimeto.Ssi.Driver.MockBase
{
    /// <summary>Base class for mock sensors with a built-in driver status management to ease use</summary>
    public abstract class MockSensorBase : SensorBase
    {
        #region Member

        private bool wasCanceled;
        private readonly AutoResetEvent resetEvent = new AutoResetEvent(false);
        private int connectionTimeOutMS = 1000;
        private int disconnectionTimeOutMS = 100;
        /// <summary>
        /// Starts empty, so listing before the first connection yields no types.
        /// </summary>
        private ISsiInterface[] sensorInterfaces = new ISsiInterface[]{};
        /// <summary>
        /// Abstracts the logging options so the logger in corelib can be replaced with a mock logger.
        /// </summary>
        protected override DriverCommon.ILogger Logger { get { return logger; } }
        private readonly DriverCommon.Logger logger = null;

        #endregion

        /// <summary>
        /// Creates an instance of <see cref="MockSensorBase"/>.
        /// </summary>
        /// <param name="driver">The driver maintaining this class</param>
        /// <param name="simulator">The returned values simulator</param>
        protected MockSensorBase(MockDriverBase driver, MockSimulatorBase simulator)
        {
            Driver = driver;
            Simulator = simulator;
        }

        /// <summary>
        /// Destructs an instance of <see cref="MockSensorBase"/>.
        /// </summary>
        ~MockSensorBase()
        {
            // Passes false so that no other managed object is touched during finalization.
            Dispose(false);
        }

        #region Abstract Members
        /// <summary>Creates the interfaces offered by the sensor while it is connected.</summary>
        /// <returns>The interfaces of the sensor</returns>
        protected abstract IEnumerable<ISsiInterface> CreateInterfaces();

        #endregion

        #region Implementation of SensorBase

        /// <summary>
        /// Creates the sensor interfaces once the sensor is connected.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();
            // ToArray enumerates CreateInterfaces once and keeps the result until disconnecting.
            sensorInterfaces = CreateInterfaces().ToArray();
        }

        /// <summary>
        /// Drops the sensor interfaces while the sensor is disconnecting.
        /// </summary>
        protected override void OnDisconnecting()
        {
            base.OnDisconnecting();
            // An empty array rather than null keeps GetInterface and the list methods working
            // after disconnecting.
            sensorInterfaces = new ISsiInterface[]{};
        }

        /// <summary>
        /// Gets the first sensor interface of the requested type.
        /// </summary>
        /// <typeparam name="T">The requested interface type</typeparam>
        /// <returns>The interface, or the default value if the sensor offers none of this type</returns>
        /// <exception cref="NotConnectedException">The sensor is not connected.</exception>
        public override T GetInterface<T>()
        {
            if (!IsSensorConnected)
                throw new NotConnectedException();

            // Returns default(T), null for reference types, when no offered interface is of type
            // T.
            return sensorInterfaces.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Lists the types of the interfaces offered by the sensor.
        /// </summary>
        /// <returns>The supported interface types</returns>
        public override IEnumerable<InterfaceType> ListSupportedInterfaceTypes()
        {
            // Reads the array current at the time of the call; an empty array gives an empty list.
            return sensorInterfaces.Select(interf => interf.InterfaceType);
        }

        /// <summary>
        /// Lists the types of the licensed interfaces offered by the sensor.
        /// </summary>
        /// <returns>The licensed interface types</returns>
        public override IEnumerable<InterfaceType> ListLicensedInterfaceTypes()
        {
            // Same list as the supported types: every offered interface counts as licensed.
            return sensorInterfaces.Select(interf => interf.InterfaceType);
        }

        /// <summary>
        /// Indicates if the sensor is currently busy.
        /// </summary>
        /// <returns>If <c>true</c> the sensor is currently busy, otherwise <c>false</c></returns>
        public bool IsSensorBusy
        {
            get
            {
                // Busy state is taken entirely from the simulator.
                return Simulator.IsBusy;
            }
        }

        /// <summary>
        /// Indicates if the sensor is currently connected.
        /// </summary>
        /// <returns>If <c>true</c> the sensor is currently connected, otherwise <c>false</c></returns>
        public bool IsSensorConnected
        {
            get
            {
                return ConnectionState == ConnectionState.Connected;
            }
        }

        /// <summary>
        /// Throws exceptions according to the state of the sensor.
        /// The following exceptions can be emitted:
        ///  - <see cref="SensorBusyException"/>
        ///  - <see cref="NotConnectedException"/> 
        /// </summary>
        public void ThrowSensorErrors()
        {
            ThrowSensorErrors(false);
        }

        /// <summary>
        /// Throws exceptions according to the state of the sensor.
        /// The following exceptions can be emitted:
        ///  - <see cref="SensorBusyException"/> 
        ///  - <see cref="NotConnectedException"/> 
        /// </summary>
        /// <param name="ignoreBusy">if set to true <see cref="SensorBusyException"/> will not be thrown even if the sensor is busy</param>
        public void ThrowSensorErrors(bool ignoreBusy)
        {
            // Busy is checked first, so a busy sensor that is also disconnected reports busy. With
            // ignoreBusy, only the connection is checked.
            if (IsSensorBusy)
            {
                if (!ignoreBusy)
                    throw new SensorBusyException();
            }

            if (!IsSensorConnected)
                throw new NotConnectedException();
        }

        /// <summary>
        /// Creates a connection parameter considering the current sensor and platform.
        /// </summary>
        /// <param name="connectionParameterType">The type of connection parameter to create. This must be one of
        /// the items returned by calling <see cref="ListSupportedConnectionParameterTypes"/>
        /// </param>
        /// <returns>The created connection parameters object</returns>
        /// <exception cref="ArgumentException">
        /// This is always raised, as the sensor supports no connection parameters
        /// </exception>
        public override IConnectionParameter CreateConnectionParameter(ConnectionParameterType connectionParameterType)
        {
            // Standing in for an instrument driver, the mock takes the application's Bluetooth or
            // serial link as that driver would; it talks to its simulator, not over the link.
            if (connectionParameterType == ConnectionParameterType.ExternalBluetoothSettings || connectionParameterType == ConnectionParameterType.ExternalSerialSettings)
                return new ConnectionParameterExternalSettings(connectionParameterType);
            // Always throws, matching the empty list from ListSupportedConnectionParameterTypes.
            throw new ArgumentException("Unsupported connection parameter type.", "Connection parameter type");
        }

        /// <summary>
        /// This method determines which connection types are supported by the sensor.
        /// </summary>
        /// <returns>The supported connection types for the current sensor</returns>
        public override IEnumerable<ConnectionType> ListSupportedConnectionTypes()
        {
            return new[] { ConnectionType.Virtual };
        }

        /// <summary>
        /// Retrieves a list of disconnect modes which are supported by the sensor.
        /// </summary>
        /// <returns>The supported disconnect modes for the current sensor</returns>
        public override IEnumerable<DisconnectMode> ListSupportedDisconnectModes()
        {
            // One element holding the enum's default value.
            return new DisconnectMode[1];
        }

        /// <summary>
        /// Retrieves a list of <see cref="ConnectionParameterType"/> which are supported by the specified connection type.
        /// </summary>
        /// <param name="connectionType">Every connection type supports different connection parameters.
        /// With this parameter it is possible to call this generic method with the connection type of
        /// your interest.</param>
        /// <returns>A list of supported parameters.</returns>
        public override IEnumerable<ConnectionParameterType> ListSupportedConnectionParameterTypes(ConnectionType connectionType)
        {
            return Enumerable.Empty<ConnectionParameterType>();
        }

        /// <summary>
        /// Connects the sensor after a short delay, unless the connection is canceled meanwhile.
        /// </summary>
        /// <param name="connectionSettings">The settings of the connection</param>
        /// <exception cref="ArgumentNullException">No connection settings were given.</exception>
        /// <exception cref="AlreadyConnectedException">The sensor is already connected.</exception>
        /// <exception cref="OperationCanceledException">The connection was canceled.</exception>
        public override void Connect(ConnectionSettings connectionSettings)
        {
            if (connectionSettings == null)
                throw new ArgumentNullException("Connection settings.");

            // The lock is held across the wait below, so a second Connect blocks until this one
            // finishes. CancelConnect takes no lock, so it can still run during the wait.
            lock (this)
            {
                // Clears any earlier cancel so it does not abort this new attempt.
                wasCanceled = false;
				
                var connectionState = ConnectionState;
                if (connectionState == ConnectionState.Connected)
                    throw new AlreadyConnectedException("Already connected.");

                // In Connecting or Disconnecting, the call returns without connecting and without
                // an error.
                if (ConnectionState != ConnectionState.Disconnected)
                    return;

                ConnectionState = ConnectionState.Connecting;
                // Blocks for up to connectionTimeOutMS (1000 ms by default). CancelConnect ends
                // the wait early by setting the event, which resets itself after releasing the
                // waiter.
                resetEvent.WaitOne(connectionTimeOutMS);

                // CancelConnect sets this flag from another thread; it is read only after the wait
                // has ended.
                if (wasCanceled)
                {
                    // The state goes back to Disconnected before throwing, so a later Connect can
                    // start again.
                    ConnectionState = ConnectionState.Disconnected;
                    throw new OperationCanceledException("User canceled connection");
                }

                // Settings are stored only when the connection was not canceled.
                ConnectionSettings = connectionSettings;
            }

            // Connected is set after the lock is released.
            ConnectionState = ConnectionState.Connected;
        }

        /// <summary>
        /// Cancels the connection process from a separate thread.
        /// </summary>
        public override void CancelConnect()
        {
            // The flag is set before the event, so the woken Connect already sees it as true.
            wasCanceled = true;
            resetEvent.Set();
        }

        /// <summary>
        /// Disconnects the sensor.
        /// The given mode is ignored and the sensor is disconnected as by <see cref="Disconnect()"/>.
        /// </summary>
        /// <param name="disconnectMode">The requested disconnect mode</param>
        /// <seealso cref="Brimeto.Ssi.Connection.DisconnectMode.Default"/>
        public override void Disconnect(DisconnectMode disconnectMode)
        {
            Disconnect();
        }

        /// <summary>
        /// Disconnects the sensor. 
        /// </summary>
        /// <exception cref="SensorBusyException">The sensor is busy.</exception>
        /// <exception cref="NotConnectedException">The sensor is not connected.</exception>
        public override void Disconnect()
        {
            // Throws while busy or not connected before any state change, so the state stays as it
            // was.
            ThrowSensorErrors();

            ConnectionState = ConnectionState.Disconnecting;
            MockSimulatorBase.WaitTimeOut(disconnectionTimeOutMS);
            try
            {
                // If waiting throws InvalidOperationException, the sensor returns to Connected and
                // the caller gets no exception.
                Simulator.WaitOnNoLongerBusy();
                ConnectionState = ConnectionState.Disconnected;
            }
            catch (InvalidOperationException)
            {
                ConnectionState = ConnectionState.Connected;
            }
        }

        #endregion
        #region Additional methods

        /// <summary>
        /// Gets or sets the driver.
        /// </summary>
        /// <value>The driver.</value>
        public new MockDriverBase Driver
        {
            get
            {
                // Gives null if the base driver is not a MockDriverBase. The setter is private,
                // and only the constructor assigns it.
                return base.Driver as MockDriverBase;
            }
            private set
            {
                base.Driver = value;
            }
        }
        /// <summary>
        /// Gets or sets the simulator of the returned values.
        /// </summary>
        /// <value>The sensor simulator.</value>
        public MockSimulatorBase Simulator { get; private set; }

        #endregion
        #region Protected methods

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The simulator is disposed only on explicit disposal, never from the finalizer
            // thread.
            if (disposing)
            {
                if (Simulator != null)
                    Simulator.Dispose();
            }
        }
        #endregion

    }
}
