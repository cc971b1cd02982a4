using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Connection;
using Brimeto.Ssi.DriverCommon.Gnss;
using Brimeto.Ssi.Interfaces.Portable.Gnss;
using Context = Android.Content.Context;

namespace Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android
{
	#region Sensor
	/// <summary>
	/// Callback implementation for a sensor.
	/// </summary>
	public partial class Sensor : SensorBase
	{
		/// <summary>
		/// Application context.
		/// </summary>
		private Context _context;

		/// <summary>
		/// Logger object. Allows implementation specific drivers to hook-up
		/// a logger.
		/// </summary>
		private ILogger mLogger;

		/// <summary>
		/// Sensor implementation instance.
		/// </summary>
		private SensorImplementation mSensorImplementation;

		protected override ILogger Logger
		{
			get { return mLogger; }
			set { mLogger = value; }
		}

		/// <summary>
		/// Finalizer.
		/// </summary>
		~Sensor()
		{
			// Notify derived classes to cleanup.
			Dispose(false);
		}

		/// <summary>
		/// List of interfaces.
		/// </summary>
		private ISsiInterface[] mInterfaces = new ISsiInterface[0];

		/// <summary>
		/// Create new sensor instance.
		/// </summary>
		/// <param name="driver">The driver.</param>
		/// <param name="implementation">The sensor implementation.</param>
		public Sensor(Driver driver, SensorImplementation implementation)
		{
			Driver = driver;
			Logger = null;
			mSensorImplementation = implementation;
		}

		/// <summary>
		/// Gets the driver.
		/// </summary>
		/// <value>
		/// The driver.
		/// </value>
		public Driver Driver
		{
			// Returns null if the base class holds a driver of another type.
			get { return base.Driver as Driver; }
			private set { base.Driver = value; }
		}

		/// <summary>
		/// Gets or sets the sensor implementation.
		/// </summary>
		internal SensorImplementation Implementation
		{
			get { return mSensorImplementation; }
			set { mSensorImplementation = value; }
		}

		// To get better performance, we update the list of interfaces once after we are connect.
		// Then do not need to re-create the list every time we get an interface.
		protected override void OnConnected()
		{
			base.OnConnected();
			// ToArray runs the lazy iterator once, so GetInterface and ListSupportedInterfaceTypes
			// reuse the same two instances until disconnect.
			mInterfaces = CreateInterfaces().ToArray();
		}

		// Wipe out the list of interfaces.
		protected override void OnDisconnecting()
		{
			base.OnDisconnecting();
			// Emptied after the base handler runs, so no interface is handed out while
			// disconnecting or afterwards.
			mInterfaces = new ISsiInterface[0];
		}

		/// <summary>
		/// Get an interface.
		/// </summary>
		/// <typeparam name="T">The type of interface to get.</typeparam>
		/// <exception cref="NotConnectedException" />
		/// <returns>
		/// The interface.
		/// </returns>
		public override T GetInterface<T>()
		{
			// Checked before the lookup, so a caller gets an exception rather than null when not
			// connected.
			if (!IsSensorConnected)
				throw new NotConnectedException();

			// Gives null when no interface matches T; when several match, the information
			// interface wins because it is created first.
			return mInterfaces.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Return an enumerable list of the interfaces the sensor support.
		/// </summary>
		/// <returns>Supported interfaces.</returns>
		protected IEnumerable<ISsiInterface> CreateInterfaces()
		{
			// Both interfaces wrap the same SensorImplementation, so they share one connection.
			yield return new SensorGnssInformationImplementation(this, mSensorImplementation);
			yield return new SensorGnssCorrectionsImplementation(this, mSensorImplementation);
		}

		/// <summary>
		/// List supported interface types
		/// </summary>
		/// <returns>list of interface types</returns>
		public override IEnumerable<InterfaceType> ListSupportedInterfaceTypes()
		{
			// The array is read when this is called, so it is empty before connecting, and a later
			// reconnect doesn't change a sequence already returned.
			return mInterfaces.Select(interf => interf.InterfaceType);
		}

		/// Flag indicates if the sensor object is connected to a physical
		/// sensor.
		/// <value>Flag.</value>
		public bool IsSensorConnected
		{
			// Pending connect and pending disconnect both count as not connected.
			get { return ConnectionState == ConnectionState.Connected; }
		}

		/// Create connection parameter for a connection type.
		/// Connection parameter to create.
		/// <exception cref="T:System.ArgumentException">Thrown when a specified
		///                 connection parameter type is not supported.</exception>
		/// <param name="connectionParameterType">The type of connection
		///                  parameter to create.</param>
		/// <returns>
		/// The connection parameter.
		/// </returns>
		public override IConnectionParameter CreateConnectionParameter(ConnectionParameterType connectionParameterType)
		{
			// AndroidServiceSettings is the only parameter type; every other value throws.
			if (connectionParameterType == ConnectionParameterType.AndroidServiceSettings)
				return new ConnectionParameterAndroidServiceSettings();

			throw new ArgumentException("Unsupported connection parameter type.",
			                                            "connectionParameterType");
		}

		/// List connection types allowed by the sensor.
		/// <returns>
		/// List of connection types.
		/// </returns>
		public override IEnumerable<ConnectionType> ListSupportedConnectionTypes()
		{
			// Other is the only connection type, matching ListSupportedConnectionParameterTypes.
			return new[] { ConnectionType.Other};
		}

		/// List all disconnect modes supported by the sensor.
		/// <returns>
		/// List of disconnect modes.
		/// </returns>
		public override IEnumerable<DisconnectMode> ListSupportedDisconnectModes()
		{
			return new[]
			{
				DisconnectMode.Asynchronously
			};
		}

		/// List connection parameters allowed by the sensor for a specified
		/// connection type.
		/// <returns>
		/// List of connection parameters.
		/// </returns>
		public override IEnumerable<ConnectionParameterType> ListSupportedConnectionParameterTypes(ConnectionType connectionType)
		{
			// If the connection type is other, then we support the android
			// service settings connection parameter.
			if (connectionType == ConnectionType.Other)
			{
				// This is an iterator, so an unsupported connection type throws only when the
				// result is enumerated, not when the method is called.
				yield return ConnectionParameterType.AndroidServiceSettings;
				yield break;
			}

			throw new ArgumentException("Unsupported connection type.",
			                                            "connectionType");
		}

		/// Connects to a sensor.
		/// Connection settings.
		/// <exception cref="T:System.ArgumentNullException">Thrown when the connection
		///                settings argument is null.</exception>
		/// <exception cref="T:Brimeto.Ssi.Connection.AlreadyConnectedException">Thrown
		///                when an error condition occurs.</exception>
		/// <param name="connectionSettings">Contains the connection settings.</param>
		public override void Connect(ConnectionSettings connectionSettings)
		{
			mInterfaces = new ISsiInterface[0];

			if (connectionSettings == null)
				throw new ArgumentNullException("Connection settings.");

			// Only allow connection from certain connection states.
			if (ConnectionState == ConnectionState.Connected)
				throw new AlreadyConnectedException("Already connected.");

			// Connect.
			if (ConnectionState != ConnectionState.NotConnected)
			{
				// Returns silently while a connect or disconnect is pending.
				return;
			}

			// If no connection parameters, throw an error.
			if (!connectionSettings.ConnectionParameters.Any())
			{
				// An empty parameter list fails here, before the type filter.
				throw new ArgumentException("Missing connection parameters.", "connectionSettings");
			}

			// Extract the android service connection parameters.
			IConnectionParameterAndroidServiceSettings[] androidConnectionParameters =
				connectionSettings.ConnectionParameters.OfType
					<IConnectionParameterAndroidServiceSettings>().ToArray();

			// If no android connection parameters, throw an error.
			if (!androidConnectionParameters.Any())
			{
				throw new ArgumentException("Unsupported connection parameters.",
				                            "connectionSettings");
			}

			// Extract the application context.
			_context = (Context) androidConnectionParameters [0].Context;

			// If the application context is not supplied, throw an error.
			if (_context == null)
			{
				throw new
					ArgumentException("Application context missing",
					                  "connectionSettings");
			}

			// Set state to pending while connecting, once the settings are known to be usable.
			ConnectionState = ConnectionState.PendingConnect;

			try
			{
				// Connect to the Android sensor.
				mSensorImplementation.Connect(_context);
			}
			catch
			{
				// Put the state back so a later Connect passes the NotConnected check, then
				// rethrow with the original stack.
				ConnectionState = ConnectionState.NotConnected;
				throw;
			}

			// Save the connection settings.
			ConnectionSettings = connectionSettings;

			// Set connection state so indicate we are connected.
			ConnectionState = ConnectionState.Connected;
		}

		/// <summary>
		/// Cancel connection attempt.
		/// </summary>
		/// <exception cref="T:System.NotSupportedException">Thrown when a not supported
		///             exception error condition occurs.</exception>
		public override void CancelConnect()
		{
			// Not applicable since connecting to Android is synchronous. 
			// The connect operation won't return until it the connection is either made or it fails,
			// no asynchronous connection mechanism to cancel.
			// Do NOT set state so it is misleading to applications.

			throw new NotSupportedException("Cancellation is not supported!");
		}

		/// Disconnect from the sensor.
		/// The disconnect mode.
		public override void Disconnect(DisconnectMode disconnectMode)
		{
			// The mode is ignored; Asynchronously is the only mode listed.
			Disconnect();
		}

		/// <summary>
		/// Disconnect from the sensor.
		/// </summary>
		public override void Disconnect()
		{
			// Marked pending first, so IsSensorConnected is false while the implementation
			// disconnects.
			ConnectionState = ConnectionState.PendingDisconnect;

			// Only InvalidOperationException restores Connected; any other exception propagates
			// out of this method.
			try
			{
				// Disconnect the sensor implementation.
				mSensorImplementation.Disconnect();

				// Set connection state so indicate we are no longer connected.
				ConnectionState = ConnectionState.NotConnected;
			}
			catch (InvalidOperationException)
			{
				// Change state back, since the disconnect did not succeed.
				ConnectionState = ConnectionState.Connected;
			}
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">
		/// <c>true</c> to release both managed and unmanaged resources;
		/// <c>false</c> to release only unmanaged resources.
		/// </param>
		protected override void  Dispose(bool disposing)
		{
		}
	}
	#endregion
}
